namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The client's globalization settings, kept in the user's registry; a change is kept once
    /// SaveGlobalization runs.
    /// </summary>
    public static class ClientRegistry
    {
        private const string Globalization = "Globalization";
        private static string _skinName;

        /// <summary>The skin's name, as the skin library knows it.</summary>
        public static string SkinName
        {
            get => _skinName ?? Global.UserRegistry.LoadKey(Globalization, nameof(SkinName));
            set => _skinName = value;
        }

        public static void SaveGlobalization()
        {
            Global.UserRegistry.StoreKey(Globalization, nameof(SkinName), SkinName);
            _skinName = null;
        }
    }
}
