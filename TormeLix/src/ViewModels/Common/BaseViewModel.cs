namespace TormeLix.ViewModels.Common
{
    /// <summary>
    /// The setup's name for the library's NotificationObject, the base of its view models.
    /// </summary>
    public class BaseViewModel : SetupUICommonStylesLib.Common.NotificationObject
    {
    }
}
