namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The user registry's section and value names of the client's appearance and map.
    /// </summary>
    public static class AppRegKeys
    {
        public const string Colors = "Colors";
        public const string LookAndFeel = "LookAndFeel";
        public const string SkinName = "SkinName";
        public const string Map = "Map";
        public const string ShowTraffic = "ShowTraffic";
        public const string ShowRoute = "ShowRoute";
        public const string ShowMyAddress = "ShowMyAddress";
        public const string DistanceUnit = "DistanceUnit";
    }
}
