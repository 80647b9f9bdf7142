namespace TormeLix.ViewModels.Common
{
    /// <summary>
    /// The setup's name for the library's DelegateCommand.
    /// </summary>
    public class DelegateCommand : SetupUICommonStylesLib.Common.DelegateCommand
    {
    }
}
