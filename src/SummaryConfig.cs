/*
 * Describes which sections of the main form's summary pane are shown, how they are ordered and how
 * many entries each shows, and stores that per user on the server. The constructor builds five
 * GeneralUnit sections with Order 1 to 5 and six ItemUnit sections, all visible. LoadConfig
 * replaces any unit that has a stored setting with one deserialized from XML, and SaveConfig
 * serializes each non-null unit back under the same key. The list methods hand the units to
 * callers, the general ones sorted by Order. Access goes through the singleton returned by
 * instanceOf.
 */
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Utils.Common;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Main Form Summary show pane
    /// </summary>
    public class SummaryConfig : IClientConfig
    {
        /// <summary>
        /// Global config
        /// </summary>
        public GeneralUnit Details;
        /// <summary>
        /// Global config
        /// </summary>
        public GeneralUnit CustomFields;
        /// <summary>
        /// Global config
        /// </summary>
        public GeneralUnit Project;
        /// <summary>
        /// Global config
        /// </summary>
        public GeneralUnit Category;
        /// <summary>
        /// Global config
        /// </summary>
        public GeneralUnit Sharing;

        /// <summary>
        /// item config
        /// </summary>
        public ItemUnit IncomingEmail;
        /// <summary>
        /// item config
        /// </summary>
        public ItemUnit OutgoingEmail;
        /// <summary>
        /// item config
        /// </summary>
        public ItemUnit Calendar;
        /// <summary>
        /// item config
        /// </summary>
        public ItemUnit Note;
        /// <summary>
        /// item config
        /// </summary>
        public ItemUnit Task;
        /// <summary>
        /// item config
        /// </summary>
        public ItemUnit Opportunity;

        /// <summary>
        /// Set once in the constructor and used by LoadConfig and SaveConfig; each unit is stored
        /// as a separate user setting.
        /// </summary>
        private PELDEBEX.Client.Access.Proxy.IUserSettingDB Server { get; set; }

        private static SummaryConfig m_instance = null;
        private static object m_instanceLock = new object();

        /// <summary>
        /// The lock makes the null check and the creation atomic, so threads racing on first use
        /// get one instance; construction reads ServerProvider.Server, so it must be available by
        /// then.
        /// </summary>
        public static SummaryConfig instanceOf()
        {
            lock (m_instanceLock)
            {
                if (m_instance == null)
                    m_instance = new SummaryConfig();
                return m_instance;
            }
        }

        /// <summary>
        /// Not read or written by LoadConfig or SaveConfig, so it starts true each run and any
        /// change lasts only for the process.
        /// </summary>
        public bool UseTwoColumns = true;

        /// <summary>
        /// These are the defaults used until LoadConfig finds stored values. Each Id equals the key
        /// that LoadConfig and SaveConfig use, but those methods use literal strings rather than
        /// the Id field, so changing an Id here does not move where the unit is stored. Project and
        /// Category get Max 3, while Details, CustomFields and Sharing get int.MinValue.
        /// </summary>
        private SummaryConfig()
        {
            //init config
            Details = new GeneralUnit
            {
                Name = "Details",
                Id = "SummaryConfig.Details",
                Visible = true,
                Order = 1,
                Max = int.MinValue
            };
            CustomFields = new GeneralUnit
            {
                Name = "Custom Fields",
                Id = "SummaryConfig.CustomFields",
                Visible = true,
                Order = 2,
                Max = int.MinValue
            };
            Project = new GeneralUnit
            {
                Name = "Projects",
                Id = "SummaryConfig.Project",
                Visible = true,
                Order = 3,
                Max = 3
            };
            Category = new GeneralUnit
            {
                Name = "Categories",
                Id = "SummaryConfig.Category",
                Visible = true,
                Order = 4,
                Max = 3
            };
            Sharing = new GeneralUnit
            {
                Name = "Administration",
                Id = "SummaryConfig.Sharing",
                Visible = true,
                Order = 5,
                Max = int.MinValue
            };
            // No Order is set for the six item units here, and all of them get Max 3.
            IncomingEmail = new ItemUnit
            {
                Name = "Incoming Emails",
                Id = "SummaryConfig.IncomingEmail",
                Visible = true,
                Max = 3
            };
            OutgoingEmail = new ItemUnit
            {
                Name = "Outgoing Emails",
                Id = "SummaryConfig.OutgoingEmail",
                Visible = true,
                Max = 3
            };
            Calendar = new ItemUnit
            {
                Name = "Calendar Items",
                Id = "SummaryConfig.Calendar",
                Visible = true,
                Max = 3
            };
            Note = new ItemUnit
            {
                Name = "Notes",
                Id = "SummaryConfig.Note",
                Visible = true,
                Max = 3
            };
            Task = new ItemUnit
            {
                Name = "Tasks",
                Id = "SummaryConfig.Task",
                Visible = true,
                Max = 3
            };
            Opportunity = new ItemUnit
            {
                Name = "Opportunities",
                Id = "SummaryConfig.Opportunity",
                Visible = true,
                Max = 3
            };

            // If this throws, m_instance stays null, and the next instanceOf call tries
            // construction again.
            Server = ServerProvider.Server.UserSettingDB;
        }

        /// <summary>
        /// A key with no stored setting leaves the current unit unchanged. Any exception is
        /// swallowed by the empty catch and stops the remaining loads. For example, if the Category
        /// XML cannot be parsed, Details, CustomFields and Project hold their loaded values, while
        /// Category and every unit after it keep what they had before.
        /// </summary>
        public void LoadConfig()
        {
            try
            {
                // Get takes only the key; the setting's Value holds the XML text that SaveConfig
                // wrote.
                UserSetting userSetting = Server.Get("SummaryConfig.Details");
                if (userSetting != null)
                    this.Details = XmlDataClass.FromXml<GeneralUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.CustomFields");
                if (userSetting != null)
                    this.CustomFields = XmlDataClass.FromXml<GeneralUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.Project");
                if (userSetting != null)
                    this.Project = XmlDataClass.FromXml<GeneralUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.Category");
                if (userSetting != null)
                    this.Category = XmlDataClass.FromXml<GeneralUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.Sharing");
                if (userSetting != null)
                    this.Sharing = XmlDataClass.FromXml<GeneralUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.IncomingEmail");
                if (userSetting != null)
                    this.IncomingEmail = XmlDataClass.FromXml<ItemUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.OutgoingEmail");
                if (userSetting != null)
                    this.OutgoingEmail = XmlDataClass.FromXml<ItemUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.Calendar");
                if (userSetting != null)
                    this.Calendar = XmlDataClass.FromXml<ItemUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.Note");
                if (userSetting != null)
                    this.Note = XmlDataClass.FromXml<ItemUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.Task");
                if (userSetting != null)
                    this.Task = XmlDataClass.FromXml<ItemUnit>(userSetting.Value);

                userSetting = Server.Get("SummaryConfig.Opportunity");
                if (userSetting != null)
                    this.Opportunity = XmlDataClass.FromXml<ItemUnit>(userSetting.Value);
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Writes every unit under its key for the logged-in user, whether or not it changed; a
        /// null unit is skipped and its stored value is left as it was. Server exceptions are not
        /// caught here, so a failure stops the units that follow.
        /// </summary>
        public void SaveConfig()
        {
            UserSetting userSetting;

            if (Details != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Details";
                userSetting.Value = XmlDataClass.ToXml(this.Details);
                Server.SaveOrUpdate(userSetting);
            }
            if (CustomFields != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.CustomFields";
                userSetting.Value = XmlDataClass.ToXml(this.CustomFields);
                Server.SaveOrUpdate(userSetting);
            }
            if (Project != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Project";
                userSetting.Value = XmlDataClass.ToXml(this.Project);
                Server.SaveOrUpdate(userSetting);
            }
            if (Category != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Category";
                userSetting.Value = XmlDataClass.ToXml(this.Category);
                Server.SaveOrUpdate(userSetting);
            }
            if (Sharing != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Sharing";
                userSetting.Value = XmlDataClass.ToXml(this.Sharing);
                Server.SaveOrUpdate(userSetting);
            }
            if (IncomingEmail != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.IncomingEmail";
                userSetting.Value = XmlDataClass.ToXml(this.IncomingEmail);
                Server.SaveOrUpdate(userSetting);
            }
            if (OutgoingEmail != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.OutgoingEmail";
                userSetting.Value = XmlDataClass.ToXml(this.OutgoingEmail);
                Server.SaveOrUpdate(userSetting);
            }
            if (Calendar != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Calendar";
                userSetting.Value = XmlDataClass.ToXml(this.Calendar);
                Server.SaveOrUpdate(userSetting);
            }
            if (Note != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Note";
                userSetting.Value = XmlDataClass.ToXml(this.Note);
                Server.SaveOrUpdate(userSetting);
            }
            if (Task != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Task";
                userSetting.Value = XmlDataClass.ToXml(this.Task);
                Server.SaveOrUpdate(userSetting);
            }
            if (Opportunity != null)
            {
                userSetting = new UserSetting();
                userSetting.UserId = PELDEBEX.Client.Global.Global.LoginUserId;
                userSetting.Key = "SummaryConfig.Opportunity";
                userSetting.Value = XmlDataClass.ToXml(this.Opportunity);
                Server.SaveOrUpdate(userSetting);
            }
        }

        public bool IsUserRegistry { get { return true; } }

        /// <summary>
        /// Builds the list from the five general units' current Visible flags, dereferencing each
        /// without a null check. OrderBy is deferred and stable: Order values are read when the
        /// result is enumerated, and units with equal Order keep the sequence Details,
        /// CustomFields, Project, Category, Sharing. Example: with the default orders and Project
        /// hidden, the result is Details, CustomFields, Category, Sharing.
        /// </summary>
        public IEnumerable<GeneralUnit> GetVisibleUnitList()
        {
            List<GeneralUnit> units = new List<GeneralUnit>();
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

            return units.OrderBy(t => t.Order);
        }
        /// <summary>
        /// Same ordering as GetVisibleUnitList but without the visibility filter, so hidden units
        /// are included.
        /// </summary>
        public IEnumerable<GeneralUnit> GetGeneralUnitsList()
        {
            List<GeneralUnit> units = new List<GeneralUnit> 
            {
                Details,
                CustomFields,
                Project, 
                Category,
                Sharing
            };

            return units.OrderBy(t => t.Order);
        }
        /// <summary>
        /// Returns a new list in this fixed sequence, which differs from the declaration order
        /// (Note before Calendar, Opportunity before Task); nothing sorts it, and null units are
        /// passed through as they are.
        /// </summary>
        public IEnumerable<ItemUnit> GetItemUnitsList()
        {
            return new List<ItemUnit>
            {
                this.IncomingEmail,
                this.OutgoingEmail,
                this.Note,
                this.Calendar,
                this.Opportunity,
                this.Task
            };
        }
    }
}
