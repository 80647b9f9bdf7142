namespace TormeLix.Models
{
    /// <summary>
    /// What the setup does this run; Install is the default until detection decides.
    /// </summary>
    public enum ExecutionMode
    {
        Install,
        Upgrade,
        Uninstall,
        Downgrade,
        Repair,
    }
}
