/*
 * Holds the user's layout settings for a company summary view: six general units that carry an
 * Order and eleven item units, each given a name, key, visibility flag and Max. InstanceOf builds
 * one shared instance with hard-coded defaults. LoadConfig overwrites each unit for which the
 * user-setting store has an XML entry under that unit's key. SaveConfig writes every non-null unit
 * back as XML under the same key for the logged-in user. GetVisibleUnitList, GetGeneralUnitsList
 * and GetItemUnitsList give callers the current units as ordered sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Implements IClientConfig through LoadConfig and SaveConfig; the constructor is private, so
    /// InstanceOf is the only way to obtain an object.
    /// </summary>
    public class CompanySummaryConfig : IClientConfig
    {
        /// <summary>
        /// The logger's category is the declaring type found by reflection when the type
        /// initialises, which is CompanySummaryConfig; only the catch block in LoadConfig uses it.
        /// </summary>
        private static readonly ILogger Logger = PELDEBEX.Utils.Common.AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Set to true in the constructor and readonly; neither LoadConfig nor SaveConfig touches
        /// it, so it is never read from or written to the user-setting store.
        /// </summary>
        public readonly bool UseTwoColumns;

        /// <summary>
        /// General units carry an Order, which GetVisibleUnitList and GetGeneralUnitsList sort by.
        /// These public fields are replaced wholesale by LoadConfig, so a caller holding a value
        /// taken before loading keeps the old one.
        /// </summary>
        public GeneralUnit Details;
        public GeneralUnit CustomFields;
        public GeneralUnit Project;
        public GeneralUnit Category;
        public GeneralUnit Contact;
        public GeneralUnit Sharing;

        /// <summary>
        /// Item units set no Order, so GetItemUnitsList alone fixes their sequence; they are loaded
        /// and saved the same way as the general units.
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
        /// Captured from ServerProvider.Server once in the constructor, so ServerProvider.Server
        /// must be available before the first InstanceOf call, and a later change to it is not seen
        /// by this instance.
        /// </summary>
        private readonly IUserSettingDB UserSettingDB;

        /// <summary>
        /// Created lazily under lockHelper and kept for the life of the process; nothing here
        /// resets it.
        /// </summary>
        private static CompanySummaryConfig instance;
        private static readonly object lockHelper = new object();

        /// <summary>
        /// Both the null check and the creation happen inside the lock, so concurrent first calls
        /// yield one object. The constructor does not call LoadConfig, so a fresh instance holds
        /// only the defaults until a caller loads it.
        /// </summary>
        public static CompanySummaryConfig InstanceOf()
        {
            lock (lockHelper)
            {
                return instance ?? (instance = new CompanySummaryConfig());
            }
        }

        /// <summary>
        /// Sets the values each unit keeps when the store has no entry for it. Each unit's Id
        /// string equals the key that LoadConfig reads and SaveConfig writes for that unit, so
        /// changing an Id here without changing both methods leaves stored settings unmatched.
        /// </summary>
        private CompanySummaryConfig()
        {
            UseTwoColumns = true;

            // Details, CustomFields and Sharing default to Max = int.MinValue, while Project,
            // Category and Contact default to a positive Max; Orders 1 to 6 give the default
            // sequence of the general units.
            Details = new GeneralUnit
            {
                Name = "Details",
                Id = "9926cfa1-0784-466b-8935-a52b2929d84c",
                Visible = true,
                Order = 1,
                Max = int.MinValue
            };

            CustomFields = new GeneralUnit
            {
                Name = "User Defined Fields",
                Id = "1F8048D9-43C0-442e-B9A9-08379B294666",
                Visible = true,
                Order = 2,
                Max = int.MinValue
            };

            Project = new GeneralUnit
            {
                Name = "Project History",
                Id = "86F386A6-AC19-48BB-B366-C5F9466AF79D",
                Visible = true,
                Order = 3,
                Max = 5
            };

            Category = new GeneralUnit
            {
                Name = "Category",
                Id = "006C38D1-AA6A-4A0C-BAE7-8CBEED989736",
                Visible = true,
                Order = 4,
                Max = 5
            };

            Contact = new GeneralUnit
            {
                Name = "Contact List",
                Id = "131c8be6-c1b2-41b4-ae80-5ed06dcd8ae7",
                Visible = true,
                Order = 5,
                Max = 10

            };

            Sharing = new GeneralUnit
            {
                Name = "Access Rights",
                Id = "a610b6d1-700e-4946-a168-8b385086be1e",
                Visible = true,
                Order = 6,
                Max = int.MinValue
            };

            // Every item unit defaults to visible with Max = 3 and no Order.
            IncomingEmail = new ItemUnit
            {
                Name = "Incoming Email",
                Id = "cb1cb8e1-3388-4ca5-979f-9fe2e2a0a434",
                Visible = true,
                Max = 3
            };

            OutgoingEmail = new ItemUnit
            {
                Name = "Sent Email",
                Id = "4a2c486c-1c9f-44c3-b2a7-880d06a89bd2",
                Visible = true,
                Max = 3
            };

            Call = new ItemUnit
            {
                Name = "Call",
                Id = "0105fab8-804b-4f81-9071-40396aaf2888",
                Visible = true,
                Max = 3,
            };

            Calendar = new ItemUnit
            {
                Name = "Appointment",
                Id = "d9c86e24-202c-4380-9664-107881f3c2ed",
                Visible = true,
                Max = 3
            };

            Note = new ItemUnit
            {
                Name = "Notes",
                Id = "48F11F28-CFEE-4a3d-9D86-70C2F0A38346",
                Visible = true,
                Max = 3
            };

            Task = new ItemUnit
            {
                Name = "Task",
                Id = "e3c8c222-d851-4f5d-83fb-bf0fec7096c4",
                Visible = true,
                Max = 3
            };

            Opportunity = new ItemUnit
            {
                Name = "Opportunity",
                Id = "312DA325-CA72-4C38-B9F4-5A66ABA88316",
                Visible = true,
                Max = 3
            };

            Invoice = new ItemUnit
            {
                Name = "Invoice",
                Id = "093DC56A-5348-4169-A6EF-062AE6BB8DB0",
                Visible = true,
                Max = 3
            };

            Waybill = new ItemUnit
            {
                Name = "Waybill",
                Id = "512B41EB-E57E-4b04-80BD-EA60911E3B42",
                Visible = true,
                Max = 3
            };

            Ticket = new ItemUnit
            {
                Name = "Ticket",
                Id = "0DFA587C-58A1-4463-8518-0E390D1C6788",
                Visible = true,
                Max = 3
            };
            
            SMS = new ItemUnit()
            {
                Name = "SMS",
                Id = "FD084F41-E303-48b4-B87D-0D58BD537A6C",
                Visible = true,
                Max = 3
            };
            UserSettingDB = ServerProvider.Server.UserSettingDB;
        }

        /// <summary>
        /// Restores the units in the sequence their fields are declared. If Get returns null, the
        /// unit keeps its current value, which is the constructor default on a fresh instance. If
        /// an entry exists, the whole unit is replaced by the object FromXml builds from the stored
        /// text. All reads share one try block, so if any Get or FromXml throws, units already
        /// processed keep their loaded values, the rest keep their previous ones, and the exception
        /// is only logged.
        /// </summary>
        public void LoadConfig()
        {
            try
            {
                // Get is called with the key alone; the user id appears only on the saving side.
                var Summary_Details = UserSettingDB.Get("9926cfa1-0784-466b-8935-a52b2929d84c");
                if (Summary_Details != null)
                {
                    Details = PELDEBEX.Utils.Common.XmlDataClass.FromXml<GeneralUnit>(Summary_Details.Value);
                }

                var Summary_CustomeFieldsGroups = UserSettingDB.Get("1F8048D9-43C0-442e-B9A9-08379B294666");
                if (Summary_CustomeFieldsGroups != null)
                {
                    CustomFields = PELDEBEX.Utils.Common.XmlDataClass.FromXml<GeneralUnit>(Summary_CustomeFieldsGroups.Value);
                }

                var Summary_Project = UserSettingDB.Get("86F386A6-AC19-48BB-B366-C5F9466AF79D");
                if (Summary_Project != null)
                {
                    Project = PELDEBEX.Utils.Common.XmlDataClass.FromXml<GeneralUnit>(Summary_Project.Value);
                }

                var Summary_Category = UserSettingDB.Get("006C38D1-AA6A-4A0C-BAE7-8CBEED989736");
                if (Summary_Category != null)
                {
                    Category = PELDEBEX.Utils.Common.XmlDataClass.FromXml<GeneralUnit>(Summary_Category.Value);
                }

                var Summary_Contact = UserSettingDB.Get("131c8be6-c1b2-41b4-ae80-5ed06dcd8ae7");
                if (Summary_Contact != null)
                {
                    Contact = PELDEBEX.Utils.Common.XmlDataClass.FromXml<GeneralUnit>(Summary_Contact.Value);
                }


                var Summary_Sharing = UserSettingDB.Get("a610b6d1-700e-4946-a168-8b385086be1e");
                if (Summary_Sharing != null)
                {
                    Sharing = PELDEBEX.Utils.Common.XmlDataClass.FromXml<GeneralUnit>(Summary_Sharing.Value);
                }

                var Summary_Incoming_Email = UserSettingDB.Get("cb1cb8e1-3388-4ca5-979f-9fe2e2a0a434");
                if (Summary_Incoming_Email != null)
                {
                    IncomingEmail = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Incoming_Email.Value);
                }

                var Summary_Sent_Email = UserSettingDB.Get("4a2c486c-1c9f-44c3-b2a7-880d06a89bd2");
                if (Summary_Sent_Email != null)
                {
                    OutgoingEmail = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Sent_Email.Value);
                }

                var Summary_Calls = UserSettingDB.Get("0105fab8-804b-4f81-9071-40396aaf2888");
                if (Summary_Calls != null)
                {
                    Call = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Calls.Value);
                }

                var Summary_Calendar = UserSettingDB.Get("d9c86e24-202c-4380-9664-107881f3c2ed");
                if (Summary_Calendar != null)
                {
                    Calendar = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Calendar.Value);
                }

                var Summary_Note = UserSettingDB.Get("48F11F28-CFEE-4a3d-9D86-70C2F0A38346");
                if (Summary_Note != null)
                {
                    Note = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Note.Value);
                }

                var Summary_Task = UserSettingDB.Get("e3c8c222-d851-4f5d-83fb-bf0fec7096c4");
                if (Summary_Task != null)
                {
                    Task = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Task.Value);
                }

                var Summary_Opportunity = UserSettingDB.Get("312DA325-CA72-4C38-B9F4-5A66ABA88316");
                if (Summary_Opportunity != null)
                {
                    Opportunity = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Opportunity.Value);
                }

                var Summary_Invoice = UserSettingDB.Get("093DC56A-5348-4169-A6EF-062AE6BB8DB0");
                if (Summary_Invoice != null)
                {
                    Invoice = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Invoice.Value);
                }

                var Summary_Waybill = UserSettingDB.Get("512B41EB-E57E-4b04-80BD-EA60911E3B42");
                if (Summary_Waybill != null)
                {
                    Waybill = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Waybill.Value);
                }

                var Summary_Ticket = UserSettingDB.Get("0DFA587C-58A1-4463-8518-0E390D1C6788");
                if (Summary_Ticket != null)
                {
                    Ticket = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_Ticket.Value);
                }

                var Summary_SMS = UserSettingDB.Get("FD084F41-E303-48b4-B87D-0D58BD537A6C");
                if (Summary_SMS != null)
                {
                    SMS = PELDEBEX.Utils.Common.XmlDataClass.FromXml<ItemUnit>(Summary_SMS.Value);
                }
            }
            catch (Exception ex)
            {
                // Because the exception is caught here, a failure while reading does not reach the
                // caller and a partly loaded configuration stays in place.
                Logger.LogError(ex, "Configuration settings are not found while reading local stored configuration.");
            }
        }

        /// <summary>
        /// Writes each non-null unit as XML under the key matching its constructor Id, tagged with
        /// Global.Global.LoginUserId read at each write. There is no try block, so an exception
        /// from ToXml or SaveOrUpdate stops the method with earlier units saved and later ones not.
        /// A unit set to null is skipped, leaving any entry already stored for it untouched.
        /// </summary>
        public void SaveConfig()
        {
            if (Details != null)
            {
                // This key must stay identical to the one LoadConfig reads for Details, or a saved
                // value would not be found on the next load.
                UserSetting Summary_Details = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "9926cfa1-0784-466b-8935-a52b2929d84c",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Details)
                };
                // SaveOrUpdate is called once per unit, so a full save makes up to seventeen
                // separate store calls.
                UserSettingDB.SaveOrUpdate(Summary_Details);
            }

            if (CustomFields != null)
            {
                UserSetting Summary_CustomFields = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "1F8048D9-43C0-442e-B9A9-08379B294666",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(CustomFields)
                };
                UserSettingDB.SaveOrUpdate(Summary_CustomFields);
            }

            if (Project != null)
            {
                UserSetting Summary_Project = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "86F386A6-AC19-48BB-B366-C5F9466AF79D",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Project)
                };
                UserSettingDB.SaveOrUpdate(Summary_Project);
            }

            if (Category != null)
            {
                UserSetting Summary_Category = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "006C38D1-AA6A-4A0C-BAE7-8CBEED989736",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Category)
                };
                UserSettingDB.SaveOrUpdate(Summary_Category);
            }

            if (Contact != null)
            {
                UserSetting Summary_Contact = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "131c8be6-c1b2-41b4-ae80-5ed06dcd8ae7",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Contact)
                };
                UserSettingDB.SaveOrUpdate(Summary_Contact);
            }

            if (Sharing != null)
            {
                UserSetting Summary_Sharing = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "a610b6d1-700e-4946-a168-8b385086be1e",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Sharing)
                };
                UserSettingDB.SaveOrUpdate(Summary_Sharing);
            }

            if (IncomingEmail != null)
            {
                UserSetting Summary_Incoming_Email = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "cb1cb8e1-3388-4ca5-979f-9fe2e2a0a434",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(IncomingEmail)
                };
                UserSettingDB.SaveOrUpdate(Summary_Incoming_Email);
            }

            if (OutgoingEmail != null)
            {
                UserSetting Summary_Sent_Email = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "4a2c486c-1c9f-44c3-b2a7-880d06a89bd2",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(OutgoingEmail)
                };
                UserSettingDB.SaveOrUpdate(Summary_Sent_Email);
            }

            if (Call != null)
            {
                UserSetting Summary_Call = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "0105fab8-804b-4f81-9071-40396aaf2888",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Call)
                };
                UserSettingDB.SaveOrUpdate(Summary_Call);
            }

            if (Calendar != null)
            {
                UserSetting Summary_Calendar = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "d9c86e24-202c-4380-9664-107881f3c2ed",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Calendar)
                };
                UserSettingDB.SaveOrUpdate(Summary_Calendar);
            }

            if (Note != null)
            {
                UserSetting Summary_Note = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "48F11F28-CFEE-4a3d-9D86-70C2F0A38346",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Note)
                };
                UserSettingDB.SaveOrUpdate(Summary_Note);
            }

            if (Task != null)
            {
                UserSetting Summary_Task = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "e3c8c222-d851-4f5d-83fb-bf0fec7096c4",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Task)
                };
                UserSettingDB.SaveOrUpdate(Summary_Task);
            }

            if (Opportunity != null)
            {
                UserSetting Summary_Opportunity = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "312DA325-CA72-4C38-B9F4-5A66ABA88316",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Opportunity)
                };
                UserSettingDB.SaveOrUpdate(Summary_Opportunity);
            }

            if (Invoice != null)
            {
                UserSetting Summary_Invoice = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "093DC56A-5348-4169-A6EF-062AE6BB8DB0",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Invoice)
                };
                UserSettingDB.SaveOrUpdate(Summary_Invoice);
            }

            if (Waybill != null)
            {
                UserSetting Summary_Waybill = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "512B41EB-E57E-4b04-80BD-EA60911E3B42",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Waybill)
                };
                UserSettingDB.SaveOrUpdate(Summary_Waybill);
            }

            if (Ticket != null)
            {
                UserSetting Summary_Ticket = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "0DFA587C-58A1-4463-8518-0E390D1C6788",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(Ticket)
                };
                UserSettingDB.SaveOrUpdate(Summary_Ticket);
            }

            // SMS is the last unit written; adding a unit takes a matching block here, in
            // LoadConfig and in the constructor, plus an entry in the relevant list method.
            if (SMS != null)
            {
                UserSetting Summary_SMS = new UserSetting
                {
                    UserId = Global.Global.LoginUserId,
                    Key = "FD084F41-E303-48b4-B87D-0D58BD537A6C",
                    Value = PELDEBEX.Utils.Common.XmlDataClass.ToXml(SMS)
                };
                UserSettingDB.SaveOrUpdate(Summary_SMS);
            }
        }

        /// <summary>
        /// Get visible general unit list in order
        /// </summary>
        public IList<GeneralUnit> GetVisibleUnitList()
        {
            // A new list is built on each call, so adding or removing entries in the result does
            // not change which units the configuration holds.
            List<GeneralUnit> UnitList = new List<GeneralUnit>();

            // Requires all six general units to be set, since Visible is read on each without a
            // null check.
            if (Details.Visible) UnitList.Add(Details);
            if (CustomFields.Visible) UnitList.Add(CustomFields);
            if (Project.Visible) UnitList.Add(Project);
            if (Category.Visible) UnitList.Add(Category);
            if (Contact.Visible) UnitList.Add(Contact);
            if (Sharing.Visible) UnitList.Add(Sharing);

            // OrderBy is a stable sort, so units with equal Order keep the Details-to-Sharing
            // sequence above; for example, if a loaded Category also has Order 1, the result
            // starts Details, Category. ToList sorts immediately rather than on enumeration.
            return UnitList.OrderBy(t => t.Order).ToList();
        }

        /// <summary>
        /// Get general unit list in order
        /// </summary>
        public IEnumerable<GeneralUnit> GetGeneralUnitsList()
        {
            // Hidden units are included here, unlike in GetVisibleUnitList.
            var generalUnits = new List<GeneralUnit>
            {
                Details,
                CustomFields,
                Project,
                Category,
                Contact,
                Sharing
            };

            // The sort is deferred: it runs when the result is enumerated, reading each unit's
            // Order at that time, while the set of units is the one captured when this method was
            // called. Ties keep the list sequence above.
            return generalUnits.OrderBy(i => i.Order);
        }

        public IEnumerable<ItemUnit> GetItemUnitsList()
        {
            // With no Order on item units, this fixed sequence is the only ordering; Note comes
            // before Calendar and Opportunity before Task, unlike the field declarations.
            // Visibility is not filtered here.
            return new List<ItemUnit>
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
        }
    }
}
