using System;
using System.IO;

using Microsoft.Win32;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// The Depot object is a configuration management component for managing file storage locations,
    /// backup paths, and WebDAV settings in the PELDEBEX Prism client application. The Depot class implements
    /// the singleton pattern to ensure there's only one instance throughout the application lifetime.
    /// 
    /// Key responsibilities:
    /// Windows Registry Management: Configures the Places Bar of the file dialogs to show custom folder locations
    /// Backup Location Tracking: Maintains and updates backup folder locations in the Windows registry
    /// Storage Configuration: Manages local and remote storage paths for the application's file depot
    /// WebDAV Integration: Stores WebDAV server configuration for remote file access
    /// Authentication: Stores credentials for WebDAV access
    /// </summary>
    public class Depot : IClientConfig
    {
        //engineering defined multi storages
        public static string[] AvailableDrives;
        /// <summary>
        /// Static and shared by every instance; setPlacebar reads this and MyRemoteDepot, so they
        /// must be assigned before it runs.
        /// </summary>
        public static string MyLocalDepot;
        public static string MyRemoteDepot;

        /// <summary>
        /// Remote storage credentials held in memory only; LoadConfig and SaveConfig do nothing, so
        /// they never persist.
        /// </summary>
        public string Password;
        public string UserName;
        public string WebDavUri;

        private static readonly object _lockHelper = new object();

        private static Depot depotInstance = null;

        private Depot()
        {
            this.Password = "";
            this.UserName = "";
            this.WebDavUri = "";
        }

        /// <summary>
        /// The lock makes concurrent first calls create a single instance; every later call returns
        /// that same object.
        /// </summary>
        public static Depot InstanceOf()
        {
            lock (_lockHelper)
            {
                if (depotInstance == null)
                {
                    depotInstance = new Depot();
                }
                return depotInstance;
            }
        }

        public void LoadConfig()
        {
        }

        public void SaveConfig()
        {
        }

        /// <summary>
        /// Update depot entries in places bar
        /// Location information (including available drive and my documents) is store in user registry
        /// It is a fixed list under key
        /// HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Policies\comdlg32
        /// </summary>
        public void setPlacebar()
        {
            /////////////////////////////////////////////////////////////////////////////
            //// Update place list drive locations
            /////////////////////////////////////////////////////////////////////////////

            string placesBarPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\comdlg32";
            // CreateSubKey opens the key, or creates it if absent, so the first run on a fresh
            // profile still succeeds.
            RegistryKey placesBarKey = Registry.CurrentUser.CreateSubKey(placesBarPath);

            if (Directory.Exists(Depot.MyLocalDepot))
            {
                placesBarKey.SetValue("Place0", Depot.MyLocalDepot);
            }
            else
            {
                // When the local folder is missing, Place0 holds a number instead of a path, so
                // the slot is never left empty or stale.
                placesBarKey.SetValue("Place0", 8);
            }
            placesBarKey.SetValue("PlaceX0", 0);
            placesBarKey.SetValue("Place1", 5);
            placesBarKey.SetValue("PlaceX1", 17);
            // The remote entry is the UserData subfolder, not the depot root; with MyRemoteDepot
            // null this checks the relative path "\UserData".
            if (Directory.Exists(Depot.MyRemoteDepot + @"\UserData"))
            {
                placesBarKey.SetValue("Place2", Depot.MyRemoteDepot + @"\UserData");
            }
            else
            {
                placesBarKey.SetValue("Place2", 18);
            }

            int ipb = 0;
            // A zero result means the CLSID lookup found nothing; the method then stops after the
            // comdlg32 values, leaving the Explorer entries untouched.
            int itemvalue = this.GetPlacebarItemNr();

            if (itemvalue == 0)
            {
                return;
            }


            //  update backup location

            string placeName = string.Format("Place-{0}", itemvalue);
            string placesBarItemPath;

            /////////////////////////////////////////////////////////////////////////////
            //// replace that item

            if (Directory.Exists(Depot.MyLocalDepot))
            {
                // The local entry lives at PlacesBar\Place-N, where N comes from the CLSID default
                // value, e.g. Place-3.
                placesBarItemPath = string.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar\\{0}", placeName);
                placesBarKey = Registry.CurrentUser.CreateSubKey(placesBarItemPath);

                //remove existing backup settings
                if (placesBarKey.GetValue("ComDlg32BackupLocation") != null)
                {
                    // The old backup value is removed before Path is written, so the stored path
                    // is the only location left on the entry.
                    placesBarKey.DeleteValue("ComDlg32BackupLocation");
                }

                placesBarKey.SetValue("Path", "");
                placesBarKey.SetValue("Path", Depot.MyLocalDepot);
                placesBarKey.SetValue("BackupHidden", 0);
                placesBarKey.SetValue("BackupNonFileSystem", 0);

                // ipb becomes 1 only when the local entry was written, so the remote entry uses
                // suffix _1 after a local entry and _0 otherwise.
                ipb++;
                placesBarItemPath = string.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar\\{0}", placeName);
                placesBarKey = Registry.CurrentUser.CreateSubKey(placesBarItemPath);
                // The key path is the same as the one just written; only Hide=0 is added to the
                // visible local entry.
                placesBarKey.SetValue("Hide", 0);
            }
            else
            {
                placesBarItemPath = string.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar\\{0}", placeName);
                placesBarKey = Registry.CurrentUser.CreateSubKey(placesBarItemPath);
                placesBarKey.SetValue("Hide", 1);
            }

            if (Directory.Exists(Depot.MyRemoteDepot + @"\UserData"))
            {
                // The remote path goes to a suffixed subkey such as Place-3_1, so it never
                // overwrites the local entry's Path.
                placesBarItemPath = string.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar\\{0}_{1}", placeName, ipb);
                placesBarKey = Registry.CurrentUser.CreateSubKey(placesBarItemPath);
                placesBarKey.SetValue("Path", "");

                //remove existing backup settings
                if (placesBarKey.GetValue("ComDlg32BackupLocation") != null)
                {
                    placesBarKey.DeleteValue("ComDlg32BackupLocation");
                }

                placesBarKey.SetValue("Path", MyRemoteDepot + @"\UserData");
                placesBarKey.SetValue("BackupHidden", 0);
                placesBarKey.SetValue("BackupNonFileSystem", 0);

                // A found remote folder also shows the unsuffixed Place-N key; a missing one hides
                // only its own suffixed entry below, never the local one.
                placesBarItemPath = string.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar\\{0}", placeName);
                placesBarKey = Registry.CurrentUser.CreateSubKey(placesBarItemPath);
                placesBarKey.SetValue("Hide", 0);
            }
            else
            {
                placesBarItemPath = string.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\PlacesBar\\{0}_{1}", placeName, ipb);
                placesBarKey = Registry.CurrentUser.CreateSubKey(placesBarItemPath);
                placesBarKey.SetValue("Hide", 1);
            }
        }

        /// <summary>
        /// Reads the default value of a fixed CLSID and returns the integer after its last hyphen,
        /// e.g. "x-y-7" gives 7.
        /// </summary>
        private int GetPlacebarItemNr()
        {
            RegistryKey hklm = Registry.ClassesRoot.OpenSubKey("CLSID");
            if (hklm != null)
            {
                object clsid = hklm.OpenSubKey("{DF970FBD-B665-4768-ADC6-D57C0F218371}");
                if (clsid != null)
                {
                    // A missing default value makes ToString throw, and a non-numeric suffix makes
                    // Convert.ToInt32 throw; neither is caught here.
                    string itemString = ((RegistryKey)clsid).GetValue(string.Empty).ToString();
                    return Convert.ToInt32(itemString.Substring(itemString.LastIndexOf("-") + 1));
                }
            }
            return 0;
        }
    }
}
