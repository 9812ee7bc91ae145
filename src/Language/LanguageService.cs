using System;
using System.Collections.Generic;
using System.IO;

namespace PELDEBEX.Client.Language
{
    /// <summary>Raised before the client switches to the language of languageCode.</summary>
    public delegate void LanguageChangingHandler(object sender, string languageCode);

    /// <summary>
    /// The client's texts in the current language. The texts of each language ship with the
    /// library as a resource, Texts.{code}.txt, one "key=text" line each.
    /// </summary>
    public static class LanguageService
    {
        private static readonly object Lock = new object();
        private static readonly Dictionary<string, Dictionary<string, string>> Texts =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private static string _currentLanguageCode = "en";

        public static event LanguageChangingHandler LanguageChanging;

        /// <summary>The current language; setting it raises LanguageChanging.</summary>
        public static string CurrentLanguageCode
        {
            get => _currentLanguageCode;
            set
            {
                _currentLanguageCode = value;
                LanguageChanging?.Invoke(null, value);
            }
        }

        /// <summary>The current language's text for key, or key itself where there is none.</summary>
        public static string GetString(string key)
        {
            return GetStringDefault(key, key);
        }

        /// <summary>The current language's text for key, or defaultValue where there is none.</summary>
        public static string GetStringDefault(string key, string defaultValue)
        {
            return key != null && GetTexts(_currentLanguageCode).TryGetValue(key, out var text) ? text : defaultValue;
        }

        private static Dictionary<string, string> GetTexts(string languageCode)
        {
            lock (Lock)
            {
                if (Texts.TryGetValue(languageCode, out var texts))
                {
                    return texts;
                }

                texts = new Dictionary<string, string>(StringComparer.Ordinal);
                using (var stream = typeof(LanguageService).Assembly.GetManifestResourceStream(
                    $"PELDEBEX.Client.Language.Texts.{languageCode}.txt"))
                {
                    if (stream != null)
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                var at = line.IndexOf('=');
                                if (at > 0)
                                {
                                    texts[line.Substring(0, at)] = line.Substring(at + 1);
                                }
                            }
                        }
                    }
                }

                Texts[languageCode] = texts;
                return texts;
            }
        }
    }
}
