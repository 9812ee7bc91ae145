/*
 * Holds two per-user gathering filter flags, both true by default, and persists them as user
 * settings under the keys gath_createdByMe and gath_sharedWithMe. InstanceOf returns one shared
 * instance, created under a lock. LoadConfig lays stored values over the defaults, and SaveConfig
 * writes both flags with Global.LoginUserId as the user id.
 */
namespace PELDEBEX.Client.Config;

using System;
using Access.Proxy;
using Global;
using ServerCluster.Server;

public class GatheringFilter : IClientConfig
{
    private bool _createdByMe;
    private bool _sharedWithMe;
    
    private readonly IUserSettingDB UserSettingDB;
    private static GatheringFilter _instance;
    private static readonly object _lock = new Object();

    public bool CreatedByMe
    {
        get => this._createdByMe;
        set => this._createdByMe = value;
    }

    public bool SharedWithMe
    {
        get => this._sharedWithMe;
        set => this._sharedWithMe = value;
    }

    public static GatheringFilter InstanceOf()
    {
        lock (_lock)
        {
            if (_instance == null) {
                _instance = new GatheringFilter();
            }
            return _instance;
        }
    }

    public GatheringFilter()
    {
        UserSettingDB = ServerProvider.Server.UserSettingDB;
        CreatedByMe = true;
        SharedWithMe = true;
    }

    public void LoadConfig()
    {
        // A missing setting keeps the current value. A stored value that is not "true" or "false"
        // in any case makes TryParse yield false, which then overwrites the flag.
        var config = UserSettingDB.Get("gath_createdByMe");
        if (config != null)
        {
            Boolean.TryParse(config.Value, out var createdByMe);
            CreatedByMe = createdByMe;
        }

        config = UserSettingDB.Get("gath_sharedWithMe");
        if (config != null)
        {
            Boolean.TryParse(config.Value, out var sharedWithMe);
            SharedWithMe = sharedWithMe;
        }
    }

    public void SaveConfig()
    {
        // bool.ToString writes "True" or "False", which the TryParse in LoadConfig reads back.
        UserSettingDB.SaveOrUpdate(new UserSetting
        {
            Key = "gath_createdByMe",
            Value = this.CreatedByMe.ToString(),
            UserId = Global.LoginUserId
        });
        UserSettingDB.SaveOrUpdate(new UserSetting
        {
            Key = "gath_sharedWithMe",
            Value = this.SharedWithMe.ToString(),
            UserId = Global.LoginUserId
        });
    }
}
