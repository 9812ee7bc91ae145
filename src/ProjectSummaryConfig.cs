/*
 * Keeps per-user layout settings for a project summary view and a roster filter, each as a lazily
 * created shared instance. ProjectSummaryConfig starts from built-in defaults for six general
 * units and five item units. LoadConfig replaces any unit whose key is found in the user-setting
 * store with the stored XML deserialized. SaveConfig writes each non-null unit back as XML under
 * the same key, tagged with the logged-in user id, and the list methods hand the units to display
 * code, general units sorted by Order. RosterFilter follows the same load and save pattern with
 * two boolean flags stored as text, so callers are expected to run LoadConfig after InstanceOf to
 * swap defaults for stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// The setting keys used in LoadConfig and SaveConfig are the same strings as the default
    /// units' Id values, e.g. the Contact field is stored under "LinkedContacts" and Company under
    /// "LinkedCompanies"; renaming one side without the other breaks the round trip.
    /// </summary>
    public class ProjectSummaryConfig : IClientConfig
    {
        /// <summary>
        /// Only LoadConfig writes to this logger; SaveConfig lets its exceptions reach the caller.
        /// </summary>
        private static readonly ILogger Logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        //Two column display
        public readonly bool UseTwoColumns;
        /// <summary>
        /// These unit fields are public and get replaced wholesale by LoadConfig, so a reference a
        /// caller took before loading keeps pointing at the old default object.
        /// </summary>
        public GeneralUnit Details;
        public GeneralUnit CustomFields;
        public GeneralUnit Category;
        public GeneralUnit Sharing;
        public GeneralUnit Contact;
        public GeneralUnit Company;
        /// <summary>
        /// Item units carry no Order here, so GetItemUnitsList returns them in its own fixed
        /// listing order rather than sorted.
        /// </summary>
        public ItemUnit IncomingEmail;
        public ItemUnit Calendar;
        public ItemUnit Note;
        public ItemUnit Task;
        public ItemUnit Opportunity;

        /// <summary>
        /// The field initializer runs before the constructor body, and the private constructor is
        /// reached only through InstanceOf, so the store is looked up once for the shared instance.
        /// </summary>
        private readonly Access.Proxy.IUserSettingDB _userSettingDb = Access.Proxy.ServerProvider.Server.UserSettingDB;

        //Singleton implementations
        private static ProjectSummaryConfig _instance;
        /// <summary>
        /// Guards creation so that concurrent first calls to InstanceOf still produce a single
        /// instance.
        /// </summary>
        private static readonly object LockObject = new object();

        //Instance the type
        public static ProjectSummaryConfig InstanceOf()
        {
            // The first call creates and caches the instance through the ?? assignment; every
            // later call returns the cached one.
            lock (LockObject)
                return _instance ?? (_instance = new ProjectSummaryConfig());
        }

        /// <summary>
        /// Sets defaults only and touches no storage; Order values 1 to 5 and 7 decide display
        /// position, so Sharing sorts last and Details first.
        /// </summary>
        private ProjectSummaryConfig()
        {
            // UseTwoColumns is readonly and assigned only here, so every instance reports true.
            UseTwoColumns = true;

            //Details unit
            Details = new GeneralUnit
            {
                Name = "ProjectSummary.Detail",
                Id = "Details",
                Visible = true,
                Order = 1,
                Max = int.MinValue
            };

            //Custom fields unit
            CustomFields = new GeneralUnit
            {
                Name = "ProjectSummary.CustomFields",
                Id = "CustomFields",
                Visible = true,
                Order = 2,
                Max = int.MinValue
            };

            //Category unit
            Category = new GeneralUnit
            {
                Name = "ProjectSummary.Category",
                Id = "Category",
                Visible = true,
                Order = 3,
                Max = 5
            };

            //Contact unit
            Contact = new GeneralUnit
            {
                Name = "ProjectSummary.LinkedContactList",
                Id = "LinkedContacts",
                Visible = true,
                Order = 4,
                Max = 10
            };

            //Company unit
            Company = new GeneralUnit
            {
                Name = "ProjectSummary.LinkedCompanyList",
                Id = "LinkedCompanies",
                Visible = true,
                Order = 5,
                Max = 10
            };

            //Category unit
            Category = new GeneralUnit
            {
                Name = "ProjectSummary.Category",
                Id = "Category",
                Visible = true,
                Order = 3,
                Max = 5
            };

            //Sharing unit
            Sharing = new GeneralUnit
            {
                Name = "ProjectSummary.Sharing",
                Id = "Sharing",
                Visible = true,
                Order = 7,
                Max = int.MinValue
            };

            //Mail unit
            IncomingEmail = new ItemUnit
            {
                Name = "ProjectSummary.IncomingEmail",
                Id = "IncomingEmail",
                Visible = true,
                Max = 3
            };

            //Calendar unit
            Calendar = new ItemUnit
            {
                Name = "ProjectSummary.Calendar",
                Id = "Calendar",
                Visible = true,
                Max = 3
            };

            //Note unit
            Note = new ItemUnit
            {
                Name = "ProjectSummary.Note",
                Id = "Note",
                Visible = true,
                Max = 3
            };

            //Task unit
            Task = new ItemUnit
            {
                Name = "ProjectSummary.Task",
                Id = "Task",
                Visible = true,
                Max = 3
            };

            //Opportunity unit
            Opportunity = new ItemUnit
            {
                Name = "ProjectSummary.Opportunity",
                Id = "Opportunity",
                Visible = true,
                Max = 3
            };
        }

        //Loading config
        public void LoadConfig()
        {
            // A single try covers all eleven reads, so an exception on one key stops the rest:
            // units read before it keep their loaded values and units after it keep whatever they
            // held before.
            try
            {
                //Details
                UserSetting si = _userSettingDb.Get("Details");
                // A missing setting leaves the current value, normally the constructor default, in
                // place.
                if (si != null)
                {
                    Details = XmlDataClass.FromXml<GeneralUnit>(si.Value);
                }

                //CustomFields
                var sc = _userSettingDb.Get("CustomFields");
                if (sc != null)
                {
                    CustomFields = XmlDataClass.FromXml<GeneralUnit>(sc.Value);
                }

                //Category
                var ss = _userSettingDb.Get("Category");
                if (ss != null)
                {
                    Category = XmlDataClass.FromXml<GeneralUnit>(ss.Value);
                }

                //LinkedContacts
                var sm = _userSettingDb.Get("LinkedContacts");
                if (sm != null)
                {
                    Contact = XmlDataClass.FromXml<GeneralUnit>(sm.Value);
                }

                //LinkedCompanies
                var mail = _userSettingDb.Get("LinkedCompanies");
                if (mail != null)
                {
                    Company = XmlDataClass.FromXml<GeneralUnit>(mail.Value);
                }

                //Sharing
                var sharing = _userSettingDb.Get("Sharing");
                if (sharing != null)
                {
                    Sharing = XmlDataClass.FromXml<GeneralUnit>(sharing.Value);
                }

                //IncomingEmail
                var mailItem = _userSettingDb.Get("IncomingEmail");
                if (mailItem != null)
                {
                    IncomingEmail = XmlDataClass.FromXml<ItemUnit>(mailItem.Value);
                }

                //Calendar
                var calendarItem = _userSettingDb.Get("Calendar");
                if (calendarItem != null)
                {
                    Calendar = XmlDataClass.FromXml<ItemUnit>(calendarItem.Value);
                }

                //Note
                var noteItem = _userSettingDb.Get("Note");
                if (noteItem != null)
                {
                    Note = XmlDataClass.FromXml<ItemUnit>(noteItem.Value);
                }

                //Task
                var taskItem = _userSettingDb.Get("Task");
                if (taskItem != null)
                {
                    Task = XmlDataClass.FromXml<ItemUnit>(taskItem.Value);
                }

                //Opportunity
                var opportunityItem = _userSettingDb.Get("Opportunity");
                if (opportunityItem != null)
                {
                    Opportunity = XmlDataClass.FromXml<ItemUnit>(opportunityItem.Value);
                }
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so the caller cannot tell a partial load from
                // a full one.
                Logger.LogError(e, "Error occurred while loading project summary config");
            }
        }

        //存储配置
        public void SaveConfig()
        {
            //Details
            if (Details != null)
            {
                // The user id is read at save time, so settings are written for whoever is logged
                // in when SaveConfig runs.
                var si = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "Details",
                    Value = XmlDataClass.ToXml(Details)
                };
                // There is no try here; if this write throws, none of the later units are saved.
                _userSettingDb.SaveOrUpdate(si);
            }

            //CustomFields
            if (CustomFields != null)
            {
                // A null unit is skipped entirely, so whatever was stored before for its key is
                // left unchanged.
                var sc = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "CustomFields",
                    Value = XmlDataClass.ToXml(CustomFields)
                };
                _userSettingDb.SaveOrUpdate(sc);
            }

            //Category
            if (Category != null)
            {
                var ss = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "Category",
                    Value = XmlDataClass.ToXml(Category)
                };
                _userSettingDb.SaveOrUpdate(ss);
            }

            //LinkedContacts
            if (Contact != null)
            {
                var sm = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "LinkedContacts",
                    Value = XmlDataClass.ToXml(Contact)
                };
                _userSettingDb.SaveOrUpdate(sm);
            }

            //LinkedCompanies
            if (Company != null)
            {
                var mail = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "LinkedCompanies",
                    Value = XmlDataClass.ToXml(Company)
                };
                _userSettingDb.SaveOrUpdate(mail);
            }

            //Sharing
            if (Sharing != null)
            {
                var sharing = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "Sharing",
                    Value = XmlDataClass.ToXml(Sharing)
                };
                _userSettingDb.SaveOrUpdate(sharing);
            }

            //IncomingEmail
            if (IncomingEmail != null)
            {
                var mailItem = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "IncomingEmail",
                    Value = XmlDataClass.ToXml(IncomingEmail)
                };
                _userSettingDb.SaveOrUpdate(mailItem);
            }

            //Calendar
            if (Calendar != null)
            {
                var calendarItem = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "Calendar",
                    Value = XmlDataClass.ToXml(Calendar)
                };
                _userSettingDb.SaveOrUpdate(calendarItem);
            }

            //Note
            if (Note != null)
            {
                var noteItem = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "Note",
                    Value = XmlDataClass.ToXml(Note)
                };
                _userSettingDb.SaveOrUpdate(noteItem);
            }

            //Task
            if (Task != null)
            {
                var taskItem = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "Task",
                    Value = XmlDataClass.ToXml(Task)
                };
                _userSettingDb.SaveOrUpdate(taskItem);
            }

            //Opportunity
            if (Opportunity != null)
            {
                var opportunityItem = new UserSetting
                {
                    UserId = Client.Global.Global.LoginUserId,
                    Key = "Opportunity",
                    Value = XmlDataClass.ToXml(Opportunity)
                };
                _userSettingDb.SaveOrUpdate(opportunityItem);
            }
        }

        //Get visible list
        public IList<GeneralUnit> GetVisibleUnitList()
        {
            // Reads Visible on each general unit without a null check, so all six must be
            // non-null. With default values and Category hidden, the result is Details(1),
            // CustomFields(2), LinkedContacts(4), LinkedCompanies(5), Sharing(7).
            var ls = new List<GeneralUnit>();
            if (Details.Visible)
            {
                ls.Add(Details);
            }

            if (CustomFields.Visible)
            {
                ls.Add(CustomFields);
            }

            if (Category.Visible)
            {
                ls.Add(Category);
            }

            if (Contact.Visible)
            {
                ls.Add(Contact);
            }

            if (Company.Visible)
            {
                ls.Add(Company);
            }
            
            if (Sharing.Visible)
            {
                ls.Add(Sharing);
            }


            // OrderBy is a stable sort, so units that share an Order value keep the order in which
            // they were added above.
            return ls.OrderBy(t => t.Order).ToList();
        }

        //Get all GeneralUnit
        public IEnumerable<GeneralUnit> GetGeneralUnitsList()
        {
            // Includes hidden units as well. The list captures the current field references now,
            // but the sort runs only when the result is enumerated, so Order changes made before
            // enumeration affect the result.
            return new List<GeneralUnit>
            {
                Details,
                CustomFields,
                Category,
                Contact,
                Company,
                Sharing
            }.OrderBy(t => t.Order);
        }

        //Get item configuration list
        public IEnumerable<ItemUnit> GetItemUnitsList()
        {
            // Returned unsorted in this exact sequence, which differs from the field declaration
            // order: IncomingEmail, Note, Calendar, Opportunity, Task.
            return new List<ItemUnit>
            {
                IncomingEmail,
                Note,
                Calendar,
                Opportunity,
                Task
            };
        }
    }

    /// <summary>
    /// Get relevant configuration information (Mandatory)
    /// 获取相关配置信息(强制)
    /// </summary>
    public class RosterFilter : IClientConfig
    {
        /// <summary>
        /// Backing field for CreatedByMe; the property adds no logic of its own.
        /// </summary>
        private bool _createdByMe;
        /// <summary>
        /// Get/Set whether "Created By Me" is enabled 
        /// 获取/设置 是否开启"由我创建"
        /// </summary>
        public bool CreatedByMe
        {
            get => _createdByMe;
            set => _createdByMe = value;
        }

        /// <summary>
        /// Backing field for SharedWithMe, read and written only through the property.
        /// </summary>
        private bool _sharedWithMe;
        /// <summary>
        /// Get/Set whether "Shared With Me" is enabled 
        /// 获取/设置 是否开启"有人共享"
        /// </summary>
        public bool SharedWithMe
        {
            get => _sharedWithMe;
            set => _sharedWithMe = value;
        }

        /// <summary>
        /// Each RosterFilter instance looks up the store when it is constructed, including
        /// instances made directly through the public constructor.
        /// </summary>
        private readonly Access.Proxy.IUserSettingDB _userSettingDb = Access.Proxy.ServerProvider.Server.UserSettingDB;

        //Singleton implementations
        //单例的实现
        private static RosterFilter _instance;
        private static readonly object LockObject = new object();

        //Instance the type
        //实例化类型
        public static RosterFilter InstanceOf()
        {
            // Same lazy creation as ProjectSummaryConfig, written as an explicit null check inside
            // the lock.
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new RosterFilter();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Public, unlike ProjectSummaryConfig's constructor, so code can build separate instances
        /// beside the shared one; both flags default to true.
        /// </summary>
        public RosterFilter()
        {
            CreatedByMe = true;
            SharedWithMe = true;
        }

        //Loading config
        public void LoadConfig()
        {
            // Unlike ProjectSummaryConfig.LoadConfig there is no try block here, so a store
            // exception reaches the caller.
            var createBy = _userSettingDb.Get("CreatedByMe");
            if (createBy != null)
            {
                // TryParse accepts "True" or "false" in any letter case, and on unparseable text
                // it returns false and sets the out value to false; a stored "yes" therefore turns
                // the flag off instead of keeping the default true.
                bool.TryParse(createBy.Value, out var reminderType);
                CreatedByMe = reminderType;
            }
            
            // A missing key leaves the flag at its current value, true by default.
            var sharedBy = _userSettingDb.Get("SharedWithMe");
            if (sharedBy != null)
            {
                bool.TryParse(sharedBy.Value, out var reminderType);
                SharedWithMe = reminderType;
            }
        }

        //Save configuration
        public void SaveConfig()
        {
            // bool.ToString writes "True" or "False", which the TryParse calls in LoadConfig read
            // back unchanged.
            _userSettingDb.SaveOrUpdate(new UserSetting
            {
                Key = "CreatedByMe",
                Value = CreatedByMe.ToString(),
                UserId = Client.Global.Global.LoginUserId,
            });
            
            // Written as a separate call after CreatedByMe, so if the first write throws this one
            // never runs.
            _userSettingDb.SaveOrUpdate(new UserSetting
            {
                Key = "SharedWithMe",
                Value = SharedWithMe.ToString(),
                UserId = Client.Global.Global.LoginUserId,
            });
        }
    }
}
