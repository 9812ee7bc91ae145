/*
 * Holds per-user invoice filter settings and persists them as user settings: two flags that
 * default to true and a show option that defaults to Both. Its keys lack the gath_ prefix used by
 * GatheringFilter, so the two filters keep separate values. InstanceOf returns one shared
 * instance, created under a lock. LoadConfig lays stored values over the defaults, and SaveConfig
 * writes all three with Global.LoginUserId.
 */
namespace PELDEBEX.Client.Config;

using System;
using Access.Proxy;
using Global;
using ServerCluster.Server;

public class InvoiceFilter : IClientConfig
{
    private bool _createdByMe;
    private bool _sharedWithMe;
    private InvoiceShowOption _showOption;
    
    private readonly IUserSettingDB UserSettingDB;
    private static InvoiceFilter _instance;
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
    
    public InvoiceShowOption ShowOptions
    {
        get => this._showOption;
        set => this._showOption = value;
    }
    
    public static InvoiceFilter InstanceOf()
    {
        lock (_lock)
        {
            if (_instance == null) {
                _instance = new InvoiceFilter();
            }
            return _instance;
        }
    }

    public InvoiceFilter()
    {
        UserSettingDB = ServerProvider.Server.UserSettingDB;
        CreatedByMe = true;
        SharedWithMe = true;
        ShowOptions = InvoiceShowOption.Both;
    }

    public void LoadConfig()
    {
        // A missing setting keeps the current flag. An unparseable stored value becomes false,
        // because that is what TryParse leaves in its out variable.
        var config = UserSettingDB.Get("createdByMe");
        if (config != null)
        {
            Boolean.TryParse(config.Value, out var createdByMe);
            CreatedByMe = createdByMe;
        }

        config = UserSettingDB.Get("sharedWithMe");
        if (config != null)
        {
            Boolean.TryParse(config.Value, out var sharedWithMe);
            SharedWithMe = sharedWithMe;
        }

        config = UserSettingDB.Get("showOption");
        if (config != null)
        {
            InvoiceShowOption option;
            // Parsing ignores case. On failure, option holds default(InvoiceShowOption), the value
            // 0, rather than the constructor's Both, and that value is still assigned.
            Enum.TryParse(config.Value, true, out option);
            ShowOptions = option;
        }
    }

    public void SaveConfig()
    {
        UserSettingDB.SaveOrUpdate(new UserSetting
        { 
            Key = "createdByMe",
            Value = this.CreatedByMe.ToString(),
            UserId = Global.LoginUserId
        });
        UserSettingDB.SaveOrUpdate(new UserSetting
        { 
            Key = "sharedWithMe",
            Value = this.SharedWithMe.ToString(),
            UserId = Global.LoginUserId
        });
        // Enum ToString writes the member name, which the Enum.TryParse in LoadConfig reads back.
        UserSettingDB.SaveOrUpdate(new UserSetting
        { 
            Key = "showOption",
            Value = this.ShowOptions.ToString(),
            UserId = Global.LoginUserId
        });
    }
}
