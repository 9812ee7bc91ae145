namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The user registry's section and value names of the client's appearance.
    /// </summary>
    public static class AppRegKeys
    {
        public const string Colors = "Colors";
        public const string LookAndFeel = "LookAndFeel";
        public const string SkinName = "SkinName";
    }
}
