/*
 * Keeps the hotkey combinations that start and stop speech playback, and checks whether a speech
 * voice is installed or a speech program is running. A single lazily created instance loads the
 * play and stop key names from the user registry as '+'-joined strings and builds a table from key
 * names to numeric key codes. PlayKeyCodes and StopKeyCodes translate the loaded names through
 * that table on each read. SaveConfig writes the names back in the same '+'-joined form that
 * LoadConfig splits. The install check reads the machine registry, and the running check scans
 * process names.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;

using PELDEBEX.Client.Language;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    public class TTS : IClientConfig
    {
        /// <summary>
        /// Process names, without extension, passed one by one to Process.GetProcessesByName; a
        /// match on any of them counts as running.
        /// </summary>
        private static readonly IList<string> LikelyTtsProcessNames = new List<string>
        {
            "TextToSpeech", 
            "ItexSpeech", 
            "Jobs Master Messenger",
        };

        /// <summary>
        /// Compared exactly, case included, with each voice token's LangDisplayName value in
        /// IsTextToSpeechInstalled.
        /// </summary>
        private static readonly IList<string> InstalledTtsNames = new List<string>
        {
            "Text To Speech",          
            "TextToSpeech",
            "Jobs Master Messenger",
        };       

        /// <summary>
        /// Names offered for selection, in the order digits, letters A to Z, F1 to F12, then the
        /// lock, arrow and page keys; Ctrl, ALT and Shift are in KeyMapping but not here.
        /// </summary>
        public string[] KeyCodes;
        /// <summary>
        /// Maps a key name to its code; lookups use the default case-sensitive comparer, so "alt"
        /// does not match "ALT".
        /// </summary>
        private IDictionary<string, int> KeyMapping;

        /// <summary>
        /// Stay null until the registry holds a non-empty value for them; reading PlayKeyCodes or
        /// StopKeyCodes while they are null throws.
        /// </summary>
        public string[] PlayKeys;
        public string[] StopKeys;
        /// <summary>
        /// Guards creation of _instance so concurrent first calls build only one TTS.
        /// </summary>
        private static readonly object SynObject = new object();
        private static TTS _instance;

        /// <summary>
        /// Runs LoadConfig and InitKeyCodes before InstanceOf assigns the object to _instance, so
        /// callers never get an instance without KeyMapping.
        /// </summary>
        private TTS()
        {
            LoadConfig();
            InitKeyCodes();            
        }

        public static TTS InstanceOf()
        {
            lock (SynObject)
            {
                if (_instance == null)
                {
                    _instance = new TTS();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Recomputed on every read from the current PlayKeys, so changes to PlayKeys show up
        /// without reloading.
        /// </summary>
        public int[] PlayKeyCodes
        {
            get { return GetKeyCodes(PlayKeys); }
        }

        public int[] StopKeyCodes
        {
            get { return GetKeyCodes(StopKeys); }
        }

        /// <summary>
        /// Calling it again leaves PlayKeys or StopKeys unchanged when the matching registry value
        /// is missing or empty.
        /// </summary>
        public void LoadConfig()
        {
            var config = new List<string>(); 

            var str = Global.Global.UserRegistry.LoadKey("Config", "PlayKeys");
            if (!string.IsNullOrEmpty(str))
            {
                // For "Ctrl+A+", Split gives Ctrl, A and an empty entry; Remove drops one empty
                // entry, leaving Ctrl and A.
                config.AddRange(str.Split('+'));
                config.Remove(string.Empty);

                PlayKeys = config.ToArray();
            }

            str = Global.Global.UserRegistry.LoadKey("Config", "StopKeys");
            if (!string.IsNullOrEmpty(str))
            {
                // The list still holds the play keys, so it must be cleared before the stop keys
                // are added.
                config.Clear();
                config.AddRange(str.Split('+'));
                config.Remove(string.Empty);
                StopKeys = config.ToArray();
            }
         
        }

        public void SaveConfig()
        {
            // Joins the names with '+', so Ctrl and F5 become "Ctrl+F5"; no keys gives an empty
            // string, which LoadConfig later skips, keeping its current arrays.
            var sPlay = string.Empty;
            if ((PlayKeys != null) && (PlayKeys.Length > 0))
            {
                foreach (var key in PlayKeys)
                {
                    sPlay = sPlay != string.Empty ? string.Format("{0}+{1}", sPlay, key) : key;
                }
                
            }

            // Stored even when empty, which overwrites any earlier registry value with an empty
            // string.
            Global.Global.UserRegistry.StoreKey("Config", "PlayKeys", sPlay);

            var sStop = string.Empty;
            if ((StopKeys != null) && (StopKeys.Length > 0))
            {
                foreach (var key in StopKeys)
                {
                    sStop = sStop != string.Empty ? string.Format("{0}+{1}", sStop, key) : key;
                }
            }

            Global.Global.UserRegistry.StoreKey("Config", "StopKeys", sStop);
        }

        #region Private Methods
        private void InitKeyCodes()
        {
            // Rebuilds both tables from scratch; the codes are fixed, so every call yields the
            // same table.
            KeyMapping = new Dictionary<string, int>();
            var codes = new List<string>();
            
            for (var i = 0; i <= 9; i++)
            {
                // Digits map consecutively: "0" is 0x30 and "9" is 0x30 + 9 = 0x39.
                KeyMapping[i.ToString()] = 0x30 + i;
                codes.Add(i.ToString());
            }
            var j = 'A';
            // i counts alongside j, so 'A' gets 0x41 and 'Z', after 25 steps, gets 0x41 + 25 =
            // 0x5A; the loop ends once 'Z' is added.
            for (var i = 0;; i++)
            {                
                KeyMapping[j.ToString()] = 0x41 + i;
                codes.Add(j.ToString());
                if(j=='Z')
                    break;
                j++;
            }               
            
            for (var i = 1; i <= 12; i++)
            {                
                var s = "F" + i;
                // F-keys count from 0x70: "F1" is 0x70 and "F12" is 0x70 + 11 = 0x7B.
                KeyMapping[s] = 0x70 + i - 1;
                codes.Add(s);
            }                
            
            // Lookups need these exact spellings, including the space in "Caps Lock" and "Num
            // Lock".
            KeyMapping["Caps Lock"] = 0x14;            
            codes.Add("Caps Lock");

            KeyMapping["Num Lock"] = 0x90;
            codes.Add("Num Lock");

            // Arrow keys are named Left, Upper, Right and Lower, with codes 0x25 to 0x28 in that
            // order.
            KeyMapping["Left"] = 0x25;
            codes.Add("Left");

            KeyMapping["Upper"] = 0x26;
            codes.Add("Upper");

            KeyMapping["Right"] = 0x27;
            codes.Add("Right");

            KeyMapping["Lower"] = 0x28;
            codes.Add("Lower");

            KeyMapping["PageUp"] = 0x21;
            codes.Add("PageUp");

            KeyMapping["PageDown"] = 0x22;
            codes.Add("PageDown");

            // Modifiers get codes for lookup only and are not added to the selectable list.
            KeyMapping["Ctrl"] = 0x11;
            KeyMapping["ALT"] = 0x12;            
            KeyMapping["Shift"] = 0x10;

            // KeyCodes ends up with 56 names: 10 digits, 26 letters, 12 F-keys, 2 lock keys, 4
            // arrows and 2 page keys.
            KeyCodes = codes.ToArray();
        }

        /// <summary>
        /// Returns codes in the order of the names given; names missing from KeyMapping are skipped
        /// without error, so the result can be shorter than the input or empty.
        /// </summary>
        private int[] GetKeyCodes(IEnumerable<string> keys)
        {
            // A null set of names, such as play keys never loaded, throws with a localized message
            // instead of returning an empty array.
            if (keys == null)
            {
                throw new ApplicationException(LanguageService.GetString($"$ConfigKeyNull"));
            }

            var result = new List<int>();
            foreach (var key in keys)
            {
                if (KeyMapping.ContainsKey(key))
                {
                    result.Add(KeyMapping[key]);
                }
            }

            return result.ToArray();
        }        

        /// <summary>
        /// Walks the voice tokens under the machine speech registry key and stops at the first
        /// whose LangDisplayName is in InstalledTtsNames.
        /// </summary>
        public bool IsTextToSpeechInstalled()
        {           
            using (var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Speech\\Voices\\Tokens"))
            {
                // A missing Tokens key means no voices are registered, so the method falls through
                // to false.
                if (key != null)
                {
                    //Parse the Token list traversing the Sub-keys                   
                    foreach (var sSubKeyName in key.GetSubKeyNames())
                    {
                        using (var SubKey = key.OpenSubKey(sSubKeyName))
                        {
                            // Subkeys that cannot be opened, and tokens without a non-empty string
                            // LangDisplayName, are skipped.
                            if (SubKey != null)
                            {
                                var keyValue = SubKey.GetValue($"LangDisplayName") as string;
                                if (!string.IsNullOrEmpty(keyValue))
                                {
                                    if (InstalledTtsNames.Contains(keyValue))
                                        return true;
                                   
                                }
                            }
                        }
                    }
                }
               
            } 
            return false;
        }

        /// <summary>
        /// Checks the names in list order and returns on the first one with at least one live
        /// process.
        /// </summary>
        public bool IsTextToSpeechRunning()
        {
            foreach (var name in LikelyTtsProcessNames)
            {
                if (Process.GetProcessesByName(name).Any())
                    return true;
            }
            return false;
        }
        
        #endregion
    }
}
