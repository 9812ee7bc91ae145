/*
 * Keeps the display names of item types in public static string fields and looks them up by
 * ItemType. LoadConfig first fills every singular and plural name from language resources, then
 * overrides a subset with server settings whose keys end in the current language code. SaveConfig
 * writes that same subset back under the same keys. One instance is created lazily under a lock;
 * its constructor takes the server connection and subscribes to language changes, so each language
 * switch reruns LoadConfig. GetItemName and GetItemNamePlural read whatever the fields hold at
 * call time.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// An instance of this class represents item names.
    /// There is only one ItemName instance in the running application;
    /// every call to ItemName.InstanceOf() returns that same instance.
    /// </summary>
    public class ItemName : IClientConfig
    {
        /// <summary>
        /// Logger category is the declaring type found through reflection, so no type name is
        /// hard-coded here.
        /// </summary>
        private static readonly ILogger _logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        #region -- Variables --
        /// <summary>
        /// Singular names, shared process-wide and readable without an instance; they hold null
        /// until LoadConfig has run at least once.
        /// </summary>
        public static string Email;
        public static string Roster;
        public static string Gathering;
        public static string Appointment;
        public static string Invoice;
        public static string Estimate;
        public static string Call;
        public static string Phone;
        public static string Recording;
        public static string Document;
        public static string Scan;
        public static string Opportunity;
        public static string Sale;
        public static string Task;
        public static string Note;
        public static string Waybill;
        public static string Ticket;
        public static string SavedSearch;
        public static string SMS;


        /// <summary>
        /// Plural counterparts, filled by the same load pass as the singular names.
        /// </summary>
        public static string EmailPlural;
        public static string RosterPlural;
        public static string GatheringPlural;
        public static string AppointmentPlural;
        public static string InvoicePlural;
        public static string EstimatePlural;
        public static string CallPlural;
        public static string PhonePlural;
        public static string DocumentPlural;
        public static string ScanPlural;
        public static string OpportunityPlural;
        public static string SalePlural;
        public static string TaskPlural;
        public static string NotePlural;
        public static string WaybillPlural;
        public static string TicketPlural;
        public static string SavedSearchPlural;
        public static string SMSPlural;



        /// <summary>
        /// Set once by InstanceOf and never cleared in this class; every access to it goes through
        /// _syncRoot.
        /// </summary>
        private static ItemName _instance;
        private static readonly object _syncRoot = new object();
        /// <summary>
        /// Server access used by LoadStr and SaveSetting, so those need an instance even though the
        /// names are static.
        /// </summary>
        private readonly IClientImpl _cliImpl;

        #endregion

        #region -- Contructors --

        /// <summary>
        /// Returns the single instance of this class, creating it on first use.
        /// </summary>
        public static ItemName InstanceOf()
        {
            // The lock makes sure two threads calling for the first time at once cannot both
            // construct an instance and subscribe twice to language changes.
            lock (_syncRoot)
            {
                if (_instance != null)
                    return _instance;
                _instance = new ItemName();
            }

            // Reading outside the lock is fine because _instance is only ever assigned once,
            // inside the lock.
            return _instance;
        }

        /// <summary>
        /// Private constructor to prevent instances
        /// </summary>
        private ItemName()
        {
            // The server reference read here is kept for the lifetime of the instance.
            _cliImpl = ServerProvider.Server;

            // Construction does not load any names; callers must call LoadConfig, or wait for a
            // language change, before the fields hold values.
            LanguageService.LanguageChanging += LanguageChanged;
        }

        //When language changes, reload config
        private void LanguageChanged(object e, string o)
        {
            // GetCultureKey reads CurrentLanguageCode at call time, so the reload uses whatever
            // language code is current when this event is raised.
            LoadConfig();
        }
        #endregion

        #region -- Load/Save --
        /// <summary>
        /// Loads all configuration data.
        /// </summary>
        public void LoadConfig()
        {
            #region Static

            // Must come before the server lookups: each LoadStr uses the resource value as its
            // fallback, and the reverse order would let resource strings overwrite server names.
            LoadStaticName();

            #endregion

            #region Server

            // Functionality Config
            Task = LoadStr("ItemTask", Task);
            // Each call passes the field's current value as the default. A missing, empty or
            // unreadable server setting therefore keeps the resource name that was just loaded.
            Opportunity = LoadStr("ItemOpportunity", Opportunity);
            TaskPlural = LoadStr("ItemTaskPlural", TaskPlural);
            OpportunityPlural = LoadStr("ItemOpportunityPlural", OpportunityPlural);
            // Only the plural of the sale name is read from the server here; the singular Sale
            // keeps its resource value.
            SalePlural = LoadStr("ItemSalePlural", SalePlural);

            // Invoice and estimate names follow the same rule: the server value wins only when it
            // is non-empty.
            Invoice = LoadStr("ItemInvoice", Invoice);
            Estimate = LoadStr("ItemEstimate", Estimate);
            InvoicePlural = LoadStr("ItemInvoicePlural", InvoicePlural);
            EstimatePlural = LoadStr("ItemEstimatePlural", EstimatePlural);
            #endregion
        }

        /// <summary>
        /// Saves all configuration data to the server.
        /// </summary>
        public void SaveConfig()
        {
            #region Server

            // Functionality Config
            SaveSetting("ItemTask", Task);
            // Uses the same keys as LoadConfig, each suffixed with the current language, so saving
            // while in one language leaves the other languages' settings untouched. Each save is
            // attempted even if an earlier one failed.
            SaveSetting("ItemOpportunity", Opportunity);
            SaveSetting("ItemTaskPlural", TaskPlural);
            SaveSetting("ItemOpportunityPlural", OpportunityPlural);
            SaveSetting("ItemSalePlural", SalePlural);

            SaveSetting("ItemInvoice", Invoice);
            SaveSetting("ItemEstimate", Estimate);
            SaveSetting("ItemInvoicePlural", InvoicePlural);
            SaveSetting("ItemEstimatePlural", EstimatePlural);
            #endregion
        }

        #region -- Private Static Methods --
        /// <summary>
        /// Each name asks the language resources for a key and passes the field's current value as
        /// the default argument.
        /// </summary>
        private void LoadStaticName()
        {
            //Dynamic static language strings go here
            Email = LanguageService.GetStringDefault("item_email_default", Email);
            Roster = LanguageService.GetStringDefault("item_roster_default", Roster);
            Gathering = LanguageService.GetStringDefault("item_gathering_default", Gathering);
            Appointment = LanguageService.GetStringDefault("item_appointment_default", Appointment);
            Invoice = LanguageService.GetStringDefault("item_invoice_default", Invoice);
            Estimate = LanguageService.GetStringDefault("item_estimate_default", Estimate);
            Call = LanguageService.GetStringDefault("item_call_default", Call);
            Phone = LanguageService.GetStringDefault("item_phone_default", Phone);
            Recording = LanguageService.GetStringDefault("item_recording_default", Recording);
            Document = LanguageService.GetStringDefault("item_document_default", Document);
            Scan = LanguageService.GetStringDefault("item_scan_default", Scan);
            Note = LanguageService.GetStringDefault("item_note_default", Note);
            Task = LanguageService.GetStringDefault("item_task_default", Task);
            Opportunity = LanguageService.GetStringDefault("item_opportunity_default", Opportunity);
            Sale = LanguageService.GetStringDefault("item_sale_default", Sale);
            Waybill = LanguageService.GetStringDefault("item_waybill_default", Waybill);
            Ticket = LanguageService.GetStringDefault("item_ticket_default", Ticket);
            SavedSearch = LanguageService.GetStringDefault("item_saved_search_default", SavedSearch);
            SMS = LanguageService.GetStringDefault("item_sms_default", SMS);



            // Plural resource keys end in _plural where singular keys end in _default.
            EmailPlural = LanguageService.GetStringDefault("item_email_plural", EmailPlural);
            RosterPlural = LanguageService.GetStringDefault("item_roster_plural", RosterPlural);
            GatheringPlural = LanguageService.GetStringDefault("item_gathering_plural", GatheringPlural);
            AppointmentPlural = LanguageService.GetStringDefault("item_appointment_plural", AppointmentPlural);
            InvoicePlural = LanguageService.GetStringDefault("item_invoice_plural", InvoicePlural);
            EstimatePlural = LanguageService.GetStringDefault("item_estimate_plural", EstimatePlural);
            CallPlural = LanguageService.GetStringDefault("item_call_plural", CallPlural);
            PhonePlural = LanguageService.GetStringDefault("item_phone_plural", PhonePlural);
            DocumentPlural = LanguageService.GetStringDefault("item_document_plural", DocumentPlural);
            ScanPlural = LanguageService.GetStringDefault("item_scan_plural", ScanPlural);
            NotePlural = LanguageService.GetStringDefault("item_note_plural", NotePlural);
            TaskPlural = LanguageService.GetStringDefault("item_task_plural", TaskPlural);
            OpportunityPlural = LanguageService.GetStringDefault("item_opportunity_plural", OpportunityPlural);
            SalePlural = LanguageService.GetStringDefault("item_sale_plural", SalePlural);
            WaybillPlural = LanguageService.GetStringDefault("item_waybill_plural", WaybillPlural);
            TicketPlural = LanguageService.GetStringDefault("item_ticket_plural", TicketPlural);
            SavedSearchPlural = LanguageService.GetStringDefault("item_saved_search_plural", SavedSearchPlural);
            SMSPlural = LanguageService.GetStringDefault("item_sms_plural", SMSPlural);

        }

        #endregion

        /// <summary>
        /// Loads a text setting on the server.
        /// </summary>
        /// <param name="keyword">The Key</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>the setting; the default value if the setting does not exist, is empty or loading fails.</returns>
        string LoadStr(string keyword, string defaultValue)
        {
            // Starts at the default so that both the empty-setting branch and the catch path
            // return it.
            string result = defaultValue;

            try
            {
                // The lookup key is the culture key; for example "ItemTask" with language code
                // "en" becomes "ItemTask_en".
                ServerSetting setting = _cliImpl.ServerSettingDB.Get(GetCultureKey(keyword));
                // A stored empty string is treated like a missing setting, so a server value of ""
                // cannot blank out a name.
                if (setting == null || String.IsNullOrEmpty(setting.Value))
                {
                    result = defaultValue;
                }
                else
                {
                    result = setting.Value;
                }
            }
            catch (Exception e)
            {
                // On failure result stays the default, so the field keeps its previous name.
                _logger.LogError(e, "login.tryit");
            }

            return result;
        }

        /// <summary>
        /// Saves a text setting on the server.
        /// </summary>
        /// <param name="keyword">The keyword.</param>
        /// <param name="value">The value.</param>
        void SaveSetting(string keyword, string value)
        {
            try
            {
                // Writes a new ServerSetting under the culture key, using the same key format that
                // LoadStr reads.
                _cliImpl.ServerSettingDB.SaveOrUpdate(new ServerSetting { Key = GetCultureKey(keyword), Value = value });
            }
            catch (Exception e)
            {
                // The failure is only logged; the caller gets no signal, and SaveConfig carries on
                // with the next key.
                _logger.LogError(e, "login.tryit");
            }
        }

        /// <summary>
        /// Gets the culture key by language code
        /// </summary>
        /// <param name="keyword">The Keyword.</param>
        /// <returns>the Keyword</returns>
        string GetCultureKey(string keyword)
        {
            // Joins keyword and language code with an underscore; the same keyword saved under two
            // languages gives two separate server settings.
            return keyword + "_" + LanguageService.CurrentLanguageCode;
        }
        #endregion

        #region -- Get Item name from type --

        /// <summary>
        /// Returns the current singular name for a type, or null if names were never loaded. The
        /// result follows the latest LoadConfig, including language changes.
        /// </summary>
        public static string GetItemName(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.Note:
                    return Note;
                case ItemType.Task:
                    return Task;
                case ItemType.Opportunity:
                    return Opportunity;
                // The enum member is spelled WayBill, while the matching field is Waybill.
                case ItemType.WayBill:
                    return Waybill;
                case ItemType.Ticket:
                    return Ticket;
                case ItemType.Invoice:
                    return Invoice;
                case ItemType.Estimate:
                    return Estimate;
                case ItemType.SavedSearch:
                    return SavedSearch;
                case ItemType.SMS:
                    return SMS;

                // ItemType values without a case here, for example appointments or emails, get an
                // empty string even though a name field exists for some of them.
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Plural counterpart of GetItemName, with the same set of mapped types.
        /// </summary>
        public static string GetItemNamePlural(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.Note:
                    return NotePlural;
                case ItemType.Task:
                    return TaskPlural;
                case ItemType.Opportunity:
                    return OpportunityPlural;
                case ItemType.WayBill:
                    return WaybillPlural;
                case ItemType.Ticket:
                    return TicketPlural;
                case ItemType.Invoice:
                    return InvoicePlural;
                case ItemType.Estimate:
                    return EstimatePlural;
                case ItemType.SavedSearch:
                    return SavedSearchPlural;
                case ItemType.SMS:
                    return SMSPlural;
                // Unmapped types get an empty string rather than a fallback to the singular name.
                default:
                    return String.Empty;
            }
        }

        #endregion
    }
}
