/*
 * Covers the telephony-related sections. Dialing rules and the bulk e-mail address are read from
 * the server, and map settings combine a server URL with saved user choices. The soft phone config
 * takes its values from the registry first and later from the server's user settings. The
 * telephony section keeps its secret encoded in the registry and reports changed recording flags
 * to the server.
 */
using System;

using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.ServerCluster.Recording;
using PELDEBEX.ServerCluster.Server;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// Telephony, soft phone, dialing rules, map and bulk e-mail address.
    /// </summary>
    public class TelephonyTests : TestBase
    {
        /// <summary>
        /// Registry subkey holding the SIP account values, shared by the soft phone and telephony
        /// tests.
        /// </summary>
        private const string Sip = @"Software\Welvifen Vision\InfoFlo\Telephony\SIP";

        [Fact]
        public void DialingRulesAreTheServers()
        {
            var rules = new ServerCluster.Module.DialingRules();
            Server.ClientConfigs[ClientConfigType.PhoneDialingRules] = rules;

            DialingRules.InstanceOf().LoadConfig();

            // Assert.Same requires the section to expose the very object placed in ClientConfigs,
            // not a copy.
            Assert.Same(rules, DialingRules.Rules);
        }

        [Fact]
        public void MapTakesTheServersUrlAndKeepsTheUsersChoices()
        {
            var defaultUrl = Map.GoogleMapURL;
            // Map's non-public constructor is run directly; with no MapProvider on the server,
            // GoogleMapURL keeps its default.
            Activator.CreateInstance(typeof(Map), true);
            Assert.Equal(defaultUrl, Map.GoogleMapURL);

            Server.ClientConfigs[ClientConfigType.MapProvider] = new MapProvider { GoogleMapURL = "https://maps.example/?q={0}" };
            try
            {
                // With a MapProvider present, the constructor is expected to copy its URL into the
                // static GoogleMapURL.
                Activator.CreateInstance(typeof(Map), true);
                Assert.Equal("https://maps.example/?q={0}", Map.GoogleMapURL);
            }
            finally
            {
                // GoogleMapURL is static, so it is restored for later tests whatever the assert
                // did.
                Map.GoogleMapURL = defaultUrl;
            }

            var map = Map.InstanceOf();
            map.LoadConfig();
            Assert.True(Map.ShowTraffic);
            Map.ShowTraffic = false;
            Map.ShowRoute = true;
            Map.DistanceUnit = Map.DistanceUnits.Miles;
            map.SaveConfig();
            Map.ShowTraffic = Map.ShowRoute = false;
            Map.DistanceUnit = Map.DistanceUnits.Kilometers;

            map.LoadConfig();

            Assert.False(Map.ShowTraffic);
            Assert.True(Map.ShowRoute);
            Assert.Equal(Map.DistanceUnits.Miles, Map.DistanceUnit);
        }

        [Fact]
        public void SoftPhoneTakesItsSettingsFromTheRegistryOnceThenFromTheServer()
        {
            Global.Global.UserRegistry.StoreKey(@"Software\Welvifen Vision\InfoFlo\Telephony", "Mode", "SIP");
            Global.Global.UserRegistry.StoreKey(Sip, "Account", "201");
            Global.Global.UserRegistry.StoreKey(Sip, "Password", "hashed");
            Global.Global.UserRegistry.StoreBool(@"Software\Welvifen Vision\InfoFlo\Telephony", "ShowPhoneDialerWhenIncoming", true);
            // The server has one extension for this user, and Extensions is expected to hold
            // exactly one entry after the load.
            Server.Extensions.Add(new UserExtension { Extension = "201", UserId = UserId });

            SoftPhoneConfig.InstanceOf().LoadConfig();
            var config = SoftPhoneConfig.InstanceOf();

            // With the registry mode set to SIP, Enable is expected to be true. No display time is
            // stored, so 5 is the expected fallback.
            Assert.True(config.Enable);
            Assert.Equal("201", config.Account);
            Assert.Equal("hashed", config.HashedPassword);
            Assert.True(config.ShowPhoneDialerWhenIncoming);
            Assert.Equal(5, config.PhoneDialerDisplayTimeInSeconds);
            Assert.Single(SoftPhoneConfig.Extensions);

            config.Account = "202";
            config.PhoneDialerDisplayTimeInSeconds = 12;
            config.SaveConfig();
            // The values are expected to come back even though the registry was cleared, so the
            // second load does not depend on it.
            Global.Global.UserRegistry.Reset();
            config.LoadConfig();

            Assert.Equal("202", SoftPhoneConfig.InstanceOf().Account);
            Assert.Equal(12, SoftPhoneConfig.InstanceOf().PhoneDialerDisplayTimeInSeconds);
            Assert.True(SoftPhoneConfig.InstanceOf().Enable);
        }

        [Fact]
        public void SoftPhoneGivesAStoredSettingWithoutDisplayTimeTheDefault()
        {
            // The stored JSON names only Enable and Account. The missing display time is expected
            // to read 5, not the int default of 0.
            Server.UserSettingDB.SaveOrUpdate(new UserSetting { UserId = UserId, Key = "SoftPhone.Config", Value = "{\"Enable\":true,\"Account\":\"300\"}" });

            SoftPhoneConfig.InstanceOf().LoadConfig();

            Assert.Equal("300", SoftPhoneConfig.InstanceOf().Account);
            Assert.Equal(5, SoftPhoneConfig.InstanceOf().PhoneDialerDisplayTimeInSeconds);
        }

        [Fact]
        public void TelephonyRoundTripsItsRegistrySettingsWithTheSecretEncrypted()
        {
            var telephony = Telephony.InstanceOf();
            telephony.LoadConfig();
            Telephony.Mode = Telephony.TelephonyMode.SIP;
            Telephony.Password = "s3cret";
            Telephony.SIPProxy = "sip.example";
            Telephony.MicGainLevel = 0.75;
            Telephony.IncomingCallNotification = true;
            telephony.SaveConfig();

            var stored = Global.Global.UserRegistry.LoadKey(Sip, "Password");
            // The stored password must differ from the plain text, while the reload must give the
            // plain text back.
            Assert.NotEqual("s3cret", stored);
            // Every value is overwritten, including null for the password and proxy, so each
            // assert below rests on the reload.
            Telephony.Mode = Telephony.TelephonyMode.Disable;
            Telephony.Password = Telephony.SIPProxy = null;
            Telephony.MicGainLevel = 1;
            Telephony.IncomingCallNotification = false;

            telephony.LoadConfig();

            Assert.Equal(Telephony.TelephonyMode.SIP, Telephony.Mode);
            Assert.Equal("s3cret", Telephony.Password);
            Assert.Equal("sip.example", Telephony.SIPProxy);
            Assert.Equal(0.75, Telephony.MicGainLevel);
            Assert.True(Telephony.IncomingCallNotification);
        }

        [Fact]
        public void TelephonySendsAChangedRecordingFlagToTheServers()
        {
            Server.Extensions.Add(new UserExtension { Extension = "201", UserId = UserId, RecordingEnabled = true });
            Server.ClientConfigs[ClientConfigType.itRecordingClient] = new RecordingRules { GlobalAutoRecord = true };
            Global.Global.UserRegistry.StoreKey(Sip, "Account", "201");
            var telephony = Telephony.InstanceOf();
            telephony.LoadConfig();
            Assert.True(Telephony.IfAutoRecord);
            // Both recording flags are expected to reflect the server: the user's extension has
            // recording enabled, and the recording rules set global auto-record.
            Assert.True(Telephony.IfGlobalAutoRecord);

            Telephony.Mode = Telephony.TelephonyMode.SIP;
            Telephony.IfAutoRecord = false;
            telephony.SaveConfig();

            // Saving the turned-off flag is expected to update the extension on the server and
            // queue one Recording update for extension 201.
            Assert.False(Server.Extensions[0].RecordingEnabled);
            var update = Assert.Single(Server.AudioVisualUpdates);
            Assert.Equal("201", update.Item1.Extension);
            Assert.Equal(AudioVisualAction.Recording, update.Item2);

            // A second save with no change must not add another update.
            telephony.SaveConfig();
            Assert.Single(Server.AudioVisualUpdates);
        }

        [Fact]
        public void BulkEmailAddressComesFromTheServer()
        {
            Server.BulkEmailAddress = "news@crm.example";

            BulkEmailAddress.InstanceOf().LoadConfig();

            // The server's address is expected in the global BulkEmailAddress after loading.
            Assert.Equal("news@crm.example", Global.Global.BulkEmailAddress);
        }
    }
}
