using System;
using System.IO;

using PELDEBEX.Library.Registry;

namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The client's process-wide state: its data folder, the user's registries and the logged-in
    /// user.
    /// </summary>
    public static class Global
    {
        private static readonly object Lock = new object();
        private static string _dataPath;
        private static XmlRegistry _userRegistry;
        private static XmlRegistry _layoutRegistry;

        /// <summary>
        /// The client's data folder; the registries are kept in it. Setting it opens the
        /// registries of the new folder.
        /// </summary>
        public static string DataPath
        {
            get
            {
                lock (Lock)
                {
                    return _dataPath ?? (_dataPath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PELDEBEX", "Client"));
                }
            }
            set
            {
                lock (Lock)
                {
                    _dataPath = value;
                    _userRegistry = null;
                    _layoutRegistry = null;
                }
            }
        }

        /// <summary>The logged-in user, set by the caller at login.</summary>
        public static Guid LoginUserId { get; set; }

        /// <summary>The user registry section of the item lists' settings.</summary>
        public const string SubKey = "Software\\Welvifen Vision\\InfoFlo\\ItemList";

        /// <summary>Whether contact names show first name first.</summary>
        public static bool ContactDisplayFirstLast { get; set; } = true;

        /// <summary>The project's bulk e-mail address, as the server gives it.</summary>
        public static string BulkEmailAddress { get; set; }

        /// <summary>The current connection, set by the caller when it connects.</summary>
        public static ClientConnection CurrentConnection { get; set; } = new ClientConnection();

        /// <summary>The user's registry, UserRegistry.xml in DataPath.</summary>
        public static XmlRegistry UserRegistry
        {
            get
            {
                lock (Lock)
                {
                    return _userRegistry ?? (_userRegistry = new XmlRegistry(Path.Combine(DataPath, "UserRegistry.xml")));
                }
            }
        }

        /// <summary>The window layouts' registry, LayoutRegistry.xml in DataPath.</summary>
        public static XmlRegistry LayoutRegistry
        {
            get
            {
                lock (Lock)
                {
                    return _layoutRegistry ?? (_layoutRegistry = new XmlRegistry(Path.Combine(DataPath, "LayoutRegistry.xml")));
                }
            }
        }
    }
}
