using SetupUICommonStylesLib.Common;

namespace SetupUICommonStylesLib.ViewModels.SubViewModels
{
    /// <summary>
    /// View model of one IP address box; the IP converters read its AddrStatus.
    /// </summary>
    public class IpAddressViewModel : NotificationObject
    {
        /// <summary>
        /// VALID and INVALID judge what was typed; EMPTY, nothing typed yet, is neither.
        /// </summary>
        public enum AddrStatus
        {
            VALID,
            INVALID,
            EMPTY,
        }
    }
}
