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

        /// <summary>The configs the server hands every client.</summary>
        IClientConfigDB ClientConfigDB { get; }

        /// <summary>The users' phone extensions.</summary>
        IUserExtensionDB UserExtensionDB { get; }

        /// <summary>The audio-visual server.</summary>
        IAVServer AVServer { get; }

        /// <summary>The project's settings.</summary>
        IProjectDB ProjectDB { get; }
    }
}
