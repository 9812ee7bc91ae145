/*
 * Keeps one shared soft phone settings object for the logged-in user, stored as JSON in the user's
 * server-side settings under ConfigKey.SoftPhone. LoadConfig refreshes the static extension list,
 * then either deserializes the stored JSON or, when no setting exists, builds values from the user
 * registry through InitSoftPhone. In both cases it replaces the shared instance that InstanceOf
 * returns. SaveConfig serializes whatever InstanceOf currently returns and writes it back. Errors
 * while reading or writing the setting are logged, not thrown.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Json;

namespace PELDEBEX.Client.Config
{
    [System.Serializable]
    [DataContract]
    public partial class SoftPhoneConfig : IClientConfig
    {
        public enum TelephonyMode
        {
            Disable = 0,
            SIP = 1
        }

        /// <summary>
        /// Use SIP client
        /// </summary>
        [DataMember]
        public bool Enable { get; set; }

        /// <summary>
        /// Account name of user
        /// </summary>
        [DataMember]
        public string Account { get; set; }
        /// <summary>
        /// Password of user
        /// </summary>
        [DataMember]
        public string HashedPassword { get; set; }
        [DataMember]
        public bool ShowPhoneDialerWhenIncoming { get; set; }
        [DataMember]
        public bool ShowTaskBarNotificationWhenIncoming { get; set; }
        public string InternationalCallPrefix { get; set; }
        public string CurrentCountryCode { get; set; }
        [DataMember]
        public int PhoneDialerDisplayTimeInSeconds { get; set; }

        private static readonly ILogger m_logger = AppLogger.CreateLogger(MethodInfo.GetCurrentMethod()?.DeclaringType);
        private static readonly IClientImpl m_server = ServerProvider.Server;
        /// <summary>
        /// Extension records of the logged-in user, read again on every LoadConfig; InitSoftPhone
        /// checks a registry account against this list.
        /// </summary>
        public static IList<UserExtension> Extensions;

        private static SoftPhoneConfig m_instance;
        private static readonly object m_instanceLock = new object();

        /// <summary>
        /// Creates the instance lazily under m_instanceLock. LoadConfig later assigns a new object
        /// to m_instance, so a reference taken before loading keeps the old values while later
        /// calls return the loaded one.
        /// </summary>
        public static SoftPhoneConfig InstanceOf()
        {
            lock (m_instanceLock)
            {
                if (m_instance == null)
                {
                    m_instance = new SoftPhoneConfig();
                }
                return m_instance;
            }
        }

        private SoftPhoneConfig()
        {
        }

        public void LoadConfig()
        {
            InnerLoadConfig();
        }

        private static void InnerLoadConfig()
        {
            // This runs outside the try block, so a failure while reading extensions reaches the
            // caller of LoadConfig and leaves m_instance as it was.
            Extensions = m_server.UserExtensionDB.Read(Global.Global.LoginUserId);

            try
            {
                UserSetting setting = m_server.UserSettingDB.Get(ConfigKey.SoftPhone);
                if (setting != null)
                {
                    m_instance = JsonUtils.FromJson<SoftPhoneConfig>(setting.Value);

                    // JSON stored without this property would leave it at 0 after deserializing.
                    // The raw text is searched case-insensitively for the property name, and the
                    // 5-second default is applied only when the name is absent.
                    if (setting.Value.IndexOf("PhoneDialerDisplayTimeInSeconds", System.StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        m_instance.PhoneDialerDisplayTimeInSeconds = 5; //Default value
                    }
                }
                else
                {
                    // With no stored setting, values come from the registry; the next SaveConfig
                    // persists them as JSON.
                    m_instance = InitSoftPhone();
                }
            }
            catch (System.Exception ex)
            {
                m_logger.LogError(ex, "LoadConfig");
            }
        }

        public void SaveConfig()
        {
            InnerSaveConfig();
        }

        private static void InnerSaveConfig()
        {
            try
            {
                // Serializes the object InstanceOf returns, which after a LoadConfig is the loaded
                // object rather than necessarily the one SaveConfig was called on.
                UserSetting setting = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = ConfigKey.SoftPhone,
                    Value = JsonUtils.ToJson(InstanceOf())
                };
                m_server.UserSettingDB.SaveOrUpdate(setting);
            }
            catch (System.Exception ex)
            {
                m_logger.LogError(ex, "SaveConfig");
            }
        }

        private static SoftPhoneConfig InitSoftPhone()
        {
            SoftPhoneConfig config = new SoftPhoneConfig();
            //registry
            object value = Global.Global.UserRegistry.LoadEnum(HKCUsoftwarevfc, Telephony, typeof(TelephonyMode));
            // A null result is checked before the cast; any mode other than SIP leaves Enable
            // false.
            if (value != null && (TelephonyMode)value == TelephonyMode.SIP)
            {
                config.Enable = true;
            }
            string account = Global.Global.UserRegistry.LoadKey(HKCUSoftwarePELDEBEXTelephonyProxy, AccountKey);
            // An empty or missing registry account leaves Account at its default null.
            if (!string.IsNullOrEmpty(account))
            {
                if (FindExtension(account, Extensions) == null)
                {
                    config.Account = null;
                }
                else
                {
                    config.Account = account;
                }
            }
            string hashedPassword = Global.Global.UserRegistry.LoadKey(HKCUSoftwarePELDEBEXTelephonyProxy, Password);
            config.HashedPassword = hashedPassword;

            config.ShowPhoneDialerWhenIncoming = Global.Global.UserRegistry.LoadBool(HKCUsoftwarevfc, ShowPhoneDialerWhenIncomingHKCU);
            config.ShowTaskBarNotificationWhenIncoming = Global.Global.UserRegistry.LoadBool(HKCUsoftwarevfc, ShowTaskBarNotificationWhenIncomingHKCU);

            config.InternationalCallPrefix = Global.Global.UserRegistry.LoadKey(HKCUsoftwarevfc, InternationalCallPrefixOfSoftPhone);
            config.CurrentCountryCode = Global.Global.UserRegistry.LoadKey(HKCUsoftwarevfc, CurrentCountryCodeOfSoftPhone);
            // Same 5-second default that LoadConfig applies when the stored JSON lacks the field.
            config.PhoneDialerDisplayTimeInSeconds = 5;

            return config;
        }

        /// <summary>
        /// Returns the first extension whose Extension equals account by case-sensitive string
        /// equality. When none matches, it returns a new record for the login user instead of null.
        /// Throws if extensions is null.
        /// </summary>
        private static UserExtension FindExtension(string account, IEnumerable<UserExtension> extensions)
        {
            foreach (UserExtension s in extensions)
            {
                if (s.Extension == account)
                {
                    return s;
                }
            }
            return new UserExtension { Extension = account, UserId = Global.Global.LoginUserId };
        }
    }
}
