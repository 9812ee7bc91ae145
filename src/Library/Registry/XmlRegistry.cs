/*
 * Holds the registry as a case-insensitive map from section path to a case-insensitive map of
 * value names to text; it reads the XML file once in the constructor and rewrites the whole file
 * after every change. The typed loads and stores all go through LoadKey and StoreKey. Numbers are
 * written in the invariant culture, and absent or unparsable text gives a default or null. One
 * lock guards reads and writes, and section paths are compared with trailing backslashes removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PELDEBEX.Library.Registry
{
    /// <summary>
    /// The user's registry: sections (paths such as "Software\Vendor\Key") hold named values, kept
    /// in an XML file that is written on every change. Section and value names ignore case, as the
    /// Windows registry does.
    /// </summary>
    public class XmlRegistry
    {
        /// <summary>
        /// Trailing separators are trimmed, so "A\B\" and "A\B" name one section.
        /// </summary>
        private const char Separator = '\\';

        private readonly string _fileName;
        private readonly object _lock = new object();
        /// <summary>
        /// Sections emptied by removals stay here; Save and IfKeyExists skip the empty ones.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Opens the registry kept in fileName; a missing file is an empty registry.
        /// </summary>
        public XmlRegistry(string fileName)
        {
            _fileName = fileName;
            if (!File.Exists(fileName))
            {
                return;
            }

            // A malformed file makes XDocument.Load throw here, so the registry is never built.
            foreach (var section in XDocument.Load(fileName).Root.Elements("section"))
            {
                var values = GetSection((string)section.Attribute("name"), true);
                foreach (var value in section.Elements("value"))
                {
                    // A repeated value name in one section keeps the last one read.
                    values[(string)value.Attribute("name")] = value.Value;
                }
            }
        }

        public string LoadKey(string section, string name)
        {
            lock (_lock)
            {
                var values = GetSection(section, false);
                // A missing section or value gives null, which each typed load turns into its
                // default.
                return values != null && values.TryGetValue(name, out var value) ? value : null;
            }
        }

        /// <summary>Stores a text value; null removes the value.</summary>
        public void StoreKey(string section, string name, string value)
        {
            lock (_lock)
            {
                var values = GetSection(section, true);
                if (value == null)
                {
                    // The emptied section stays in memory, but Save writes no element for it.
                    values.Remove(name);
                }
                else
                {
                    values[name] = value;
                }

                // Each store rewrites the whole file under the lock; if the write throws, the
                // in-memory change has already been made.
                Save();
            }
        }

        public void StoreString(string section, string name, string value)
        {
            StoreKey(section, name, value);
        }

        /// <summary>An absent or unreadable value gives false.</summary>
        public bool LoadBool(string section, string name)
        {
            return LoadBool(section, name, false);
        }

        public bool LoadBool(string section, string name, bool defaultValue)
        {
            return LoadNullableBool(section, name) ?? defaultValue;
        }

        public bool? LoadNullableBool(string section, string name)
        {
            var text = LoadKey(section, name);
            // bool.TryParse ignores case, so it reads the "True" and "False" that StoreBool
            // writes.
            if (bool.TryParse(text, out var value))
            {
                return value;
            }

            // Other text is read as an integer: "1" or "-5" give true, "0" gives false, and
            // anything else gives null.
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number != 0 : (bool?)null;
        }

        public void StoreBool(string section, string name, bool value)
        {
            StoreKey(section, name, value.ToString());
        }

        /// <summary>An absent or unreadable value gives -1.</summary>
        public int LoadInt(string section, string name)
        {
            // A stored -1 reads the same as an absent value.
            return int.TryParse(LoadKey(section, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : -1;
        }

        public void StoreInt(string section, string name, int value)
        {
            StoreKey(section, name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>An absent or unreadable value gives -1.</summary>
        public long LoadLong(string section, string name)
        {
            return long.TryParse(LoadKey(section, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : -1;
        }

        public void StoreLong(string section, string name, long value)
        {
            StoreKey(section, name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>An absent or unreadable value gives double.MinValue.</summary>
        public double LoadDouble(string section, string name)
        {
            return LoadNullableDouble(section, name) ?? double.MinValue;
        }

        public double? LoadNullableDouble(string section, string name)
        {
            return double.TryParse(LoadKey(section, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }

        public void StoreDouble(string section, string name, double value)
        {
            // The "R" format writes text that parses back to the same double.
            StoreKey(section, name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A boxed value of enumType, or null when the value is absent or names no member.
        /// </summary>
        public object LoadEnum(string section, string name, Type enumType)
        {
            var text = LoadKey(section, name);
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            try
            {
                // Enum.Parse is case-sensitive and also accepts numeric text and comma-separated
                // names; an unmatched name throws ArgumentException and an out-of-range number
                // throws OverflowException, and both give null.
                return Enum.Parse(enumType, text);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        public void StoreEnum(string section, string name, Enum value)
        {
            // ToString writes the member name, or a number for a value that has no member, and
            // LoadEnum parses either back.
            StoreKey(section, name, value.ToString());
        }

        /// <summary>Deletes the section and every section below it.</summary>
        public void DeleteKey(string section)
        {
            lock (_lock)
            {
                // The keys are copied with ToList before removing, since a dictionary cannot
                // change while it is enumerated; deleting "A" removes "A" and "A\B" but not "AB".
                foreach (var key in _sections.Keys.Where(key => IsAtOrBelow(key, section)).ToList())
                {
                    _sections.Remove(key);
                }

                Save();
            }
        }

        /// <summary>Whether the section, or a section below it, holds anything.</summary>
        public bool IfKeyExists(string path)
        {
            lock (_lock)
            {
                // Sections left empty by removed values do not count.
                return _sections.Any(section => section.Value.Count > 0 && IsAtOrBelow(section.Key, path));
            }
        }

        /// <summary>Empties the registry.</summary>
        public void Reset()
        {
            lock (_lock)
            {
                _sections.Clear();
                Save();
            }
        }

        private static bool IsAtOrBelow(string key, string path)
        {
            var trimmed = path.TrimEnd(Separator);
            // Requiring the separator after the prefix keeps "Soft" from matching "Software".
            return key.Equals(trimmed, StringComparison.OrdinalIgnoreCase)
                || key.StartsWith(trimmed + Separator, StringComparison.OrdinalIgnoreCase);
        }

        private Dictionary<string, string> GetSection(string section, bool create)
        {
            // LoadKey passes create as false, so a read never adds a section.
            var key = section.TrimEnd(Separator);
            if (!_sections.TryGetValue(key, out var values) && create)
            {
                values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                _sections[key] = values;
            }

            return values;
        }

        private void Save()
        {
            // Empty sections are left out of the file, so they do not come back on the next load.
            var root = new XElement("registry",
                _sections.Where(section => section.Value.Count > 0).Select(section => new XElement("section",
                    new XAttribute("name", section.Key),
                    section.Value.Select(value => new XElement("value", new XAttribute("name", value.Key), value.Value)))));
            var folder = Path.GetDirectoryName(Path.GetFullPath(_fileName));
            // Creating the folder first lets the first save succeed in a folder that does not
            // exist yet.
            Directory.CreateDirectory(folder);
            new XDocument(root).Save(_fileName);
        }
    }
}
