namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Holds fixed mouse thresholds; there is nothing to load or save, but it still takes part in
    /// the Manager list.
    /// </summary>
    public class Mouse : IClientConfig
    {
        /// <summary>
        /// A press must last this long, 2000 ms or two seconds, before it counts as a copy.
        /// </summary>
        public const int MouseDownBeforeCopy = 2000;    // milliseconds
        public const int MouseMoveBeforeDrag = 25;      // pixels
        public const int AutoScrollRegion = 10;         // pixels

        // Singleton
        private static Mouse instance = null;
        private static object semaphore = new object();

        /// <summary>
        /// Inits the instance;
        /// </summary>
        /// <returns></returns>
        public static Mouse InstanceOf()
        {
            // only one process, even in multithreads
            lock (semaphore)
            {
                if (instance == null)
                    instance = new Mouse();

                return instance;
            }
        }

        private Mouse()
        {
        }

        /// <summary>
        /// Load config
        /// </summary>
        public void LoadConfig()
        {
        }

        /// <summary>
        /// Save config
        /// </summary>
        public void SaveConfig()
        {
        }
    }
}
