/*
 * Supplies a lock-guarded singleton that meets IClientConfig with empty LoadConfig and SaveConfig,
 * along with static font style and colour values.
 */
using System.Drawing;

namespace PELDEBEX.Client.Config
{
    public class SystemEntity : IClientConfig
    {
        public static readonly FontStyle SystemEntityFontStyle = FontStyle.Regular;
        public static readonly Color SystemEntityForeColor = Color.Black;
        public static readonly Color SystemEntityBackColor = Color.FromKnownColor(KnownColor.Window);

        #region 单键

        private static SystemEntity instance;

        private static object padlock = new object();

        /// <summary>
        /// Creates the single instance on the first call under padlock; every later call returns
        /// that same object.
        /// </summary>
        public static SystemEntity InstanceOf()
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new SystemEntity();
                }

                return instance;
            }
        }

        private SystemEntity()
        {
        }

        #endregion
        /// <summary>
        /// Nothing is loaded or saved; the static values need no storage.
        /// </summary>
        public void LoadConfig()
        {
        }

        public void SaveConfig()
        {
        }
    }
}
