/*
 * Holds the client's visual settings in static fields and applies them to DevExpress forms. The
 * settings are a main style, a skin picked from a fixed list, and a colour for shared entities.
 * LoadConfig reads the style and skin from the per-user registry and the colour from the server's
 * per-user settings, then copies the skin's description into the client registry if it differs.
 * SaveConfig writes all three back to the same stores. SetLookAndFeel reads only the static
 * fields, so it applies whatever LoadConfig last loaded or a caller last assigned.
 */
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using System.Drawing;
using System.ComponentModel;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public class LookAndFeel : IClientConfig
    {
        /// <summary>
        /// Held as an ARGB int. LoadConfig writes the deserialized int straight into this field,
        /// and the property converts on every access; the default is opaque black.
        /// </summary>
        private static int sharedEntityColor = Color.Black.ToArgb();

        /// <summary>
        /// Round-tripping through ToArgb loses the colour's name. For example, assigning Color.Red
        /// stores -65536 (0xFFFF0000), and reading it back gives an unnamed Color that has the same
        /// ARGB value but does not compare equal to Color.Red with ==.
        /// </summary>
        public static Color SharedEntityColor
        {
            get { return Color.FromArgb(sharedEntityColor); }
            set { sharedEntityColor = value.ToArgb(); }
        }
        /// <summary>
        /// These defaults (Skin style, WXI Compact skin) stay in effect until LoadConfig finds
        /// stored values. The fields are public and static, so SaveConfig and SetLookAndFeel use
        /// whatever value they hold at call time.
        /// </summary>
        public static MainStyles MainStyle = MainStyles.Skin;
        public static SkinNames SkinName = SkinNames.WXICompact;

        // Singleton
        private static LookAndFeel instance;
        private static readonly object semaphore = new object();
        /// <summary>
        /// Set once from ServerProvider.Server in the constructor and used by LoadConfig.
        /// SaveConfig instead reads ServerProvider.Server at the moment it runs.
        /// </summary>
        readonly PELDEBEX.Client.Access.Proxy.IClientImpl _proxy = null; 
        /// <summary>
        /// Inits the instance;
        /// </summary>
        /// <returns></returns>
        public static LookAndFeel InstanceOf()
        {
            // only one process, even in multithreads
            lock (semaphore)
            {
                // The first call runs the constructor, which reads ServerProvider.Server, so the
                // server provider must be set up before this singleton is first requested.
                if (instance == null)
                    instance = new LookAndFeel();

                return instance;
            }
        }

        private LookAndFeel()
        {
            _proxy = ServerProvider.Server;
        }

        /// <summary>
        /// Load config
        /// </summary>
        public void LoadConfig()
        {
            // A null result keeps the current value, either the default or an earlier load. Only a
            // non-null result is cast and assigned.
            object result = Global.Global.UserRegistry.LoadEnum(AppRegKeys.Colors, AppRegKeys.LookAndFeel, typeof(MainStyles));
            if (result != null)
                MainStyle = (MainStyles)result;

            result = Global.Global.UserRegistry.LoadEnum(AppRegKeys.Colors, AppRegKeys.SkinName, typeof(SkinNames));
            if (result != null)
                SkinName = (SkinNames)result;

            // The value is the XML form of an ARGB int, the same form SaveConfig writes under
            // ColorName.SharedEntity. A missing setting or an empty value leaves the colour
            // unchanged.
            PELDEBEX.ServerCluster.Server.UserSetting _sharedEntityColor = _proxy.UserSettingDB.Get(ColorName.SharedEntity);
            if (_sharedEntityColor != null && !string.IsNullOrEmpty(_sharedEntityColor.Value))
                sharedEntityColor = XmlDataClass.FromXml<int>(_sharedEntityColor.Value);

            // Ensure the SkinName in the client registry matches
            string localSkinName = Format.GetDescription(SkinName);
            // Compares description text, not enum values. For example, WXICompact gives "WXI
            // Compact". The globalization settings are rewritten only when that text differs from
            // what the client registry already holds.
            if (!StringUtils.EqualsInvariant(localSkinName, ClientRegistry.SkinName))
            {
                ClientRegistry.SkinName = localSkinName;
                ClientRegistry.SaveGlobalization();
            }
        }

        /// <summary>
        /// Save config
        /// </summary>
        public void SaveConfig()
        {
            // Writes to three stores in sequence: user registry, server, then client registry. If
            // the server call throws, the registry values are already stored and the client
            // registry is not updated.
            Global.Global.UserRegistry.StoreEnum(AppRegKeys.Colors, AppRegKeys.LookAndFeel, MainStyle);
            Global.Global.UserRegistry.StoreEnum(AppRegKeys.Colors, AppRegKeys.SkinName, SkinName);

            // Builds a fresh setting keyed by the logged-in user and ColorName.SharedEntity, the
            // same key LoadConfig reads. The colour is stored as the XML of its ARGB int.
            PELDEBEX.ServerCluster.Server.UserSetting _sharedEntityColor = new PELDEBEX.ServerCluster.Server.UserSetting();  
            _sharedEntityColor.UserId = Global.Global.LoginUserId;  
            _sharedEntityColor.Key = ColorName.SharedEntity;
            _sharedEntityColor.Value = XmlDataClass.ToXml(LookAndFeel.SharedEntityColor.ToArgb());
            ServerProvider.Server.UserSettingDB.SaveOrUpdate(_sharedEntityColor); 
            // Unlike LoadConfig, this writes and saves the skin description every time, even when
            // it is unchanged.
            ClientRegistry.SkinName = Format.GetDescription(SkinName); 
            ClientRegistry.SaveGlobalization();
        }

        /// <summary>
        /// Sets the look and feel.
        /// </summary>
        /// <param name="form">The form.</param>
        public void SetLookAndFeel(XtraForm form)
        {
            // Runs before SetSkinStyle so that skins registered by BonusSkins can be found by
            // their description text.
            BonusSkins.Register();

            // Skin mode changes the application-wide default, and the form is not touched. The
            // other modes reset that default and then style only this form's own LookAndFeel, so
            // form must be non-null only on that path.
            if (MainStyle == MainStyles.Skin)
            {
                UserLookAndFeel.Default.SetSkinStyle(Format.GetDescription(SkinName));
            }
            else
            {
                // Clears any skin set by an earlier call so it does not remain on the
                // application-wide default.
                UserLookAndFeel.Default.SetDefaultStyle();

                switch (MainStyle)
                {
                    case MainStyles.Flat:
                        form.LookAndFeel.ActiveLookAndFeel.SetFlatStyle();
                        break;
                    case MainStyles.UltraFlat:
                        form.LookAndFeel.ActiveLookAndFeel.SetUltraFlatStyle();
                        break;
                    case MainStyles.Style3D:
                        form.LookAndFeel.ActiveLookAndFeel.SetStyle3D();
                        break;
                    case MainStyles.WindowsXP:
                        form.LookAndFeel.ActiveLookAndFeel.SetWindowsXPStyle();
                        break;
                    // Reached by Office2003 and by any value not listed above. Skin never arrives
                    // here because the outer if handles it.
                    default:
                        form.LookAndFeel.ActiveLookAndFeel.SetOffice2003Style();
                        break;
                }
            }
        }

        /// <summary>
        /// The main style of the program. This can be Skin or one of 
        /// the pre-defined style (Flat, Style3D, Ultra Flat, etc.)
        /// </summary>
        public enum MainStyles
        {
            /// <summary>
            /// LoadEnum and StoreEnum persist these members under AppRegKeys.LookAndFeel. The
            /// Description text is for display; only SkinNames descriptions are passed to
            /// DevExpress in this class.
            /// </summary>
            [Description("Flat")]Flat = 0,
            [Description("Ultra Flat")]UltraFlat = 1,
            [Description("Style 3D")]Style3D = 2,
            [Description("Office 2003")]Office2003 = 3,
            [Description("Windows XP")]WindowsXP = 4,
            [Description("Skin")]Skin = 5
        }

        // Used in the Appearance reports; be careful when changing existing names.
        public enum SkinNames
        {
            /// <summary>
            /// Each description is passed as-is to SetSkinStyle and stored in
            /// ClientRegistry.SkinName, so it must match a DevExpress skin name exactly. For
            /// example, Office2019DarkGray becomes "Office 2019 Dark Gray".
            /// </summary>
            [Description("WXI")]WXI = 0,
            [Description("WXI Compact")]WXICompact = 1,
            [Description("Office 2019 Colorful")]Office2019Colorful = 2,
            [Description("Office 2019 Black")]Office2019Black = 3,
            [Description("Office 2019 White")]Office2019White = 4,
            [Description("Office 2019 Dark Gray")]Office2019DarkGray = 5,
            [Description("Office 2016 Colorful")]Office2016Colorful = 6,
            [Description("Office 2016 Dark")]Office2016Dark = 7,
            [Description("Office 2016 Black")]Office2016Black = 8,
            [Description("Office 2013")]Office2013 = 9,
            [Description("Office 2013 Dark Gray")]Office2013DarkGray = 10,
            [Description("Office 2013 Light Gray")]Office2013LightGray = 11,
            [Description("Visual Studio 2013 Blue")]VisualStudio2013Blue = 12,
            [Description("Visual Studio 2013 Light")]VisualStudio2013Light = 13,
            [Description("Visual Studio 2013 Dark")]VisualStudio2013Dark = 14,
            [Description("Office 2010 Blue")]Office2010Blue = 15,
            [Description("Office 2010 Black")]Office2010Black = 16,
            [Description("Office 2010 Silver")]Office2010Silver = 17,
            [Description("Office 2007 Blue")]Office2007Blue = 18,
            [Description("Office 2007 Black")]Office2007Black = 19,
            [Description("Office 2007 Silver")]Office2007Silver = 20,
            [Description("Office 2007 Green")]Office2007Green = 21,
            [Description("Office 2007 Pink")]Office2007Pink = 22,
            [Description("VS2010")]VS2010 = 23,
            [Description("DevExpress Style")]DevExpressStyle = 24,
            [Description("DevExpress Dark Style")]DevExpressDarkStyle = 25,
            [Description("Basic")]Basic = 26,
            [Description("Black")]Black = 27,
            [Description("Blue")]Blue = 28,
            [Description("Blueprint")]Blueprint = 29,
            [Description("Caramel")]Caramel = 30,
            [Description("Coffee")]Coffee = 31,
            [Description("Dark Side")]DarkSide = 32,
            [Description("Darkroom")]Darkroom = 33,
            [Description("Foggy")]Foggy = 34,
            [Description("Glass Oceans")]GlassOceans = 35,
            [Description("High Contrast Classic")]HighContrastClassic = 36,
            [Description("High Contrast")]HighContrast = 37,
            [Description("iMaginary")]iMaginary = 38,
            [Description("Lilian")]Lilian = 39,
            [Description("Liquid Sky")]LiquidSky = 40,
            [Description("London Liquid Sky")]LondonLiquidSky = 41,
            [Description("Metropolis")]Metropolis = 42,
            [Description("McSkin")]McSkin = 43,
            [Description("Metropolis Dark")]MetropolisDark = 44,
            [Description("Money Twins")]MoneyTwins = 45,
            [Description("Pumpkin")]Pumpkin = 46,
            [Description("Seven")]Seven = 47,
            [Description("Seven Classic")]SevenClassic = 48,
            [Description("Sharp")]Sharp = 49,
            [Description("Sharp Plus")]SharpPlus = 50,
            [Description("Springtime")]Springtime = 51,
            [Description("Stardust")]Stardust = 52,
            [Description("Summer 2008")]Summer2008 = 53,
            [Description("The Asphalt World")]TheAsphaltWorld = 54,
            [Description("The Bezier")]TheBezier = 55,
            [Description("Valentine")]Valentine = 56,
            [Description("Whiteprint")]Whiteprint = 57,
            [Description("Xmas 2008 Blue")]Xmas2008Blue = 58,
        }
    }
}
