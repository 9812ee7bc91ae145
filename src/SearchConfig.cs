/*
 * Holds the logged-in user's search settings in static properties: the search options and the
 * column widths for each result type. Both are stored on the server as XML user settings under the
 * keys "SearchOptions" and "FieldWidths". The constructor, run once through InstanceOf, sets the
 * defaults: page 0, page size 300, fourteen result types, the current month, 90 days, the login
 * user and the default field names, plus an empty widths map. LoadConfig replaces these from the
 * server. When a read fails, it logs the error and calls SaveConfig, which writes the values
 * currently in memory back to the server.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Search;
using PELDEBEX.Utils.Common;
using static PELDEBEX.ServerCluster.Search.ResultFields;

namespace PELDEBEX.Client.Config
{
    /// 
    /// Search configuration
    /// 
    public class SearchConfig : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        private readonly IClientImpl _clientService;

        /// <summary>
        /// Maps a result type to a map from column name to width.
        /// </summary>
        private static SerializableDictionary<ResultType, SerializableDictionary<string, int>> fieldWidths;

        private static PELDEBEX.ServerCluster.Search.SearchOptions searchOptions;

        /// 
        /// customized column field width
        /// 
        public static SerializableDictionary<ResultType, SerializableDictionary<string, int>> FieldWidths
        {
            get { return fieldWidths; }
            set => fieldWidths = value;
        }

        /// <summary>
        /// Setting this to null makes SaveConfig write neither setting, because the widths are
        /// saved only inside the non-null check on the options.
        /// </summary>
        public static PELDEBEX.ServerCluster.Search.SearchOptions SearchOptions
        {
            get { return searchOptions; }
            set => searchOptions = value;
        }

        #region Singleton

        private static SearchConfig searchConfig;

        private static readonly object SyncObject = new object();

        public static SearchConfig InstanceOf()
        {
            lock (SyncObject) { return searchConfig ?? (searchConfig = new SearchConfig()); }
        }

        #endregion


        private SearchConfig()
        {
            _clientService = ServerProvider.Server;
            // This assigns static state, so it runs in full only when InstanceOf creates the
            // single instance.
            SearchOptions = new PELDEBEX.ServerCluster.Search.SearchOptions
            {
                PageNumber = 0,
                PageSize = 300,
                Type =
                    ResultType.Order
                    | ResultType.Quote
                    | ResultType.Invoice
                    | ResultType.PackingList
                    | ResultType.PurchaseOrder
                    | ResultType.Receiver
                    | ResultType.Waybill
                    | ResultType.PurchaseInvoice
                    | ResultType.Task
                    | ResultType.Opportunity
                    | ResultType.Ticket
                    | ResultType.Contact
                    | ResultType.Product
                    | ResultType.Vendor,
                DateRange = ServerCluster.Search.DateRange.CurrentMonth,
                LastNumberOfDays = 90,
                UserId = Global.Global.LoginUserId,
                FieldNames = AllResultFieldsDefault
            };

            FieldWidths = new SerializableDictionary<ResultType, SerializableDictionary<string, int>>();
        }

        public void LoadConfig()
        {   
            try
            {
                // A null setting leaves the empty map from the constructor in place.
                var userSetting = _clientService.UserSettingDB.Get("FieldWidths");
                if (userSetting != null)
                {
                    FieldWidths = XmlDataClass.FromXml<SerializableDictionary<ResultType, SerializableDictionary<string, int>>>(userSetting.Value);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "NotificationsConfig");
                // The in-memory values are written back here. On a first load these are the
                // constructor defaults, and the stored SearchOptions have not been read yet, so
                // the server copy of both settings is overwritten with defaults before the second
                // read below.
                SaveConfig();
            }

            try
            {
                var userSetting = _clientService.UserSettingDB.Get("SearchOptions");
                if (userSetting != null)
                {
                    // Any default field key missing from the loaded FieldNames is added with its
                    // default value, while keys already present keep their loaded values. For
                    // example, if the defaults hold a key that the saved XML lacks, that key is
                    // appended.
                    SearchOptions = XmlDataClass.FromXml<PELDEBEX.ServerCluster.Search.SearchOptions>(userSetting.Value);
                    //build FieldNames
                    foreach (var item in AllResultFieldsDefault.Where(e => SearchOptions.FieldNames.Keys.All(k => k != e.Key)))
                    {
                        SearchOptions.FieldNames.Add(item.Key, item.Value);
                    }
                    // The saved Type is always replaced with the full set of fourteen result
                    // types, so a narrower type stored on the server never survives loading.
                    SearchOptions.Type = ResultType.Order
                        | ResultType.Quote
                        | ResultType.Invoice
                        | ResultType.PackingList
                        | ResultType.PurchaseOrder
                        | ResultType.Receiver
                        | ResultType.Waybill
                        | ResultType.PurchaseInvoice
                        | ResultType.Task
                        | ResultType.Opportunity
                        | ResultType.Ticket
                        | ResultType.Contact
                        | ResultType.Product
                        | ResultType.Vendor;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "NotificationsConfig");
                SaveConfig();
            }
        }

        /// <summary>
        /// Both settings are tagged with the login user id at save time. If saving the options
        /// throws, the widths are not saved in that call.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                if (SearchOptions != null)
                {
                    var userSetting = new ServerCluster.Server.UserSetting
                    {
                        UserId = Global.Global.LoginUserId,
                        Key = "SearchOptions",
                        Value = XmlDataClass.ToXml(SearchOptions)
                    };
                    _clientService.UserSettingDB.SaveOrUpdate(userSetting);

                    if (FieldWidths != null)
                    {
                        userSetting = new ServerCluster.Server.UserSetting()
                        {
                            UserId = Global.Global.LoginUserId,
                            Key = "FieldWidths",
                            Value = XmlDataClass.ToXml(FieldWidths)
                        };
                        _clientService.UserSettingDB.SaveOrUpdate(userSetting);
                    }                    
                } 
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "NotificationsConfig");
            }
        }
    }
}
