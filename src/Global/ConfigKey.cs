namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The user setting keys of the client's device settings.
    /// </summary>
    public static class ConfigKey
    {
        public const string SoftPhone = "SoftPhone.Config";
    }
}
