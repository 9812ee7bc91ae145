/*
 * Keeps the label and visibility settings for opportunity fields in one lazily created,
 * process-wide instance holding twenty-three FieldLabelConfig entries, which the constructor seeds
 * with defaults. LoadConfig reads each entry from the server setting store under the field's id
 * key and parses it from XML. An entry keeps its current value when nothing is stored for it, and
 * every entry then gets its Name assigned. SaveConfig writes each non-null entry back as XML under
 * the same key, and GetOpportunityFieldsList returns the current entries in a fixed order. The
 * entries are public mutable fields, so callers edit them in place between a load and a save.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Singleton holding one FieldLabelConfig per opportunity field: fifteen standard fields and
    /// eight custom slots, persisted one setting per field.
    /// </summary>
    public class OpportunityFieldsConfig : IClientConfig
    {
        /// <summary>
        /// Created once in the static constructor; only LoadConfig's catch block writes to it.
        /// </summary>
        private static readonly ILogger s_logger;

        /// <summary>
        /// Each public field holds one field's settings. LoadConfig replaces these objects rather
        /// than editing them, so any reference taken before a load, such as a list from
        /// GetOpportunityFieldsList, still points at the old objects afterwards.
        /// </summary>
        public FieldLabelConfig NameField;
        public FieldLabelConfig TypeField;
        public FieldLabelConfig StageField;
        public FieldLabelConfig SalesAmountField;
        public FieldLabelConfig CurrencyField;
        public FieldLabelConfig ProbabilityField;
        public FieldLabelConfig CloseDateField;
        public FieldLabelConfig FollowUpDateField;
        public FieldLabelConfig EmailReminderField;
        public FieldLabelConfig PopupReminderField;
        public FieldLabelConfig LinkedToField;
        public FieldLabelConfig AssignToField;
        public FieldLabelConfig AttachmentField;
        public FieldLabelConfig LinkedItemsField;
        public FieldLabelConfig ViewHistoryField;
        /// <summary>
        /// The eight custom slots start hidden (IsVisible false) in the constructor, unlike the
        /// standard fields above.
        /// </summary>
        public FieldLabelConfig CustomField1Field;
        public FieldLabelConfig CustomField2Field;
        public FieldLabelConfig CustomField3Field;
        public FieldLabelConfig CustomField4Field;
        public FieldLabelConfig CustomField5Field;
        public FieldLabelConfig CustomField6Field;
        public FieldLabelConfig CustomField7Field;
        public FieldLabelConfig CustomField8Field;

        /// <summary>
        /// The single shared instance, created on the first InstanceOf call and never replaced;
        /// reads and the first write happen under s_lock.
        /// </summary>
        private static OpportunityFieldsConfig sInstance;
        /// <summary>
        /// Lock object guarding the lazy creation of sInstance in InstanceOf.
        /// </summary>
        private static readonly object s_lock = new object();

        /// <summary>
        /// Runs once before the type is first used, so the logger exists before any instance method
        /// can reach the catch in LoadConfig.
        /// </summary>
        static OpportunityFieldsConfig()
        {
            // Called inside the static constructor, GetCurrentMethod returns that constructor, so
            // DeclaringType is this class and names the logger after it.
            s_logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        }

        /// <summary>
        /// Returns the shared instance, building it on first use. Creation does not call
        /// LoadConfig, so a fresh instance holds constructor defaults until a caller loads from the
        /// store. The lock is taken on every call, not only the first.
        /// </summary>
        public static OpportunityFieldsConfig InstanceOf()
        {
            lock (s_lock)
            {
                // Under the lock, two threads making the first call at once still get the same
                // object: the second sees the value the first assigned.
                return sInstance ?? (sInstance = new OpportunityFieldsConfig());
            }
        }
     
        /// <summary>
        /// Private so that InstanceOf is the only way to get an instance. Each entry gets its Id
        /// from the matching Core constant, an empty DisplayName and a default visibility; Name is
        /// not set here and is only assigned at the end of a successful LoadConfig.
        /// </summary>
        private OpportunityFieldsConfig()
        {

            // The fifteen standard fields start visible; each Id is also the key LoadConfig and
            // SaveConfig use in the setting store.
            NameField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_NAME, DisplayName = "", IsVisible = true };
            TypeField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_TYPE, DisplayName = "", IsVisible = true };
            StageField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_STAGE, DisplayName = "", IsVisible = true };
            SalesAmountField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_SALES_AMOUNT, DisplayName = "", IsVisible = true };
            CurrencyField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CURRENCY, DisplayName = "", IsVisible = true };
            ProbabilityField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_PROBABILITY, DisplayName = "", IsVisible = true };
            CloseDateField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CLOSE_DATE, DisplayName = "", IsVisible = true };
            FollowUpDateField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_FOLLOW_UP_DATE, DisplayName = "", IsVisible = true };
            EmailReminderField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_EMAIL_REMINDER, DisplayName = "", IsVisible = true };
            PopupReminderField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_POPUP_REMINDER, DisplayName = "", IsVisible = true };
            LinkedToField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_LINKED_TO, DisplayName = "", IsVisible = true };
            AssignToField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_ASSIGN_TO, DisplayName = "", IsVisible = true };
            AttachmentField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_ATTACHMENT, DisplayName = "", IsVisible = true };
            LinkedItemsField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_LINKED_ITEMS, DisplayName = "", IsVisible = true };
            ViewHistoryField = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_VIEW_HISTORY, DisplayName = "", IsVisible = true };
            // Custom slots start hidden, so they stay out of view unless a stored setting or a
            // caller turns them on.
            CustomField1Field = new FieldLabelConfig{Id=Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD1,DisplayName="",IsVisible=false};
            CustomField2Field = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD2, DisplayName = "", IsVisible = false };
            CustomField3Field = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD3, DisplayName = "", IsVisible = false };
            CustomField4Field = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD4, DisplayName = "", IsVisible = false };
            CustomField5Field = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD5, DisplayName = "", IsVisible = false };
            CustomField6Field = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD6, DisplayName = "", IsVisible = false };
            CustomField7Field = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD7, DisplayName = "", IsVisible = false };
            CustomField8Field = new FieldLabelConfig { Id = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD8, DisplayName = "", IsVisible = false };
        }


        //get all field list
        public IEnumerable<FieldLabelConfig> GetOpportunityFieldsList()
        {
            // A new list is built on each call, so adding or removing items leaves the fields
            // unchanged. The items are the same objects the fields hold, so edits to their
            // properties are seen by SaveConfig. Order is the fifteen standard fields, then custom
            // slots 1 to 8; a field a caller set to null appears as a null item.
            var fieldsList = new List<FieldLabelConfig>
            {
                NameField, TypeField, StageField,
                SalesAmountField, CurrencyField,
                ProbabilityField, CloseDateField,
                FollowUpDateField, EmailReminderField,
                PopupReminderField, LinkedToField,
                AssignToField, AttachmentField,
                LinkedItemsField,
                ViewHistoryField,
                CustomField1Field, CustomField2Field,CustomField3Field,CustomField4Field,
                CustomField5Field,CustomField6Field,CustomField7Field,CustomField8Field
            };
            return fieldsList;
        }

        // Load from server database
        public void LoadConfig()
        {
            // The single try covers the whole load. If a step throws, fields read before it keep
            // their new values, later fields keep their previous objects, and no Name is assigned
            // at all, because the naming block comes last.
            try
            {
                // Obtained inside the try, so a failure to reach the store is logged by the catch
                // below rather than thrown to the caller.
                IServerSettingDB serverSettingDB = ServerProvider.Server.ServerSettingDB;
                // Looked up by the same key SaveConfig writes under, so a saved entry comes back
                // on the next load.
                ServerSetting t = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_NAME);
                // A missing setting or a null Value leaves the current object in place, default or
                // earlier-loaded. An empty string is not null, so it still reaches FromXml.
                if (t?.Value != null)
                {
                    // The parsed object replaces the field outright; its Id, DisplayName and
                    // IsVisible are whatever the stored XML holds, not the constructor defaults.
                    NameField = t.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tType = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_TYPE);
                if (tType?.Value != null)
                {
                    TypeField = tType.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tStage = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_STAGE);
                if (tStage?.Value != null)
                {
                    StageField = tStage.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tSalesAmount = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_SALES_AMOUNT);
                if (tSalesAmount?.Value != null)
                {
                    SalesAmountField = tSalesAmount.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCurrency = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CURRENCY);
                if (tCurrency?.Value != null)
                {
                    CurrencyField = tCurrency.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tProbability = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_PROBABILITY);
                if (tProbability?.Value != null)
                {
                    ProbabilityField = tProbability.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCloseDate = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CLOSE_DATE);
                if (tCloseDate?.Value != null)
                {
                    CloseDateField = tCloseDate.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tFollowUpDate = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_FOLLOW_UP_DATE);
                if (tFollowUpDate?.Value != null)
                {
                    FollowUpDateField = tFollowUpDate.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tEmailReminder = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_EMAIL_REMINDER);
                if (tEmailReminder?.Value != null)
                {
                    EmailReminderField = tEmailReminder.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tPopupReminder = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_POPUP_REMINDER);
                if (tPopupReminder?.Value != null)
                {
                    PopupReminderField = tPopupReminder.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tLinkedTo = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_LINKED_TO);
                if (tLinkedTo?.Value != null)
                {
                    LinkedToField = tLinkedTo.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tAssignTo = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_ASSIGN_TO);
                if (tAssignTo?.Value != null)
                {
                    AssignToField = tAssignTo.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tAttachment = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_ATTACHMENT);
                if (tAttachment?.Value != null)
                {
                    AttachmentField = tAttachment.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tLinkedItems = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_LINKED_ITEMS);
                if (tLinkedItems?.Value != null)
                {
                    LinkedItemsField = tLinkedItems.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tViewHistory = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_VIEW_HISTORY);
                if (tViewHistory?.Value != null)
                {
                    ViewHistoryField = tViewHistory.Value.FromXml<FieldLabelConfig>();
                }
                // Custom slots load the same way; a stored entry can make a hidden slot visible by
                // its own IsVisible value.
                ServerSetting tCustomField1 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD1);
                if (tCustomField1?.Value != null)
                {
                    CustomField1Field = tCustomField1.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCustomField2 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD2);
                if (tCustomField2?.Value != null)
                {
                    CustomField2Field = tCustomField2.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCustomField3 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD3);
                if (tCustomField3?.Value != null)
                {
                    CustomField3Field = tCustomField3.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCustomField4 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD4);
                if (tCustomField4?.Value != null)
                {
                    CustomField4Field = tCustomField4.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCustomField5 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD5);
                if (tCustomField5?.Value != null)
                {
                    CustomField5Field = tCustomField5.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCustomField6 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD6);
                if (tCustomField6?.Value != null)
                {
                    CustomField6Field = tCustomField6.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCustomField7 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD7);
                if (tCustomField7?.Value != null)
                {
                    CustomField7Field = tCustomField7.Value.FromXml<FieldLabelConfig>();
                }
                ServerSetting tCustomField8 = serverSettingDB.Get(Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD8);
                if (tCustomField8?.Value != null)
                {
                    // Last read; only after all twenty-three lookups succeed does control reach
                    // the naming block below.
                    CustomField8Field = tCustomField8.Value.FromXml<FieldLabelConfig>();
                }

                // Name is assigned after loading because the parsed objects replace the defaults.
                // Whatever Name the stored XML held, the Core constant now overrides it. If a
                // caller set a field to null and nothing was stored for it, this line throws, the
                // catch logs it, and later names stay unset.
                NameField.Name = Core.NAME_OPPORTUNITY_NAME;
                TypeField.Name = Core.NAME_OPPORTUNITY_TYPE;
                StageField.Name = Core.NAME_OPPORTUNITY_STAGE;
                SalesAmountField.Name = Core.NAME_OPPORTUNITY_SALES_AMOUNT;
                CurrencyField.Name = Core.NAME_OPPORTUNITY_CURRENCY;
                ProbabilityField.Name = Core.NAME_OPPORTUNITY_PROBABILITY;
                CloseDateField.Name = Core.NAME_OPPORTUNITY_CLOSE_DATE;
                FollowUpDateField.Name = Core.NAME_OPPORTUNITY_FOLLOW_UP_DATE;
                EmailReminderField.Name = Core.NAME_OPPORTUNITY_EMAIL_REMINDER;
                PopupReminderField.Name = Core.NAME_OPPORTUNITY_POPUP_REMINDER;
                LinkedToField.Name = Core.NAME_OPPORTUNITY_LINKED_TO;
                AssignToField.Name = Core.NAME_OPPORTUNITY_ASSIGN_TO;
                AttachmentField.Name = Core.NAME_OPPORTUNITY_ATTACHMENT;
                LinkedItemsField.Name = Core.NAME_OPPORTUNITY_LINKED_ITEMS;
                ViewHistoryField.Name = Core.NAME_OPPORTUNITY_VIEW_HISTORY;
                // Custom slots get their names from Core constants too, whether or not they are
                // visible.
                CustomField1Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD1;
                CustomField2Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD2;
                CustomField3Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD3;
                CustomField4Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD4;
                CustomField5Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD5;
                CustomField6Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD6;
                CustomField7Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD7;
                CustomField8Field.Name = Core.NAME_OPPORTUNITY_CUSTOMFIELD8;
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the caller gets no sign that the load
                // stopped partway; the instance keeps a mix of loaded and earlier values.
                s_logger.LogError(ex, "load config of opportunity field failed");
            }
        }

        // Save config to server database
        public void SaveConfig()
        {
            // Unlike LoadConfig, nothing here is caught, so a store or serialization failure
            // reaches the caller. Entries are written one call at a time in declaration order, so
            // a failure midway leaves earlier keys written and later ones not.
            IServerSettingDB serverSettingDB = ServerProvider.Server.ServerSettingDB;
            // A null field is skipped, so its stored setting is left as it was rather than
            // cleared; the next load brings the old value back.
            if (NameField != null)
            {
                // The key matches the one LoadConfig reads, so the saved XML is what FromXml
                // parses on the next load.
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_NAME,
                    Value = NameField.ToXml()
                };
                // Each field is written in its own call; no transaction groups the twenty-three
                // writes.
                serverSettingDB.SaveOrUpdate(tSetting);
            }

            if (TypeField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_TYPE,
                    Value = TypeField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (StageField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_STAGE,
                    Value = StageField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (SalesAmountField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_SALES_AMOUNT,
                    Value = SalesAmountField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CurrencyField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CURRENCY,
                    Value = CurrencyField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (ProbabilityField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_PROBABILITY,
                    Value = ProbabilityField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CloseDateField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CLOSE_DATE,
                    Value = CloseDateField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (FollowUpDateField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_FOLLOW_UP_DATE,
                    Value = FollowUpDateField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (EmailReminderField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_EMAIL_REMINDER,
                    Value = EmailReminderField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (PopupReminderField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_POPUP_REMINDER,
                    Value = PopupReminderField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (LinkedToField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_LINKED_TO,
                    Value = LinkedToField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (AssignToField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_ASSIGN_TO,
                    Value = AssignToField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (AttachmentField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_ATTACHMENT,
                    Value = AttachmentField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (LinkedItemsField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_LINKED_ITEMS,
                    Value = LinkedItemsField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (ViewHistoryField != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_VIEW_HISTORY,
                    Value = ViewHistoryField.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            // Custom slots are written even while hidden, so a stored IsVisible of false persists
            // and keeps the slot hidden after the next load.
            if (CustomField1Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD1,
                    Value = CustomField1Field.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CustomField2Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD2,
                    Value = CustomField2Field.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CustomField3Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD3,
                    Value = CustomField3Field.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CustomField4Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD4,
                    Value = CustomField4Field.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CustomField5Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD5,
                    Value = CustomField5Field.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CustomField6Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD6,
                    Value = CustomField6Field.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CustomField7Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD7,
                    Value = CustomField7Field.ToXml()
                };
                serverSettingDB.SaveOrUpdate(tSetting);
            }
            if (CustomField8Field != null)
            {
                var tSetting = new ServerSetting
                {
                    Key = Core.FIELD_NAME_OPPORTUNITY_CUSTOMFIELD8,
                    Value = CustomField8Field.ToXml()
                };
                // Last write; once it returns, every non-null field has been sent to the store
                // under its own key.
                serverSettingDB.SaveOrUpdate(tSetting);
            }
        }
    }
}
