/*
 * Holds the settings for a posture document: clinic name, address, phone number, footer, logo,
 * measurement type and two display flags. Each is kept in the per-user registry under the
 * "postureDoc" section. The constructor sets sample values, LoadConfig reads every key back, and
 * SaveConfig writes them all with the same section and key names.
 */
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    public class PostureDocConfig : IClientConfig
    {
        private static PostureDocConfig _instance = null;
        private static object LockObject = new object();

        private MeasurementType measurements;
        private bool showDoctorsNotes;
        private string clinicName;
        private string address;
        private string phoneNumber;
        private string footer;
        private string logo;
        private bool showAnalysisHelp;

        public MeasurementType Measurements
        {
            get => measurements;
            set => measurements = value;
        }

        public bool ShowDoctorsNotes
        {
            get => showDoctorsNotes;
            set => showDoctorsNotes = value;
        }

        public string ClinicName
        {
            get => clinicName;
            set => clinicName = value;
        }

        public string Address
        {
            get => address;
            set => address = value;
        }

        public string PhoneNumber
        {
            get => phoneNumber;
            set => phoneNumber = value;
        }

        public string Footer
        {
            get => footer;
            set => footer = value;
        }

        public string Logo
        {
            get => logo;
            set => logo = value;
        }

        public bool ShowAnalysisHelp
        {
            get => showAnalysisHelp;
            set => showAnalysisHelp = value;
        }

        /// <summary>
        /// Sample values apply until LoadConfig runs; Logo is left null.
        /// </summary>
        public PostureDocConfig()
        {
            Measurements = MeasurementType.Green;
            ShowDoctorsNotes = false;
            ClinicName = "Sample Clinic";
            Address = "100 Example Street, Suite 1, Sampletown";
            PhoneNumber = "555.010.0100";
            Footer = "";
            ShowAnalysisHelp = true;
        }

        /// <summary>
        /// Returns one shared lazily created instance, though the public constructor still allows
        /// others.
        /// </summary>
        public static PostureDocConfig InstanceOf()
        {
            lock (LockObject)//為了Thread-Safe，避免快顯兩次
            {
                if (_instance == null) { _instance = new PostureDocConfig(); }//類別第一次被new的時候必須要是ThreadSafe
            }
            return _instance;
        }

        public void LoadConfig()
        {
            // The flags get explicit fallbacks, false and true, matching the constructor defaults.
            // The string keys below are assigned whatever LoadKey returns, so they replace the
            // sample values even when no entry was stored.
            ShowDoctorsNotes = Global.Global.UserRegistry.LoadBool("postureDoc", "showDoctorsNotes", false);
            ClinicName = Global.Global.UserRegistry.LoadKey("postureDoc", "clinicName");
            Address = Global.Global.UserRegistry.LoadKey("postureDoc", "address");
            PhoneNumber = Global.Global.UserRegistry.LoadKey("postureDoc", "phoneNumber");
            Footer = Global.Global.UserRegistry.LoadKey("postureDoc", "footer");
            Logo = Global.Global.UserRegistry.LoadKey("postureDoc", "logo");
            var value = Global.Global.UserRegistry.LoadEnum("postureDoc", "measurements", typeof(MeasurementType));
            // Applied only when LoadEnum returns a value, so the Green default survives a missing
            // entry.
            if (value != null)
                Measurements = (MeasurementType)value;
            ShowAnalysisHelp = Global.Global.UserRegistry.LoadBool("postureDoc", "showAnalysisHelp", true);
        }

        public void SaveConfig()
        {
            // Section and key names must match LoadConfig for values to round-trip.
            Global.Global.UserRegistry.StoreBool("postureDoc", "showDoctorsNotes", ShowDoctorsNotes);
            Global.Global.UserRegistry.StoreKey("postureDoc", "clinicName", ClinicName);
            Global.Global.UserRegistry.StoreKey("postureDoc", "address", Address);
            Global.Global.UserRegistry.StoreKey("postureDoc", "phoneNumber", PhoneNumber);
            Global.Global.UserRegistry.StoreKey("postureDoc", "footer", Footer);
            Global.Global.UserRegistry.StoreKey("postureDoc", "logo", Logo);
            Global.Global.UserRegistry.StoreEnum("postureDoc", "measurements", Measurements);
            Global.Global.UserRegistry.StoreBool("postureDoc", "showAnalysisHelp", ShowAnalysisHelp);
        }
    }
}
