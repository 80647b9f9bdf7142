namespace TormeLix.Models
{
    /// <summary>
    /// State of the setup's main window; InstallViewModel shows one page per state.
    /// </summary>
    public enum InstallState
    {
        Initializing,
        NotPresent,
        Present,
        Applying,
        /// <summary>
        /// Applying, held while the user is asked whether to cancel.
        /// </summary>
        Suspend,
        Cancelled,
        Applied,
        Failed,
        UninstallCompleted,
        UninstallFailed,
    }
}
