/*
 * Keeps map settings as static fields. A search URL template is fetched from the server once, when
 * the singleton is built. The display toggles and the distance unit are loaded from and stored to
 * the per-user registry. A failure while reading the server config is logged rather than thrown,
 * so construction still succeeds and the built-in URL stays in use.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Reflection;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public class Map : IClientConfig
    {
        /// <summary>
        /// The logger category is this class's type, found through reflection on the current
        /// method.
        /// </summary>
        private static readonly ILogger _log = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        #region Load from Server

        /// <summary>
        /// Built-in template with a {0} slot for the query. It is replaced only when the
        /// constructor gets a non-null config from the server, and it is never saved back.
        /// </summary>
        public static string GoogleMapURL = "https://www.google.com/maps/search/?api=1&query={0}";

        #endregion

        #region Load from Registry

        /// <summary>
        /// These false values apply only before LoadConfig runs. LoadConfig defaults ShowTraffic to
        /// true when nothing is stored, so after a load traffic is shown by default.
        /// </summary>
        public static bool ShowTraffic = false;
        public static bool ShowMyAddress = false;
        public static bool ShowRoute = false;

        /// <summary>
        /// Miles is 0 and Kilometers is 1; these are the members LoadEnum and StoreEnum handle
        /// under AppRegKeys.DistanceUnit.
        /// </summary>
        public enum DistanceUnits 
        { 
            Miles = 0, 
            Kilometers = 1 
        }
        public static DistanceUnits DistanceUnit = DistanceUnits.Kilometers;

        #endregion

        // Singleton
        private static readonly object semaphore = new object();
        private static Map instance;

        /// <summary>
        /// Inits the instance;
        /// </summary>
        /// <returns></returns>
        public static Map InstanceOf()
        {
            // only one process, even in multithreads
            lock (semaphore)
            {
                // Creates the map config on the first call, which also triggers the server read in
                // the constructor; later calls return the same object.
                return instance ?? (instance = new Map());
            }
        }

        private Map()
        {
            try
            {
                // The cast throws if the server returns a different config type, and the catch
                // below handles that. A non-null config whose GoogleMapURL is null sets the
                // template to null.
                var config = (MapProvider)ServerProvider.Server.ClientConfigDB.GetConfig(ClientConfigType.MapProvider);
                if (config != null)
                    GoogleMapURL = config.GoogleMapURL;
            }
            catch (Exception ex)
            {
                // Swallowing the error keeps InstanceOf, and Manager's static list that calls it,
                // from failing when the server is unreachable.
                _log.LogError(ex, "Failed to load the config from the server");
            }
        }

        /// <summary>
        /// Load config
        /// </summary>
        public void LoadConfig()
        {
            // The third argument, true, is the value used when no ShowTraffic entry is stored.
            ShowTraffic = Global.Global.UserRegistry.LoadBool(AppRegKeys.Map, AppRegKeys.ShowTraffic, true);
            ShowRoute = Global.Global.UserRegistry.LoadBool(AppRegKeys.Map, AppRegKeys.ShowRoute);
            ShowMyAddress = Global.Global.UserRegistry.LoadBool(AppRegKeys.Map, AppRegKeys.ShowMyAddress);

            // A null result keeps the current unit, Kilometers unless changed earlier.
            object result = Global.Global.UserRegistry.LoadEnum(AppRegKeys.Map, AppRegKeys.DistanceUnit, typeof(DistanceUnits));
            if (result != null)
                DistanceUnit = (DistanceUnits)result;
        }

        /// <summary>
        /// save config
        /// </summary>
        public void SaveConfig()
        {
            // Uses the same section and keys as LoadConfig, so a save followed by a load
            // round-trips these four values.
            Global.Global.UserRegistry.StoreBool(AppRegKeys.Map, AppRegKeys.ShowTraffic, ShowTraffic);
            Global.Global.UserRegistry.StoreBool(AppRegKeys.Map, AppRegKeys.ShowRoute, ShowRoute);
            Global.Global.UserRegistry.StoreBool(AppRegKeys.Map, AppRegKeys.ShowMyAddress, ShowMyAddress);
            Global.Global.UserRegistry.StoreEnum(AppRegKeys.Map, AppRegKeys.DistanceUnit, DistanceUnit);
        }
    }
}
