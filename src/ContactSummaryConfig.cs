/*
 * Holds the contact summary layout as one shared instance: five GeneralUnit sections with a
 * display Order, and eleven ItemUnit lists, each with a Visible flag, a Max and a settings key Id.
 * The constructor fills in defaults only. LoadConfig then replaces each unit whose key exists in
 * the user setting store with a copy deserialized from XML, and SaveConfig writes every non-null
 * unit back as XML for the login user. The list methods hand out the live unit objects, so edits
 * made through them change the shared instance and are stored by the next SaveConfig.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public partial class ContactSummaryConfig : IClientConfig
    {
        /// <summary>
        /// The logger category comes from the declaring type, found through reflection when the
        /// type is initialized.
        /// </summary>
        private static readonly ILogger logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Set only in the constructor, so it is always true for the shared instance.
        /// </summary>
        public readonly bool UseTwoColumns;
        /// <summary>
        /// LoadConfig may replace any of these general sections with a newly deserialized object,
        /// so references taken earlier by callers can go stale.
        /// </summary>
        public GeneralUnit Details;
        public GeneralUnit CustomFields;
        public GeneralUnit Project;
        public GeneralUnit Category;
        public GeneralUnit Sharing;

        /// <summary>
        /// Item sections carry no Order, so GetItemUnitsList alone fixes the sequence in which they
        /// are listed.
        /// </summary>
        public ItemUnit IncomingEmail;
        public ItemUnit OutgoingEmail;
        public ItemUnit Call;
        public ItemUnit Calendar;
        public ItemUnit Note;
        public ItemUnit Task;
        public ItemUnit Opportunity;
        public ItemUnit Invoice;
        public ItemUnit Waybill;
        public ItemUnit Ticket;
        public ItemUnit SMS;

        /// <summary>
        /// Readonly, so the store captured at construction is used for every later load and save.
        /// </summary>
        private readonly IUserSettingDB userSettingDB;
        private IUserSettingDB UserSettingDB => userSettingDB;
        /// <summary>
        /// Created lazily by InstanceOf; padlock guards both the null check and the assignment.
        /// </summary>
        private static ContactSummaryConfig instance;
        private static readonly object padlock = new object();

        /// <summary>
        /// Returns the single shared instance and creates it on the first call; the lock makes two
        /// threads racing on that first call get the same object. A new instance holds defaults
        /// only, so callers must call LoadConfig to pick up stored settings.
        /// </summary>
        public static ContactSummaryConfig InstanceOf()
        {
            lock (padlock)
            {
                return instance ?? (instance = new ContactSummaryConfig());
            }
        }

        /// <summary>
        /// Private, so InstanceOf is the only way to obtain an instance.
        /// </summary>
        private ContactSummaryConfig()
        {
            UseTwoColumns = true;

            // These defaults stay until LoadConfig finds a stored value. Every unit starts
            // visible, and the Order values 1 to 5 set the default sequence returned by
            // GetVisibleUnitList.
            Details = new GeneralUnit {Name = "Zusammenlegung_E-Mail_Aktivitäten", Id = DetailConfigInformationId, Visible = true, Order = 1, Max = int.MinValue };
            CustomFields = new GeneralUnit {Name = "Zusatzinformationen", Id = CustomFieldConfigInformationId, Visible = true, Order = 2, Max = int.MinValue };
            Project = new GeneralUnit {Name = "Projekte", Id = ProjectConfigInformationId, Visible = true, Order = 3, Max = 5 };
            Category = new GeneralUnit {Name = "Kategorien", Id = ConfigInformationId, Visible = true, Order = 4, Max = 5 };
            Sharing = new GeneralUnit {Name = "Sharing", Id = SharingConfigInformationId, Visible = true, Order = 5, Max = int.MinValue };

            // Every item unit defaults to visible with a Max of 3.
            IncomingEmail = new ItemUnit {Name = "Neue_E-Mail_Aktivitäten", Id = IncomingEmailConfigInformationId, Visible = true, Max = 3 };
            OutgoingEmail = new ItemUnit {Name = "Versendete_E-Mail_Aktivitäten", Id = OutgoingEmailConfigInformationId, Visible = true, Max = 3 };
            Call = new ItemUnit {Name = "Aktivitäten_mit_letzten_Anruf", Id = CallConfigInformationId, Visible = true, Max = 3 };
            Calendar = new ItemUnit {Name = "Termine", Id = AppointmentConfigInformationId, Visible = true, Max = 3 };
            Note = new ItemUnit {Name = "Notizen", Id = NoteConfigInformationId, Visible = true, Max = 3 };
            Task = new ItemUnit {Name = "Aufgaben", Id = TaskConfigInformationId, Visible = true, Max = 3 };
            Opportunity = new ItemUnit {Name = "Verkaufschancen", Id = OpportunityConfigInformationId, Visible = true, Max = 3 };
            Invoice = new ItemUnit {Name = "Rechnungen", Id = InvoiceConfigInformationId, Visible = true, Max = 3 };
            Waybill = new ItemUnit {Name = "Lieferscheine", Id = WaybillConfigInformationId, Visible = true, Max = 3 };
            Ticket = new ItemUnit {Name = "Helpdesk_Tickets", Id = TicketConfigInformationId, Visible = true, Max = 3 };
            SMS = new ItemUnit {Name = "Kurznachrichten_Aktivitäten", Id = SMSConfigInformationId, Visible = true, Max = 3 };

            // Resolved when the singleton is first built, so ServerProvider.Server must already be
            // available at that moment.
            userSettingDB = ServerProvider.Server.UserSettingDB;
        }

        /// <summary>
        /// Reads each unit's key from the setting store in a fixed sequence. A null result leaves
        /// the current object (the default or an earlier load) in place; otherwise the stored XML
        /// replaces the whole object. One try covers every read. If the Project read throws, for
        /// example, Details and CustomFields are already replaced, while Project and all later
        /// units keep their previous values.
        /// </summary>
        public void LoadConfig()
        {
            try
            {
                var setting = UserSettingDB.Get(DetailConfigInformationId);
                if (setting != null)
                    Details = setting.Value.FromXml<GeneralUnit>();
                var customFieldsSetting = UserSettingDB.Get(CustomFieldConfigInformationId);
                if (customFieldsSetting != null)
                    CustomFields = customFieldsSetting.Value.FromXml<GeneralUnit>();
                var projectSetting = UserSettingDB.Get(ProjectConfigInformationId);
                if (projectSetting != null)
                    Project = projectSetting.Value.FromXml<GeneralUnit>();
                // Category is stored under ConfigInformationId, and SaveConfig writes it under the
                // same key.
                var categorySetting = UserSettingDB.Get(ConfigInformationId);
                if (categorySetting != null)
                    Category = categorySetting.Value.FromXml<GeneralUnit>();
                var sharingSetting = UserSettingDB.Get(SharingConfigInformationId);
                if (sharingSetting != null)
                    Sharing = sharingSetting.Value.FromXml<GeneralUnit>();

                var incomingEmailSetting = UserSettingDB.Get(IncomingEmailConfigInformationId);
                if (incomingEmailSetting != null)
                    IncomingEmail = incomingEmailSetting.Value.FromXml<ItemUnit>();
                var outgoingEmailSetting = UserSettingDB.Get(OutgoingEmailConfigInformationId);
                if (outgoingEmailSetting != null)
                    OutgoingEmail = outgoingEmailSetting.Value.FromXml<ItemUnit>();
                var callSetting = UserSettingDB.Get(CallConfigInformationId);
                if (callSetting != null)
                    Call = callSetting.Value.FromXml<ItemUnit>();
                // Calendar is read under AppointmentConfigInformationId, matching the key
                // SaveConfig uses.
                var calendarSetting = UserSettingDB.Get(AppointmentConfigInformationId);
                if (calendarSetting != null)
                    Calendar = calendarSetting.Value.FromXml<ItemUnit>();
                var noteSetting = UserSettingDB.Get(NoteConfigInformationId);
                if (noteSetting != null)
                    Note = noteSetting.Value.FromXml<ItemUnit>();
                var taskSetting = UserSettingDB.Get(TaskConfigInformationId);
                if (taskSetting != null)
                    Task = taskSetting.Value.FromXml<ItemUnit>();
                var opportunitySetting = UserSettingDB.Get(OpportunityConfigInformationId);
                if (opportunitySetting != null)
                    Opportunity = opportunitySetting.Value.FromXml<ItemUnit>();
                var invoiceSetting = UserSettingDB.Get(InvoiceConfigInformationId);
                if (invoiceSetting != null)
                    Invoice = invoiceSetting.Value.FromXml<ItemUnit>();
                var waybillSetting = UserSettingDB.Get(WaybillConfigInformationId);
                if (waybillSetting != null)
                    Waybill = waybillSetting.Value.FromXml<ItemUnit>();
                var ticketSetting = UserSettingDB.Get(TicketConfigInformationId);
                if (ticketSetting != null)
                    Ticket = ticketSetting.Value.FromXml<ItemUnit>();
                var smsSetting = UserSettingDB.Get(SMSConfigInformationId);
                if (smsSetting != null)
                    SMS = smsSetting.Value.FromXml<ItemUnit>();
            }
            catch (Exception ex)
            {
                // The exception is only logged, never rethrown, so callers cannot tell a partial
                // load from a full one.
                logger.LogError(ex, "使用非统一化格式读取数据发生异常");
            }
        }

        /// <summary>
        /// Writes each non-null unit as XML under its key, in the same sequence LoadConfig reads
        /// them. A null unit is skipped, and its stored value is left untouched. There is no try
        /// here, so an exception from SaveOrUpdate ends the method and leaves the remaining units
        /// unsaved.
        /// </summary>
        public void SaveConfig()
        {
            if (Details != null)
            {
                // Global.Global.LoginUserId is read at save time, so the settings go to whichever
                // user is logged in when SaveConfig runs.
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = DetailConfigInformationId,
                    Value = Details.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (CustomFields != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = CustomFieldConfigInformationId,
                    Value = CustomFields.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Project != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = ProjectConfigInformationId,
                    Value = Project.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Category != null)
            {
                // Uses the same ConfigInformationId key that LoadConfig reads Category from, which
                // keeps the round trip consistent.
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = ConfigInformationId,
                    Value = Category.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Sharing != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = SharingConfigInformationId,
                    Value = Sharing.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (IncomingEmail != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = IncomingEmailConfigInformationId,
                    Value = IncomingEmail.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (OutgoingEmail != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = OutgoingEmailConfigInformationId,
                    Value = OutgoingEmail.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Call != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = CallConfigInformationId,
                    Value = Call.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Calendar != null)
            {
                // Written under AppointmentConfigInformationId, the key LoadConfig reads Calendar
                // from.
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = AppointmentConfigInformationId,
                    Value = Calendar.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Note != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = NoteConfigInformationId,
                    Value = Note.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Task != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = TaskConfigInformationId,
                    Value = Task.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Opportunity != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = OpportunityConfigInformationId,
                    Value = Opportunity.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Invoice != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = InvoiceConfigInformationId,
                    Value = Invoice.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Waybill != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = WaybillConfigInformationId,
                    Value = Waybill.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (Ticket != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = TicketConfigInformationId,
                    Value = Ticket.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }

            if (SMS != null)
            {
                UserSetting userSetting = new UserSetting()
                {
                    UserId = Global.Global.LoginUserId,
                    Key = SMSConfigInformationId,
                    Value = SMS.ToXml()
                };

                UserSettingDB.SaveOrUpdate(userSetting);
            }
        }

        /// <summary>
        /// Returns only the visible general units, sorted by ascending Order. All five fields must
        /// be non-null, because Visible is read without a check. OrderBy is stable, so equal Orders
        /// keep the listing sequence. With Project.Order set to 2 and the other defaults unchanged,
        /// the Orders are 1, 2, 2, 4, 5, and CustomFields still comes before Project.
        /// </summary>
        public IList<GeneralUnit> GetVisibleUnitList()
        {
            var units = new List<GeneralUnit>();
            if (Details.Visible)
                units.Add(Details);
            if (CustomFields.Visible)
                units.Add(CustomFields);
            if (Project.Visible)
                units.Add(Project);
            if (Category.Visible)
                units.Add(Category);
            if (Sharing.Visible)
                units.Add(Sharing);

            // ToList runs the sort at once, so later Order edits do not reorder the returned list.
            return units.OrderBy(t => t.Order).ToList();
        }

        /// <summary>
        /// Returns all five general units, visible or not. The OrderBy is deferred: the five
        /// references are fixed when this method runs, but their Order values are read each time
        /// the result is enumerated. Order edits made afterwards show up in the result, while a
        /// unit that LoadConfig later replaces does not.
        /// </summary>
        public IEnumerable<GeneralUnit> GetGeneralUnitsList()
        {
            var units = new List<GeneralUnit>
                        {
                            Details,
                            CustomFields,
                            Project,
                            Category,
                            Sharing
                        }.OrderBy(t => t.Order);
            return units;
        }

        /// <summary>
        /// Returns all eleven item units regardless of Visible, in this fixed sequence rather than
        /// field declaration order: Note comes before Calendar and Opportunity before Task. An
        /// entry is null if its public field was set to null.
        /// </summary>
        public IEnumerable<ItemUnit> GetItemUnitsList()
        {
            var units = new List<ItemUnit>
                        {
                            IncomingEmail,
                            OutgoingEmail,
                            Call,
                            Note,
                            Calendar,
                            Opportunity,
                            Task,
                            Invoice,
                            Waybill,
                            Ticket,
                            SMS
                        };
            return units;
        }
    }

    /// <summary>
    /// Serializable settings holder for one general section, which LoadConfig and SaveConfig
    /// round-trip as XML. Its Order drives sorting in ContactSummaryConfig.
    /// </summary>
    [Serializable]
    public class GeneralUnit
    {
        private string id;

        private string name;

        private bool visible;

        private int order;

        private int max;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        public int Order { get => order; set => order = value; }
        public int Max { get => max; set => max = value; }

        /// <summary>
        /// Returning Name makes list displays show the section name; the result is null if Name was
        /// never set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Same shape as GeneralUnit but without Order; item lists keep the sequence set by
    /// GetItemUnitsList.
    /// </summary>
    [Serializable]
    public class ItemUnit
    {
        private string id;

        private string name;

        private bool visible;

        private int max;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        public int Max { get => max; set => max = value; }

        /// <summary>
        /// Returns Name for display, or null if it was never set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Serializable holder that pairs a folder's EntryId and FolderPath with its FolderType.
    /// </summary>
    [Serializable]
    public class SyncFolder
    {
        private string entryId;

        private string folderPath;

        private FolderType folderType;

        public string EntryId
        {
            get { return entryId; }
            set { entryId = value; }
        }

        public string FolderPath
        {
            get { return folderPath; }
            set { folderPath = value; }
        }

        public FolderType FolderType
        {
            get { return folderType; }
            set { folderType = value; }
        }
    }
}
