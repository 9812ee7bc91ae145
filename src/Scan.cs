/*
 * Holds scanning and JPEG output settings in static fields, so every part of the process reads the
 * same values without needing the instance. The singleton instance exists so these values can be
 * handled through the IClientConfig LoadConfig and SaveConfig pair. The settings live in the user
 * registry under the "Scan" and "JPEG" sections. Defaults come from the field initializers: JPG
 * output, quality 75 and progressive on.
 */
using System.ComponentModel;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    /// 
    /// Scan configuration
    /// 
    public class Scan : IClientConfig
    {
        /// <summary>
        /// The Description attributes hold display text for each format. The value itself is saved
        /// and loaded with StoreEnum and LoadEnum.
        /// </summary>
        public enum FileType
        {
            [Description("BMP/RLE/UPI (Windows Bitmap)")]
            BMP,

            [Description("GIF (Graphics Interchange Format)")]
            GIF,

            [Description("JPG/JPEG (JPEG File Interchange Format)")]
            JPG,

            [Description("PDF (Portable Document Format)")]
            PDF,

            [Description("PNG (Portable Network Graphics)")]
            PNG,

            [Description("TIF/TIFF (Tagged Image File Format)")]
            TIF
        }

        /// 
        /// Specifies the format of the resulting image file.
        /// 
        public static FileType OutputFormat = FileType.JPG;

        /// 
        /// Specifies which TWAIN driver will be used for scanning.
        /// 
        public static string Scanner = "";

        /// 
        /// Specifies the prefix of the resulting image file.
        /// 
        public static string FileNamePrefix = "";

        /// 
        /// Specifies the JPEG quality
        /// 
        public static int JPEGQuality = 75;

        /// 
        /// Specifies whether the resulting image will be compressed as a
        /// progressive JPEG.
        /// 
        public static bool JPEGProgressive = true;

        /// <summary>
        /// The instance exists only to carry the load and save methods, because all setting values
        /// are static.
        /// </summary>
        private static Scan scan;

        private static readonly object SyncObject = new object();


        #region Singleton

        public static Scan InstanceOf()
        {
            lock (SyncObject)
            {
                if (scan == null)
                {
                    scan = new Scan();
                }
                return scan;
            }
        }

        #endregion

        /// <summary>
        /// Empty because the defaults live in the static initializers; they are set once per
        /// process, so creating the instance does not reset them.
        /// </summary>
        private Scan()
        {
        }

        /// <summary>
        /// Each value is applied only when the registry yields something usable: a non-null enum, a
        /// non-null and non-empty string, or a quality other than -1. Because empty strings are
        /// ignored, loading cannot clear a Scanner or FileNamePrefix that is already set.
        /// </summary>
        public void LoadConfig()
        {
            object format = Global.Global.UserRegistry.LoadEnum("Scan", "OutputFormat", typeof(FileType));
            if (format != null)
            {
                OutputFormat = (FileType)format;
            }

            string newValue = Global.Global.UserRegistry.LoadKey("Scan", "Scanner");
            if (newValue != null && newValue.Length > 0)
            {
                Scanner = newValue;
            }

            newValue = Global.Global.UserRegistry.LoadKey("Scan", "FileNamePrefix");
            if (newValue != null && newValue.Length > 0)
            {
                FileNamePrefix = newValue;
            }

            int propertyValue = Global.Global.UserRegistry.LoadInt("JPEG", "Quality");
            if (propertyValue != -1)
            {
                JPEGQuality = propertyValue;
            }

            // Unlike the other settings, this is assigned whatever LoadBool returns, with no
            // fallback argument and no check. The default of true survives only if LoadBool
            // returns true.
            JPEGProgressive = Global.Global.UserRegistry.LoadBool("JPEG", "Progressive");
        }

        /// <summary>
        /// The two JPEG values go under the separate "JPEG" section, matching where LoadConfig
        /// reads them.
        /// </summary>
        public void SaveConfig()
        {
            Global.Global.UserRegistry.StoreEnum("Scan", "OutputFormat", OutputFormat);
            Global.Global.UserRegistry.StoreKey("Scan", "Scanner", Scanner);
            Global.Global.UserRegistry.StoreKey("Scan", "FileNamePrefix", FileNamePrefix);
            Global.Global.UserRegistry.StoreInt("JPEG", "Quality", JPEGQuality);
            Global.Global.UserRegistry.StoreBool("JPEG", "Progressive", JPEGProgressive);
        }
    }
}
