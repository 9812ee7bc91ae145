/*
 * Tests config sections that read and write the Windows registry: text-to-speech hot keys and
 * voice detection, and the file-dialog places bar built from the depot folders. Tests create the
 * keys they need under LocalMachine, ClassesRoot or CurrentUser and delete them in finally blocks,
 * so later tests start without them.
 */
using System;
using System.IO;

using Microsoft.Win32;
using Xunit;

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// The sections that use the Windows registry, which Mono keeps in files here.
    /// </summary>
    public class WindowsRegistryTests : TestBase
    {
        [Fact]
        public void TTSMapsStoredKeyNamesToKeyCodes()
        {
            Global.Global.UserRegistry.StoreKey("Config", "PlayKeys", "Ctrl+Caps Lock+Num Lock+F5");
            Global.Global.UserRegistry.StoreKey("Config", "StopKeys", "ALT+Shift+Q+Nothing");
            var tts = TTS.InstanceOf();
            tts.LoadConfig();

            Assert.Equal(new[] { 0x11, 0x14, 0x90, 0x74 }, tts.PlayKeyCodes);
            Assert.Equal(new[] { 0x12, 0x10, 0x51 }, tts.StopKeyCodes);

            tts.SaveConfig();
            Assert.Equal("ALT+Shift+Q+Nothing", Global.Global.UserRegistry.LoadKey("Config", "StopKeys"));
        }

        [Fact]
        public void TTSThrowsWhenNoKeysAreStored()
        {
            var tts = TTS.InstanceOf();
            // With PlayKeys null, loading succeeds and the error only surfaces when the codes are
            // read.
            tts.PlayKeys = null;
            tts.LoadConfig();

            var error = Assert.Throws<ApplicationException>(() => tts.PlayKeyCodes);
            Assert.Equal("No hot keys are set for text to speech.", error.Message);
        }

        [Fact]
        public void TTSFindsAnInstalledVoiceToken()
        {
            // A random suffix keeps this voice token from clashing with any other key under
            // Tokens.
            var tokenPath = "SOFTWARE\\Microsoft\\Speech\\Voices\\Tokens\\Test" + Guid.NewGuid().ToString("N");
            using (var token = Registry.LocalMachine.CreateSubKey(tokenPath))
            {
                token.SetValue("LangDisplayName", "Other Voice");
            }

            // A token whose LangDisplayName is some other value does not count as installed.
            Assert.False(TTS.InstanceOf().IsTextToSpeechInstalled());
            try
            {
                // CreateSubKey opens the existing key, so this overwrites the value set above.
                using (var token = Registry.LocalMachine.CreateSubKey(tokenPath))
                {
                    token.SetValue("LangDisplayName", "TextToSpeech");
                }

                Assert.True(TTS.InstanceOf().IsTextToSpeechInstalled());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(tokenPath);
            }
        }

        [Fact]
        public void DepotWritesThePlacesBar()
        {
            const string clsid = "CLSID\\{DF970FBD-B665-4768-ADC6-D57C0F218371}";
            const string places = "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\comdlg32";
            const string item = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar\\Place-7";
            using (var key = Registry.ClassesRoot.CreateSubKey(clsid))
            {
                // Sets the key's default value; the item key checked below ends in this value's
                // last segment, 7.
                key.SetValue(string.Empty, "a-b-7");
            }

            var local = Directory.CreateDirectory(Path.Combine(DataPath, "depot")).FullName;
            Depot.MyLocalDepot = local;
            // The remote depot points to a folder that the test never creates.
            Depot.MyRemoteDepot = Path.Combine(DataPath, "missing");
            try
            {
                Depot.InstanceOf().setPlacebar();

                using (var key = Registry.CurrentUser.OpenSubKey(places))
                {
                    Assert.Equal(local, key.GetValue("Place0"));
                    Assert.Equal(17, key.GetValue("PlaceX1"));
                    Assert.Equal(18, key.GetValue("Place2"));
                }

                using (var key = Registry.CurrentUser.OpenSubKey(item))
                {
                    Assert.Equal(local, key.GetValue("Path"));
                    Assert.Equal(0, key.GetValue("BackupHidden"));
                    Assert.Equal(0, key.GetValue("Hide"));
                }

                using (var key = Registry.CurrentUser.OpenSubKey(item + "_1"))
                {
                    // The second item, with the "_1" suffix, is written as hidden.
                    Assert.Equal(1, key.GetValue("Hide"));
                }
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(clsid);
                // Deleting the whole PlacesBar tree removes both item keys that setPlacebar wrote.
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar");
            }
        }
    }
}
