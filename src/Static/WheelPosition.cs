namespace Static
{
    /// <summary>
    /// Which wheel of a single, double or triple wheel a result digit stops on.
    /// </summary>
    public enum WheelPosition
    {
        Single,
        Double,
        Triple
    }
}
