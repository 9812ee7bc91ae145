/*
 * Twenty-three opportunity column pairs as public string constants, listed twice in the same
 * alphabetical order: first every FIELD_NAME_ column key, then every NAME_ caption key. A column's
 * two constants share the suffix after OPPORTUNITY_, so FIELD_NAME_OPPORTUNITY_STAGE,
 * Config_OpportunityFields_Stage, goes with NAME_OPPORTUNITY_STAGE, OpportunityField_Stage. Adding
 * a column means adding one constant to each block with matching suffixes. Because these are
 * public const, the values are copied into calling assemblies at compile time, and those
 * assemblies must be rebuilt after a value changes.
 */
namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// The opportunity list's columns: each FIELD_NAME_ is the column's Id and server setting key,
    /// each NAME_ the language key of its caption.
    /// </summary>
    public static class Core
    {
        public const string FIELD_NAME_OPPORTUNITY_ASSIGN_TO = "Config_OpportunityFields_AssignTo";
        /// <summary>
        /// The value ends in Attachment, singular, while the task column uses Attachments, so a key
        /// built from the other list's spelling is a different string.
        /// </summary>
        public const string FIELD_NAME_OPPORTUNITY_ATTACHMENT = "Config_OpportunityFields_Attachment";
        public const string FIELD_NAME_OPPORTUNITY_CLOSE_DATE = "Config_OpportunityFields_CloseDate";
        public const string FIELD_NAME_OPPORTUNITY_CURRENCY = "Config_OpportunityFields_Currency";
        /// <summary>
        /// There are eight custom fields here against three for tasks, and the values spell
        /// Customfield with a lower-case f, unlike the task columns' CustomField1, so under an
        /// ordinal comparison the two spellings are different keys.
        /// </summary>
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD1 = "Config_OpportunityFields_Customfield1";
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD2 = "Config_OpportunityFields_Customfield2";
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD3 = "Config_OpportunityFields_Customfield3";
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD4 = "Config_OpportunityFields_Customfield4";
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD5 = "Config_OpportunityFields_Customfield5";
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD6 = "Config_OpportunityFields_Customfield6";
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD7 = "Config_OpportunityFields_Customfield7";
        public const string FIELD_NAME_OPPORTUNITY_CUSTOMFIELD8 = "Config_OpportunityFields_Customfield8";
        /// <summary>
        /// The reminder, linked-item and view-history columns share their suffixes with the task
        /// list but not their family, so Config_OpportunityFields_EmailReminder and
        /// Config_TaskFields_EmailReminder are separate settings.
        /// </summary>
        public const string FIELD_NAME_OPPORTUNITY_EMAIL_REMINDER = "Config_OpportunityFields_EmailReminder";
        public const string FIELD_NAME_OPPORTUNITY_FOLLOW_UP_DATE = "Config_OpportunityFields_FollowUpDate";
        public const string FIELD_NAME_OPPORTUNITY_LINKED_ITEMS = "Config_OpportunityFields_LinkedItems";
        public const string FIELD_NAME_OPPORTUNITY_LINKED_TO = "Config_OpportunityFields_LinkedTo";
        public const string FIELD_NAME_OPPORTUNITY_NAME = "Config_OpportunityFields_Name";
        public const string FIELD_NAME_OPPORTUNITY_POPUP_REMINDER = "Config_OpportunityFields_PopupReminder";
        public const string FIELD_NAME_OPPORTUNITY_PROBABILITY = "Config_OpportunityFields_Probability";
        public const string FIELD_NAME_OPPORTUNITY_SALES_AMOUNT = "Config_OpportunityFields_SalesAmount";
        public const string FIELD_NAME_OPPORTUNITY_STAGE = "Config_OpportunityFields_Stage";
        public const string FIELD_NAME_OPPORTUNITY_TYPE = "Config_OpportunityFields_Type";
        public const string FIELD_NAME_OPPORTUNITY_VIEW_HISTORY = "Config_OpportunityFields_ViewHistory";
        /// <summary>
        /// Each caption key is its column key with Config_ dropped and Fields_ made singular, so
        /// Config_OpportunityFields_AssignTo becomes OpportunityField_AssignTo.
        /// </summary>
        public const string NAME_OPPORTUNITY_ASSIGN_TO = "OpportunityField_AssignTo";
        public const string NAME_OPPORTUNITY_ATTACHMENT = "OpportunityField_Attachment";
        public const string NAME_OPPORTUNITY_CLOSE_DATE = "OpportunityField_CloseDate";
        public const string NAME_OPPORTUNITY_CURRENCY = "OpportunityField_Currency";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD1 = "OpportunityField_Customfield1";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD2 = "OpportunityField_Customfield2";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD3 = "OpportunityField_Customfield3";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD4 = "OpportunityField_Customfield4";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD5 = "OpportunityField_Customfield5";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD6 = "OpportunityField_Customfield6";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD7 = "OpportunityField_Customfield7";
        public const string NAME_OPPORTUNITY_CUSTOMFIELD8 = "OpportunityField_Customfield8";
        public const string NAME_OPPORTUNITY_EMAIL_REMINDER = "OpportunityField_EmailReminder";
        public const string NAME_OPPORTUNITY_FOLLOW_UP_DATE = "OpportunityField_FollowUpDate";
        public const string NAME_OPPORTUNITY_LINKED_ITEMS = "OpportunityField_LinkedItems";
        public const string NAME_OPPORTUNITY_LINKED_TO = "OpportunityField_LinkedTo";
        public const string NAME_OPPORTUNITY_NAME = "OpportunityField_Name";
        public const string NAME_OPPORTUNITY_POPUP_REMINDER = "OpportunityField_PopupReminder";
        public const string NAME_OPPORTUNITY_PROBABILITY = "OpportunityField_Probability";
        public const string NAME_OPPORTUNITY_SALES_AMOUNT = "OpportunityField_SalesAmount";
        public const string NAME_OPPORTUNITY_STAGE = "OpportunityField_Stage";
        public const string NAME_OPPORTUNITY_TYPE = "OpportunityField_Type";
        public const string NAME_OPPORTUNITY_VIEW_HISTORY = "OpportunityField_ViewHistory";
    }
}
