namespace Assets.scripts.Utility
{
    /// <summary>
    /// Tells a screen's OnSystemError_Handler what the error dialog's button does.
    /// </summary>
    public enum ErrorCategory
    {
        Ethernet,
        Server,
        Danger,
        Warning,
        Printer,
        Password,
        Update,
        Gift,
        Settings,
        Bug
    }
}
