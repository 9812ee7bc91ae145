/*
 * Holds telephony settings in static fields shared by the process: mode, SIP account and password,
 * proxy and STUN, audio gains and devices, call options and auto-recording. The logged-in user's
 * extensions are held on the singleton instance. LoadConfig fills these from the per-user registry
 * and from the server. SaveConfig writes them back to the registry and, when a SIP account is set
 * and its recording flag has changed, pushes that flag to the extension store and the audio-visual
 * server. Most settings are overwritten on load only when a value is found, so a missing key keeps
 * the current static value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.Common;
using PELDEBEX.Library.Registry;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.ServerCluster.Recording;

namespace PELDEBEX.Client.Config
{
    public class Telephony : IClientConfig
    {
        private static readonly ILog m_logger = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Captured when the instance is created; both LoadConfig and SaveConfig go through it.
        /// </summary>
        private readonly IClientImpl m_server = ServerProvider.Server;

        public static string DeviceName = "SIP";
        public static TelephonyMode Mode = TelephonyMode.Disable;        
        public static bool MonitorIncomingCall = false;
        public static bool IncomingCallNotification = false;

        #region SIP
        public static string Account;
        public static string Password;
        public static string SIPProxy;
        public static string STUNDomain;
        #endregion

        public static double MicGainLevel = 1.0;
        public static double SpeakerGainLevel = 1.0;
        public static string RecordingDevice = "";
        public static string PlaybackDevice = "";

        public static bool IfGlobalAutoRecord = false;
        public static bool IfAutoRecord = true;
        
        /// <summary>
        /// Null until LoadConfig runs; SaveConfig needs it whenever Mode is not Disable and Account
        /// is set.
        /// </summary>
        public IList<UserExtension> Extensions;

        public void LoadConfig()
        {
            Extensions = m_server.UserExtensionDB.Read(Global.Global.LoginUserId);

            // An empty or missing value leaves Account and IfAutoRecord at their current values,
            // which are null and true on first load.
            var account = Global.Global.UserRegistry.LoadKey(@"Software\Welvifen Vision\InfoFlo\Telephony\SIP", "Account");
            if (!string.IsNullOrEmpty(account))
            {
                // FindExtension returns an object in every case; for an account not among the
                // user's extensions it builds a placeholder with RecordingEnabled false, so
                // IfAutoRecord loads as false for that account.
                var extension = FindExtension(account, Extensions);
                if (extension == null)
                    Account = null;
                else
                {
                    Account = account;
                    IfAutoRecord = extension.RecordingEnabled; 
                }
            }

            // The server config is cast to RecordingRules. A different runtime type throws
            // InvalidCastException here; only a null result is handled.
            var rules = (RecordingRules)m_server.ClientConfigDB.GetConfig(ClientConfigType.itRecordingClient);
            if (rules != null)
                IfGlobalAutoRecord = rules.GlobalAutoRecord;

            // Telephony using mode
            var mode = Global.Global.UserRegistry.LoadEnum(
                @"Software\Welvifen Vision\InfoFlo\Telephony",
                "Mode", typeof(TelephonyMode));
            // LoadEnum returns an object; a null result keeps the current Mode, which is Disable
            // until set.
            if (mode != null)
                Mode = (TelephonyMode)mode;

            MonitorIncomingCall = Global.Global.UserRegistry.LoadBool(
                @"Software\Welvifen Vision\InfoFlo\Telephony",
                "Auto Answer");

            IncomingCallNotification = Global.Global.UserRegistry.LoadBool(
                @"Software\Welvifen Vision\InfoFlo\Telephony",
                "Incoming Call Notification");

            var srvpwd = Global.Global.UserRegistry.LoadKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "Password");
            // Only a non-empty value is decrypted. A stored empty string still reaches Password as
            // an empty string, while a null result leaves Password unchanged.
            if (!string.IsNullOrEmpty(srvpwd))
                srvpwd = Encryption.DecryptRegistry(srvpwd);
            if (srvpwd != null)
                Password = srvpwd;


            var proxy = Global.Global.UserRegistry.LoadKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "Proxy");
            if (!string.IsNullOrEmpty(proxy))
                SIPProxy = proxy;

            var stun = Global.Global.UserRegistry.LoadKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "STUN");
            if (!string.IsNullOrEmpty(stun))
                STUNDomain = stun;

            // Telephony audio
            var gain = Global.Global.UserRegistry.LoadDouble(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "MicGainLevel");
            // double.MinValue is treated as no stored value, which keeps the current level (1.0
            // until changed).
            if (gain != double.MinValue)
                MicGainLevel = gain;

            gain = Global.Global.UserRegistry.LoadDouble(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "SpeakerGainLevel");
            if (gain != double.MinValue)
                SpeakerGainLevel = gain;

            var device = Global.Global.UserRegistry.LoadKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "RecordingDevice");
            // Unlike the other strings, both devices are assigned on every load and are never
            // null: a missing value becomes an empty string.
            RecordingDevice = !string.IsNullOrEmpty(device)
                                  ? device
                                  : string.Empty;

            device = Global.Global.UserRegistry.LoadKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "PlaybackDevice");
            PlaybackDevice = !string.IsNullOrEmpty(device)
                                 ? device
                                 : string.Empty;
        }

        public void SaveConfig()
        {
            // The extension is synced only when telephony is enabled and an account is chosen; the
            // registry values below are stored in every mode.
            if (Mode != TelephonyMode.Disable)
            {
                if(Account != null)
                {
                    // Returns null when the list has no extension for the account or when its flag
                    // already equals IfAutoRecord, so no server call is made unless the flag
                    // changed. A placeholder built by FindExtension is not in the list and is
                    // never sent.
                    var extension = FindChangedExtension(Account, IfAutoRecord, Extensions);
                    if (extension != null)
                    {
                        // The list entry is changed before the calls, so it keeps the new value
                        // even if both updates fail.
                        extension.RecordingEnabled = IfAutoRecord;

                        // Each server call has its own try, so a failed database update still lets
                        // the audio-visual server be told; errors are logged and not rethrown.
                        try
                        {
                            m_server.UserExtensionDB.Update(extension);
                        }
                        catch (Exception ex)
                        {
                            m_logger.Error(ex);
                        }
                        
                        try
                        {
                            m_server.AVServer.UpdateExtension(extension, AudioVisualAction.Recording);
                        }
                        catch (Exception ex)
                        {
                            m_logger.Error(ex);
                        }
                    }
                }
            }

            Global.Global.UserRegistry.StoreBool(
                @"Software\Welvifen Vision\InfoFlo\Telephony",
                "Auto Answer", MonitorIncomingCall);
            Global.Global.UserRegistry.StoreBool(
                @"Software\Welvifen Vision\InfoFlo\Telephony",
                "Incoming Call Notification",
                IncomingCallNotification);

            // Only a non-empty password is encrypted; a null or empty one is stored as given.
            if (!string.IsNullOrEmpty(Password))
                Global.Global.UserRegistry.StoreKey(
                    @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                    "Password", Encryption.EncryptRegistry(Password));
            else
                Global.Global.UserRegistry.StoreKey(
                    @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                    "Password", Password);
            Global.Global.UserRegistry.StoreKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "Proxy", SIPProxy);
            Global.Global.UserRegistry.StoreKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "STUN", STUNDomain);
            Global.Global.UserRegistry.StoreEnum(
                @"Software\Welvifen Vision\InfoFlo\Telephony",
                "Mode", Mode);
            // Stored even when null, and in every mode.
            Global.Global.UserRegistry.StoreKey(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "Account", Account);

            Global.Global.UserRegistry.StoreDouble(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "MicGainLevel", MicGainLevel);
            Global.Global.UserRegistry.StoreDouble(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "SpeakerGainLevel", SpeakerGainLevel);

            Global.Global.UserRegistry.StoreString(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "RecordingDevice", RecordingDevice);
            Global.Global.UserRegistry.StoreString(
                @"Software\Welvifen Vision\InfoFlo\Telephony\SIP",
                "PlaybackDevice", PlaybackDevice);
        }

        public bool IsUserRegistry { get { return true; } }

        /// <summary>
        /// Linear search by exact, case-sensitive string match on Extension; the fallback object is
        /// not added to the list.
        /// </summary>
        private UserExtension FindExtension(string account, 
            IEnumerable<UserExtension> extensions)
        {
            foreach(var extension in extensions)
                if(extension.Extension == account)
                    return extension;

            return new UserExtension
            {
                Extension = account,
                RecordingEnabled = false,
                UserId = Global.Global.LoginUserId
            };
        }

        private UserExtension FindChangedExtension(string account,
            bool autoRecord, IEnumerable<UserExtension> extensions)
        {
            return (from e in extensions where e.Extension == account && e.RecordingEnabled != autoRecord select e).FirstOrDefault(); 
        }

        #region Singleton 

        private static Telephony m_instance;
        private static readonly object m_instanceLock = new object();
        private Telephony() { }


        /// <summary>
        /// The lock makes creation atomic; the static settings exist without an instance, and only
        /// Extensions and the server handle belong to it.
        /// </summary>
        public static Telephony InstanceOf()
        {
            lock (m_instanceLock)
            {
                return m_instance ?? (m_instance = new Telephony());
            }
        }

        #endregion

        public enum TelephonyMode
        {
            Disable = 0,
            SIP = 1,
        }
    }
}
