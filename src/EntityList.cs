/*
 * Keeps a TopMost preference for the category, company, contact and project lists in static
 * fields. Each is persisted as XML in the user registry under the "Common" domain, keyed by entity
 * name. LoadConfig replaces each field from storage; any failure while reading one is logged, a
 * default is stored back, and that default is used. SaveConfig serializes the current values under
 * the same keys. Until LoadConfig runs, the fields hold fresh instances whose TopMost is false.
 */
using System;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// The configuration lives in static fields, so all callers share it no matter which instance
    /// they hold.
    /// </summary>
    public class EntityList :IClientConfig
    {
        private static readonly ILogger _logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        private const string CommonDomain = "Common";

        public static EntityListConfig Category = new ();
        public static EntityListConfig Company  = new ();
        public static EntityListConfig Contact  = new ();
        public static EntityListConfig Project  = new ();

        private static EntityList _instance;
        private static readonly object _lock = new();

        /// <summary>
        ///     获取实体列表设置实例(单件模式，确保只有一个实例被创建)，仅客户端使用
        /// </summary>
        /// <returns></returns>
        public static EntityList InstanceOf()
        {
            // Checks without the lock first and again inside it, so only the first calls pay for
            // locking; both paths return the same _instance.
            if (_instance == null)
            {
                lock (_lock)
                {
                    _instance ??= new EntityList();
                }
            }
            else
            {
                return _instance;
            }
            return _instance;
        }
        
        private EntityList()
        {
        }
        
        public void LoadConfig()
        {
            Category = GetConfig("Category");
            Company =  GetConfig("Company");
            Contact =  GetConfig("Contact");
            Project =  GetConfig("Project");
        }

        /// <summary>
        /// If the stored text is null, IndexOf throws and the call ends in the catch block like any
        /// other load or parse error.
        /// </summary>
        private EntityListConfig GetConfig(string entity)
        {
            try
            {
                var str = Global.Global.UserRegistry.LoadKey(CommonDomain, entity);

                // Older stored XML without a TopMost element would deserialize as false. When the
                // <TopMost> element is absent, TopMost is forced on so it matches the default.
                bool containsTopMost = str.IndexOf("<TopMost>", StringComparison.Ordinal) > -1;
                var rtv = (EntityListConfig)XmlDataClass.FromXml(typeof(EntityListConfig), str);
                if (!containsTopMost)
                {
                    rtv.TopMost = true;
                }
                return rtv;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "EntityList->LoadConfig:Exception occurred when loading config {entity}", entity);
                EntityListConfig cfg = EntityListConfig.GetDefault();
                // Overwriting the bad entry with default XML means the next load reads it cleanly,
                // with TopMost true.
                Global.Global.UserRegistry.StoreString(CommonDomain,entity,XmlDataClass.ToXml(cfg));
                return cfg;
            }
        }

        /// <summary>
        /// Writes all four entries on every call, whether or not they changed.
        /// </summary>
        public void SaveConfig()
        {
            Global.Global.UserRegistry.StoreString(CommonDomain, "Category", XmlDataClass.ToXml(Category));
            Global.Global.UserRegistry.StoreString(CommonDomain, "Company",  XmlDataClass.ToXml(Company));
            Global.Global.UserRegistry.StoreString(CommonDomain, "Contact",  XmlDataClass.ToXml(Contact));
            Global.Global.UserRegistry.StoreString(CommonDomain, "Project",  XmlDataClass.ToXml(Project));
        }
    }
    /// <summary>
    /// Round-tripped through XmlDataClass; TopMost is its only property.
    /// </summary>
    [Serializable]
    public class EntityListConfig
    {
        public bool TopMost { get; set; }

        public static EntityListConfig GetDefault()
        {
            return new EntityListConfig
                   {
                       TopMost = true
                   };
        }
    }
}
