/*
 * Keeps the dashboard's catalogue of gadget modules and the user's chosen gadget layout, which is
 * stored on the server as XML under one per-user setting key. The singleton's constructor keeps
 * only the modules marked as gadget controls and starts with an empty layout. LoadConfig replaces
 * the layout from the stored setting and fills in a default two-group layout when needed, and
 * SaveConfig writes it back. Both lists are static, so every caller in the process sees the same
 * data.
 */
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

using System;
using System.Collections.Generic;
using System.Reflection;

namespace PELDEBEX.Client.Config
{
    public class Dashboard : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// Static backing field, but it is filled by the instance constructor, so it stays null
        /// until InstanceOf has run once.
        /// </summary>
        static List<ModuleInfo> mGadgetList;
        /// <summary>
        /// Outer list holds groups of gadgets, and each inner list holds that group's gadgets in
        /// display order.
        /// </summary>
        static List<List<GadgetUnit>> mGadgetSelected;
        private static Dashboard _instance = null;
        private static readonly object LockObject = new object();
        private readonly IClientImpl mCrmServer;


        public static List<ModuleInfo> GadgetList
        {
            get => mGadgetList;
            private set => mGadgetList = value;
        }

        public static List<List<GadgetUnit>> GadgetSelected
        {
            get => mGadgetSelected;
            private set => mGadgetSelected = value;
        }

        /// <summary>
        /// The lock makes sure only one Dashboard is built, and building it resets both static
        /// lists.
        /// </summary>
        public static Dashboard InstanceOf()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new Dashboard();
                }
            }
            return _instance;
        }

        /// <summary>
        /// The server is read from ServerProvider here, so it must be set before the first
        /// InstanceOf call.
        /// </summary>
        private Dashboard()
        {
            mCrmServer = ServerProvider.Server;
            GadgetList = new List<ModuleInfo>();
            var moduleList = ModuleInfoCollection.InstanceOf().GetAllModuleInfos();
            foreach (var module in moduleList)
            {
                if (module.IsGadgetControl)
                {
                    GadgetList.Add(module);
                }
            }
            GadgetSelected = new List<List<GadgetUnit>>();
        }

        public void LoadConfig()
        {
            try
            {
                // Same key that SaveConfig writes.
                var userSetting = mCrmServer.UserSettingDB.Get("dashboard.gadgetselected");

                // With no stored setting, the layout stays as it was (empty after construction)
                // and the default below applies.
                if (userSetting is not null)
                {
                    GadgetSelected = XmlDataClass.FromXml<List<List<GadgetUnit>>>(userSetting.Value);
                }

                if (GadgetSelected.Count == 1 && GadgetSelected[0] is not null && GadgetSelected[0][0].Name == "CreateCustomersAnaGadget")
                {
                    GadgetSelected[0].RemoveAt(0);
                    GadgetSelected[0].Add(new GadgetUnit("CustomersMapGadget", null));
                    GadgetSelected[0].Add(new GadgetUnit("TodoListGadget", null));
                    GadgetSelected.Add(new List<GadgetUnit>());
                    GadgetSelected[1].Add(new GadgetUnit("CallReportGadget", null));
                    GadgetSelected[1].Add(new GadgetUnit("NotesGadget", null));
                    GadgetSelected[1].Add(new GadgetUnit("ActiveOpportunitiesGadget", null));
                }
                else if (GadgetSelected.Count == 0)
                {
                    GadgetSelected.Add(new List<GadgetUnit>());
                    GadgetSelected[0].Add(new GadgetUnit("CustomersMapGadget", null));
                    GadgetSelected[0].Add(new GadgetUnit("TodoListGadget", null));
                    GadgetSelected.Add(new List<GadgetUnit>());
                    GadgetSelected[1].Add(new GadgetUnit("CallReportGadget", null));
                    GadgetSelected[1].Add(new GadgetUnit("NotesGadget", null));
                    GadgetSelected[1].Add(new GadgetUnit("ActiveOpportunitiesGadget", null));
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the layout keeps whatever state it
                // reached.
                Logger.LogError(ex, "DashboardConfig.LoadConfig:Catch Exception!");
            }
        }

        public void SaveConfig()
        {
            // Nothing is written when there is no layout.
            if (GadgetSelected is null) { return; }

            UserSetting setting = new UserSetting();
            setting.UserId = Global.Global.LoginUserId;
            setting.Key = "dashboard.gadgetselected";
            // The whole layout is serialized as one XML value, which LoadConfig reads back with
            // FromXml.
            setting.Value = XmlDataClass.ToXml(GadgetSelected);
            mCrmServer.UserSettingDB.SaveOrUpdate(setting);
        }
    }

    /// <summary>
    /// Pairs a gadget name with an optional config string; the defaults above pass null config.
    /// </summary>
    public struct GadgetUnit
    {
        public string Name;
        public string Config;
        public GadgetUnit(string name, string config)
        {
            Name = name;
            Config = config;
        }
    }
}
