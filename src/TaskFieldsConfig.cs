/*
 * Holds the label and visibility settings for seventeen task form fields in one shared object, and
 * moves them to and from server-wide settings as XML. The private constructor gives every field
 * its Id, an empty display name and a visibility flag, with the three custom fields hidden.
 * LoadConfig replaces each field whose setting exists on the server, keyed by that field's Id,
 * then stamps each field's Name. SaveConfig writes every non-null field back under the same key.
 * GetTaskFieldsList exposes the current field objects in a fixed order for callers that iterate
 * them.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public partial class TaskFieldsConfig : IClientConfig
    {
        private static readonly ILogger m_logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        // fields
        public FieldLabelConfig NameField;
        /// <summary>
        /// These are public mutable fields. LoadConfig assigns new objects to them, so code that
        /// kept a field object from before a load keeps editing the old one. SaveConfig writes
        /// whatever each field holds at the moment it is called.
        /// </summary>
        public FieldLabelConfig StartDateField;
        public FieldLabelConfig EndDateField;
        public FieldLabelConfig TypeField;
        public FieldLabelConfig PriorityField;
        public FieldLabelConfig StatusField;
        public FieldLabelConfig CompleteField;
        public FieldLabelConfig EmailReminderField;
        public FieldLabelConfig PopupReminderField;
        public FieldLabelConfig LinksField;
        public FieldLabelConfig AssignToField;
        public FieldLabelConfig AttachmentsField;
        public FieldLabelConfig ViewHistoryField;
        public FieldLabelConfig LinkedItemsField;
        public FieldLabelConfig CustomField1Field;
        public FieldLabelConfig CustomField2Field;
        public FieldLabelConfig CustomField3Field;

        private static TaskFieldsConfig m_instance;
        private static readonly object m_instanceLock = new object();

        /// <summary>
        /// Lazily creates the shared instance under m_instanceLock. The constructor only sets
        /// defaults, so LoadConfig must run before server values are seen.
        /// </summary>
        public static TaskFieldsConfig InstanceOf()
        {
            lock (m_instanceLock)
            {
                return m_instance ?? (m_instance = new TaskFieldsConfig());
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private TaskFieldsConfig()
        {
            // These defaults stay in place until LoadConfig finds a stored setting: empty display
            // name and visible. The constructor does not set Name; LoadConfig assigns it.
            NameField = new FieldLabelConfig { Id = NameId, DisplayName = "", IsVisible = true };
            StartDateField = new FieldLabelConfig { Id = StartDateId, DisplayName = "", IsVisible = true };
            EndDateField = new FieldLabelConfig { Id = EndDateId, DisplayName = "", IsVisible = true };
            TypeField = new FieldLabelConfig { Id = TypeId, DisplayName = "", IsVisible = true };
            PriorityField = new FieldLabelConfig { Id = PriorityId, DisplayName = "", IsVisible = true };
            StatusField = new FieldLabelConfig { Id = StatusId, DisplayName = "", IsVisible = true };
            CompleteField = new FieldLabelConfig { Id = CompleteId, DisplayName = "", IsVisible = true };
            EmailReminderField = new FieldLabelConfig { Id = EmailReminderId, DisplayName = "", IsVisible = true };
            PopupReminderField = new FieldLabelConfig { Id = PopupReminderId, DisplayName = "", IsVisible = true };
            LinksField = new FieldLabelConfig { Id = LinksId, DisplayName = "", IsVisible = true };
            AssignToField = new FieldLabelConfig { Id = AssignToId, DisplayName = "", IsVisible = true };
            AttachmentsField = new FieldLabelConfig { Id = AttachmentsId, DisplayName = "", IsVisible = true };
            ViewHistoryField = new FieldLabelConfig { Id = ViewHistoryId, DisplayName = "", IsVisible = true };
            LinkedItemsField = new FieldLabelConfig { Id = LinkedItemsId, DisplayName = "", IsVisible = true };
            // The three custom fields start hidden, unlike the fourteen standard fields above; a
            // stored setting can change this when LoadConfig runs.
            CustomField1Field = new FieldLabelConfig { Id = TaskCustomField1Id, DisplayName = "", IsVisible = false };
            CustomField2Field = new FieldLabelConfig { Id = TaskCustomField2Id, DisplayName = "", IsVisible = false };
            CustomField3Field = new FieldLabelConfig { Id = TaskCustomField3Id, DisplayName = "", IsVisible = false };
        }

        /// <summary>
        /// Builds a new list on each call, ordered as the fields are declared, so callers get a
        /// stable order. The list holds the field objects themselves, and an entry is null if the
        /// field was set to null.
        /// </summary>
        public IEnumerable<FieldLabelConfig> GetTaskFieldsList()
        {
            return new List<FieldLabelConfig>
            {
                NameField,
                StartDateField,
                EndDateField,
                TypeField,
                PriorityField,
                StatusField,
                CompleteField,
                EmailReminderField,
                PopupReminderField,
                LinksField,
                AssignToField,
                AttachmentsField,
                ViewHistoryField,
                LinkedItemsField,
                CustomField1Field,
                CustomField2Field,
                CustomField3Field
            };
        }

        /// <summary>
        /// Load configuration
        /// </summary>
        public void LoadConfig()
        {
            // Everything runs in one try block. If any read or XML parse throws, the fields
            // already loaded keep their new values and the rest keep their previous ones. None of
            // the Name assignments below run in that case.
            try
            {
                IServerSettingDB serverSettingDB = ServerProvider.Server.ServerSettingDB;
                // Reads the same ServerSettingDB that serverSettingDB holds; each setting is
                // looked up by the field's Id.
                var xml = ServerProvider.Server.ServerSettingDB.Get(NameId);
                // A missing setting or a null Value leaves the constructor default, or a
                // previously loaded object, in place. Only a present value replaces the field with
                // a newly deserialized object.
                if (xml?.Value != null)
                    NameField = XmlDataClass.FromXml<FieldLabelConfig>(xml.Value);

                var startDateSetting = serverSettingDB.Get(StartDateId);
                // The same pattern repeats for every remaining field: look up by Id and replace
                // the field only when a value is present.
                if (startDateSetting?.Value != null)
                    StartDateField = XmlDataClass.FromXml<FieldLabelConfig>(startDateSetting.Value);

                var endDateSetting = serverSettingDB.Get(EndDateId);
                if (endDateSetting?.Value != null)
                    EndDateField = XmlDataClass.FromXml<FieldLabelConfig>(endDateSetting.Value);

                var typeSetting = serverSettingDB.Get(TypeId);
                if (typeSetting?.Value != null)
                    TypeField = XmlDataClass.FromXml<FieldLabelConfig>(typeSetting.Value);

                var prioritySetting = serverSettingDB.Get(PriorityId);
                if (prioritySetting?.Value != null)
                    PriorityField = XmlDataClass.FromXml<FieldLabelConfig>(prioritySetting.Value);

                var statusSetting = serverSettingDB.Get(StatusId);
                if (statusSetting?.Value != null)
                    StatusField = XmlDataClass.FromXml<FieldLabelConfig>(statusSetting.Value);

                var completeSetting = serverSettingDB.Get(CompleteId);
                if (completeSetting?.Value != null)
                    CompleteField = XmlDataClass.FromXml<FieldLabelConfig>(completeSetting.Value);

                var emailReminderSetting = serverSettingDB.Get(EmailReminderId);
                if (emailReminderSetting?.Value != null)
                    EmailReminderField = XmlDataClass.FromXml<FieldLabelConfig>(emailReminderSetting.Value);

                var popupReminderSetting = serverSettingDB.Get(PopupReminderId);
                if (popupReminderSetting?.Value != null)
                    PopupReminderField = XmlDataClass.FromXml<FieldLabelConfig>(popupReminderSetting.Value);

                var linksSetting = serverSettingDB.Get(LinksId);
                if (linksSetting?.Value != null)
                    LinksField = XmlDataClass.FromXml<FieldLabelConfig>(linksSetting.Value);

                var assignToSetting = serverSettingDB.Get(AssignToId);
                if (assignToSetting?.Value != null)
                    AssignToField = XmlDataClass.FromXml<FieldLabelConfig>(assignToSetting.Value);

                var attachmentsSetting = serverSettingDB.Get(AttachmentsId);
                if (attachmentsSetting?.Value != null)
                    AttachmentsField = XmlDataClass.FromXml<FieldLabelConfig>(attachmentsSetting.Value);

                var viewHistorySetting = serverSettingDB.Get(ViewHistoryId);
                if (viewHistorySetting?.Value != null)
                    ViewHistoryField = XmlDataClass.FromXml<FieldLabelConfig>(viewHistorySetting.Value);

                var linkedItemsSetting = serverSettingDB.Get(LinkedItemsId);
                if (linkedItemsSetting?.Value != null)
                    LinkedItemsField = XmlDataClass.FromXml<FieldLabelConfig>(linkedItemsSetting.Value);


                // Custom field settings use the TaskCustomField ids, the same keys SaveConfig
                // writes them under.
                var customField1Setting = serverSettingDB.Get(TaskCustomField1Id);
                if (customField1Setting?.Value != null)
                    CustomField1Field = XmlDataClass.FromXml<FieldLabelConfig>(customField1Setting.Value);

                var customField2Setting = serverSettingDB.Get(TaskCustomField2Id);
                if (customField2Setting?.Value != null)
                    CustomField2Field = XmlDataClass.FromXml<FieldLabelConfig>(customField2Setting.Value);

                var customField3Setting = serverSettingDB.Get(TaskCustomField3Id);
                if (customField3Setting?.Value != null)
                    CustomField3Field = XmlDataClass.FromXml<FieldLabelConfig>(customField3Setting.Value);

                // default fields name
                NameField.Name = TaskFieldNameName;
                // Name is set from fixed values after every successful load. This overwrites any
                // Name carried by the stored XML, because a field replaced by deserialization is a
                // new object; fields that were not replaced get the same value again.
                StartDateField.Name = TaskFieldNameStartDate;
                EndDateField.Name = TaskFieldNameEndDate;
                TypeField.Name = TaskFieldNameType;
                PriorityField.Name = TaskFieldNamePriority;
                StatusField.Name = TaskFieldNameStatus;
                CompleteField.Name = TaskFieldNameComplete;
                EmailReminderField.Name = TaskFieldNameEmailReminder;
                PopupReminderField.Name = TaskFieldNamePopupReminder;
                LinksField.Name = TaskFieldNameLinks;
                AssignToField.Name = TaskFieldNameAssignTo;
                AttachmentsField.Name = TaskFieldNameAttachments;
                ViewHistoryField.Name = TaskFieldNameViewHistory;
                LinkedItemsField.Name = TaskFieldNameLinkedItems;
                CustomField1Field.Name = TaskFieldNameCustomField1;
                CustomField2Field.Name = TaskFieldNameCustomField2;
                CustomField3Field.Name = TaskFieldNameCustomField3;
            }
            catch (System.Exception ex)
            {
                // Logged and swallowed, so LoadConfig returns normally even when some fields kept
                // their defaults.
                m_logger.LogError(ex, "LoadConfig error");
            }
        }

        /// <summary>
        /// Save configuration
        /// </summary>
        public void SaveConfig()
        {
            // Unlike LoadConfig, this has no try block. An exception from ToXml or SaveOrUpdate
            // reaches the caller, and fields handled before the failure are already saved while
            // later ones are not.
            IServerSettingDB serverSettingDB = ServerProvider.Server.ServerSettingDB;

            // A null field is skipped, leaving its stored setting unchanged. Each write is a
            // separate SaveOrUpdate keyed by the field Id, so a later LoadConfig reads it back
            // under the same key.
            if (NameField != null)
            {
                ServerSetting config = new ServerSetting { Key = NameId, Value = NameField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (StartDateField != null)
            {
                ServerSetting config = new ServerSetting { Key = StartDateId, Value = StartDateField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (EndDateField != null)
            {
                ServerSetting config = new ServerSetting { Key = EndDateId, Value = EndDateField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (TypeField != null)
            {
                ServerSetting config = new ServerSetting { Key = TypeId, Value = TypeField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (PriorityField != null)
            {
                ServerSetting config = new ServerSetting { Key = PriorityId, Value = PriorityField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (StatusField != null)
            {
                ServerSetting config = new ServerSetting { Key = StatusId, Value = StatusField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (CompleteField != null)
            {
                ServerSetting config = new ServerSetting { Key = CompleteId, Value = CompleteField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (EmailReminderField != null)
            {
                ServerSetting config = new ServerSetting { Key = EmailReminderId, Value = EmailReminderField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (PopupReminderField != null)
            {
                ServerSetting config = new ServerSetting { Key = PopupReminderId, Value = PopupReminderField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (LinksField != null)
            {
                ServerSetting config = new ServerSetting { Key = LinksId, Value = LinksField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (AssignToField != null)
            {
                ServerSetting config = new ServerSetting { Key = AssignToId, Value = AssignToField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (AttachmentsField != null)
            {
                ServerSetting config = new ServerSetting { Key = AttachmentsId, Value = AttachmentsField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (ViewHistoryField != null)
            {
                ServerSetting config = new ServerSetting { Key = ViewHistoryId, Value = ViewHistoryField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (LinkedItemsField != null)
            {
                ServerSetting config = new ServerSetting { Key = LinkedItemsId, Value = LinkedItemsField.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            // Custom fields are saved under the TaskCustomField ids, matching the keys LoadConfig
            // reads.
            if (CustomField1Field != null)
            {
                ServerSetting config = new ServerSetting { Key = TaskCustomField1Id, Value = CustomField1Field.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (CustomField2Field != null)
            {
                ServerSetting config = new ServerSetting { Key = TaskCustomField2Id, Value = CustomField2Field.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
            if (CustomField3Field != null)
            {
                ServerSetting config = new ServerSetting { Key = TaskCustomField3Id, Value = CustomField3Field.ToXml() };
                serverSettingDB.SaveOrUpdate(config);
            }
        }
    }
}
