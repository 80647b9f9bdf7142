using System.Windows.Controls;

namespace SetupUICommonStylesLib.BaseControls
{
    /// <summary>
    /// Button of the setup's screens and the library's dialogs; Styles/ButtonDictionary.xaml gives
    /// it its template.
    /// </summary>
    public class TemplatedButton : Button
    {
    }
}
