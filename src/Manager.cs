/*
 * Keeps one instance of every client configuration class in a static list and loads them all in
 * list order. The list is built when Manager's static fields are first initialized, so every
 * InstanceOf constructor runs at that point. For example, Map contacts the server and LookAndFeel
 * captures the server proxy, so server access must be ready before Manager is first touched.
 * Manager only loads; saving is done by calling each config's own SaveConfig.
 */
using System.Collections.Generic;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// All members are static; the class is used without creating an instance.
    /// </summary>
    public class Manager
    {
        // Define the child configurations we are going to process
        private static readonly IList<IClientConfig> childConfigs = new List<IClientConfig>() { 
            MyInfo.InstanceOf(), 
            Database.InstanceOf(), 
            EntityName.InstanceOf(),
            ItemName.InstanceOf(),
            Mouse.InstanceOf(),
            SystemEntity.InstanceOf(),
            LookAndFeel.InstanceOf(),
            DialingRules.InstanceOf(),
            ClientPrompt.InstanceOf(),
            DealerConfig.InstanceOf(),
            DisplaySort.InstanceOf(),
            Scan.InstanceOf(),
            ActivityLog.InstanceOf(),
            BulkEmailAddress.InstanceOf(),
            Map.InstanceOf(),
            TTS.InstanceOf(),
            EditorConfig.InstanceOf(),
            Depot.InstanceOf(),
            Background.InstanceOf(),
            Welcome.InstanceOf(),

            CalendarConfig.InstanceOf(),
            CalendarSharing.InstanceOf(),
            MSWordTemplate.InstanceOf(),
            NotificationsConfig.InstanceOf(),
            SearchConfig.InstanceOf(),
            
            Dashboard.InstanceOf(),
            NoteFilter.InstanceOf(),

            TaskFilter.InstanceOf(),
            TaskFieldsConfig.InstanceOf(),
            Administration.InstanceOf(),

            PostureDocConfig.InstanceOf(),
            ItemList.InstanceOf(),

            ContactSummaryConfig.InstanceOf(),
            CompanySummaryConfig.InstanceOf(),
            ProjectSummaryConfig.InstanceOf(),
            ProjectConfig.InstanceOf(),
            ProjectFieldsConfig.InstanceOf(),
            OpportunityFieldsConfig.InstanceOf(),
            OpportunityFilter.InstanceOf(),
            DocumentAutoNaming.InstanceOf(),
            DocumentGeneral.InstanceOf(),
            InvoiceSettingConfig.InstanceOf(), 
            CompanySettingConfig.InstanceOf(), 
            ContactSettingConfig.InstanceOf(),
            InvoiceFieldsConfig.InstanceOf(),
            InvoiceItemFieldsConfig.InstanceOf(),
            InvoiceFilter.InstanceOf(),
            TicketFilter.InstanceOf(),
            TicketFieldsConfig.InstanceOf(),
            TicketItemFieldsConfig.InstanceOf(),
            TicketSettingConfig.InstanceOf(),

            WaybillFilter.InstanceOf(),
            WaybillFieldsConfig.InstanceOf(),
            WaybillTitleFieldsConfig.InstanceOf(),
            WaybillItemFieldsConfig.InstanceOf(),
            WaybillSettingConfig.InstanceOf(),

            PhoneFilter.InstanceOf(),
            SoftPhoneConfig.InstanceOf(),

            EntityList.InstanceOf()
        };

        /// <summary>
        /// Load config.
        /// </summary>
        public static void LoadConfig()
        {
            // Children load in the order listed. An exception from one child ends the loop, so the
            // children after it keep their previous values. InstanceOf returns the same singletons
            // elsewhere, so other code sees the values loaded here, and calling this again
            // re-reads every child.
            foreach (IClientConfig child in childConfigs)
                child.LoadConfig();
        }
    }
}
