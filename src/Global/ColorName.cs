namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The user setting keys of the client's colours.
    /// </summary>
    public static class ColorName
    {
        public const string SharedEntity = "Color.SharedEntity";
    }
}
