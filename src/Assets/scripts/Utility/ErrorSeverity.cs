/*
 * Four severity levels of an error, from Success to Danger.
 */
namespace Assets.scripts.Utility
{
    public enum ErrorSeverity
    {
        Success,
        Info,
        Warning,
        Danger
    }
}
