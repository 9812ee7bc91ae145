namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The client's connection to the CRM server: the settings stores the sections read and write.
    /// </summary>
    public interface IClientImpl
    {
        /// <summary>Company-wide settings.</summary>
        IServerSettingDB ServerSettingDB { get; }

        /// <summary>The connected user's settings.</summary>
        IUserSettingDB UserSettingDB { get; }
    }
}
