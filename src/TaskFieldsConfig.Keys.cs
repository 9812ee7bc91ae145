/*
 * Two parallel sets of seventeen string constants: column keys prefixed Config_TaskFields_ and
 * caption language keys prefixed TaskField_, paired by their shared suffix. For example,
 * StartDateId holds Config_TaskFields_StartDate and TaskFieldNameStartDate holds
 * TaskField_StartDate, so both name the start date column. Lookups go by the values, so changing a
 * value points at a different server setting or caption, while renaming a constant does not.
 */
namespace PELDEBEX.Client.Config
{
    public partial class TaskFieldsConfig
    {
        // The server setting key of each column; it is also the column's Id.
        private const string NameId = "Config_TaskFields_Name";
        private const string StartDateId = "Config_TaskFields_StartDate";
        private const string EndDateId = "Config_TaskFields_EndDate";
        private const string TypeId = "Config_TaskFields_Type";
        private const string PriorityId = "Config_TaskFields_Priority";
        private const string StatusId = "Config_TaskFields_Status";
        private const string CompleteId = "Config_TaskFields_Complete";
        private const string EmailReminderId = "Config_TaskFields_EmailReminder";
        private const string PopupReminderId = "Config_TaskFields_PopupReminder";
        private const string LinksId = "Config_TaskFields_Links";
        private const string AssignToId = "Config_TaskFields_AssignTo";
        private const string AttachmentsId = "Config_TaskFields_Attachments";
        private const string ViewHistoryId = "Config_TaskFields_ViewHistory";
        private const string LinkedItemsId = "Config_TaskFields_LinkedItems";
        /// <summary>
        /// These constant names start with TaskCustomField instead of following the other names,
        /// but the values keep the Config_TaskFields_ pattern, and CustomField1 here pairs with
        /// TaskFieldNameCustomField1.
        /// </summary>
        private const string TaskCustomField1Id = "Config_TaskFields_CustomField1";
        private const string TaskCustomField2Id = "Config_TaskFields_CustomField2";
        private const string TaskCustomField3Id = "Config_TaskFields_CustomField3";

        // The language key of each column's caption.
        private const string TaskFieldNameName = "TaskField_Name";
        /// <summary>
        /// Each caption key is its column key with Config_ dropped and TaskFields_ made singular,
        /// so Config_TaskFields_Links becomes TaskField_Links.
        /// </summary>
        private const string TaskFieldNameStartDate = "TaskField_StartDate";
        private const string TaskFieldNameEndDate = "TaskField_EndDate";
        private const string TaskFieldNameType = "TaskField_Type";
        private const string TaskFieldNamePriority = "TaskField_Priority";
        private const string TaskFieldNameStatus = "TaskField_Status";
        private const string TaskFieldNameComplete = "TaskField_Complete";
        private const string TaskFieldNameEmailReminder = "TaskField_EmailReminder";
        private const string TaskFieldNamePopupReminder = "TaskField_PopupReminder";
        private const string TaskFieldNameLinks = "TaskField_Links";
        private const string TaskFieldNameAssignTo = "TaskField_AssignTo";
        private const string TaskFieldNameAttachments = "TaskField_Attachments";
        private const string TaskFieldNameViewHistory = "TaskField_ViewHistory";
        private const string TaskFieldNameLinkedItems = "TaskField_LinkedItems";
        private const string TaskFieldNameCustomField1 = "TaskField_CustomField1";
        private const string TaskFieldNameCustomField2 = "TaskField_CustomField2";
        private const string TaskFieldNameCustomField3 = "TaskField_CustomField3";
    }
}
