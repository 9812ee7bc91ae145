/*
 * Holds the label and visibility settings for twenty-five waybill item fields and moves them to
 * and from the server's setting store as XML. One shared instance is handed out by InstanceOf, and
 * it takes the server's setting store when it is built, so the server provider must be ready
 * before the first call. LoadConfig reads each field's stored setting by its key, swaps in the
 * parsed object when one exists, and then assigns fixed Name values. SaveConfig writes every
 * non-null field back under the same key. GetWaybillItemFieldsList exposes the current field
 * objects in one fixed order, so it reflects a load only when it is called after that load.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Implements IClientConfig. Each public FieldLabelConfig field is both the in-memory value
    /// and, through its WaybillItemFieldNames constant, the key of one stored setting. Adding a
    /// field means touching the initializers, the list, the reads and Name assignments in
    /// LoadConfig, and the writes in SaveConfig.
    /// </summary>
    public class WaybillItemFieldsConfig : IClientConfig
    {
        /// <summary>
        /// The logger is tied to the declaring type, found through reflection when the class is
        /// initialized. Only the catch block in LoadConfig uses it.
        /// </summary>
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Each default below uses the setting key as Id, an empty DisplayName and IsVisible true,
        /// and leaves Name unset. A default survives only for a field with no stored value, because
        /// LoadConfig replaces the whole object when it finds one.
        /// </summary>
        public FieldLabelConfig Company = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Company,
            DisplayName = "",
            IsVisible = true
        };
        
        /// <summary>
        /// The fields are public and assignable, so callers can edit or replace them directly.
        /// SaveConfig writes whatever each field holds at the moment it runs.
        /// </summary>
        public FieldLabelConfig Contact = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Contact,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig Address = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Address,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig City = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.City,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig PostalCode = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.PostalCode,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig Phone = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Phone,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig PriceCode = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.PriceCode,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig AddressSuite = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.AddressSuite,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig ServiceType = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.ServiceType,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig PackageType = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.PackageType,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig NumberOfPieces = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.NumberOfPieces,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig TotalWeight = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.TotalWeight,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig CallTime = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.CallTime,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig AvailableDate = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.AvailableDate,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig AvailableTime = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.AvailableTime,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig DeliveryAvailable = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.DeliveryAvailable,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig DeliveryTime = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.DeliveryTime,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig Created = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Created,
            DisplayName = "",
            IsVisible = true
        };
        
        /// <summary>
        /// Discount, Taxes and the later Tax are separate fields, each with its own key. LoadConfig
        /// labels the last two "Taxes" and "Tax".
        /// </summary>
        public FieldLabelConfig Discount = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Discount,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig Taxes = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Taxes,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig WeightCharges = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.WeightCharges,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig SurchargeRate = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.SurchargeRate,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig SubTotal = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.SubTotal,
            DisplayName = "",
            IsVisible = true
        };
        
        public FieldLabelConfig Tax = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Tax,
            DisplayName = "",
            IsVisible = true
        };
        
        /// <summary>
        /// Total is the last of the twenty-five fields. It is also last in the list, in the reads
        /// of LoadConfig and in the writes of SaveConfig, and all of those follow this declaration
        /// order.
        /// </summary>
        public FieldLabelConfig Total = new FieldLabelConfig
        {
            Id = WaybillItemFieldNames.Total,
            DisplayName = "",
            IsVisible = true
        };
        
        /// <summary>
        /// This store is captured once, when the private constructor runs the field initializers.
        /// ServerProvider.Server must therefore already be set when InstanceOf first builds the
        /// instance. If the server is later replaced, this instance keeps using the store it read
        /// here.
        /// </summary>
        private readonly IServerSettingDB mServerSettingDB = ServerProvider.Server.ServerSettingDB;

        /// <summary>
        /// This read-only alias serves every Get in LoadConfig and every SaveOrUpdate in
        /// SaveConfig.
        /// </summary>
        private IServerSettingDB ServerSettingDB => mServerSettingDB;

        /// <summary>
        /// The lazily created single instance stays null until the first InstanceOf call.
        /// </summary>
        private static WaybillItemFieldsConfig mInstanceOfWaybillItemFieldsConfig;
        /// <summary>
        /// This private lock object is used only by InstanceOf.
        /// </summary>
        private static readonly object SyncLock = new object();

        /// <summary>
        /// Returns the one shared instance and creates it on first use. It does not call
        /// LoadConfig, so a fresh instance holds the field defaults until a caller loads it.
        /// </summary>
        public static WaybillItemFieldsConfig InstanceOf()
        {
            lock (SyncLock)
            {
                // The null-coalescing assignment runs under the lock, so two threads calling at
                // the same moment still build only one instance. The lock covers creation only,
                // not later LoadConfig or SaveConfig calls or field edits.
                return mInstanceOfWaybillItemFieldsConfig ??= new WaybillItemFieldsConfig();
            }
        }

        /// <summary>
        /// The constructor is private so that InstanceOf is the only way to get an instance. The
        /// field initializers, including the capture of the setting store, run as part of it.
        /// </summary>
        private WaybillItemFieldsConfig()
        {
        }

        /// <summary>
        /// Builds a new list on each call, filled with whatever the fields hold at that moment. A
        /// field that LoadConfig reassigns afterwards is not reflected in a list built earlier.
        /// </summary>
        public IEnumerable<FieldLabelConfig> GetWaybillItemFieldsList()
        {
            // This order is the order callers see. Of the twenty-five entries, Company is at index
            // 0, Phone at index 5 and Total at index 24. A field holding null would appear as a
            // null entry.
            return new List<FieldLabelConfig>
            {
                Company,
                Contact,
                Address,
                City,
                PostalCode,
                Phone,
                PriceCode,
                AddressSuite,
                ServiceType,
                PackageType,
                NumberOfPieces,
                TotalWeight,
                CallTime,
                AvailableDate,
                AvailableTime,
                DeliveryAvailable,
                DeliveryTime,
                Created,
                Discount,
                Taxes,
                WeightCharges,
                SurchargeRate,
                SubTotal,
                Tax,
                Total
            };
        }

        /// <summary>
        /// Refreshes every field from the setting store and then assigns each field's Name. For
        /// each key, a stored setting with a non-null Value replaces the field with the object
        /// parsed from that XML. A missing setting or a null Value leaves the current object in
        /// place. For example, if only the Phone key holds XML with IsVisible false, Phone becomes
        /// that parsed object, the other twenty-four keep their current objects, and all
        /// twenty-five then get their Name.
        /// </summary>
        public void LoadConfig()
        {
            // One try covers all reads and the Name assignments. If any Get or parse throws, the
            // error is logged and the method returns: fields already replaced keep their new
            // objects, the rest keep their earlier ones, and no Name is assigned in that call. For
            // example, a failure at City leaves Company, Contact and Address loaded and City
            // through Total unchanged.
            try
            {
                // Загрузка полей накладной из базы данных
                var serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Company);
                // The null-conditional check skips both a missing setting and one whose Value is
                // null. A non-null Value of any content, even an empty one, is still passed to
                // FromXml.
                if (serverSetting?.Value != null)
                {
                    // The field is replaced by a new object, not updated in place, so whatever the
                    // stored XML carries takes over. Nothing here checks that the parsed Id
                    // matches the key it was read under.
                    Company = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                // The same local variable is reused for each key. Every block below repeats this
                // read, check and replace pattern with its own WaybillItemFieldNames constant.
                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Contact);
                if (serverSetting?.Value != null)
                {
                    Contact = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Address);
                if (serverSetting?.Value != null)
                {
                    Address = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.City);
                if (serverSetting?.Value != null)
                {
                    City = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.PostalCode);
                if (serverSetting?.Value != null)
                {
                    PostalCode = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Phone);
                if (serverSetting?.Value != null)
                {
                    Phone = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.PriceCode);
                if (serverSetting?.Value != null)
                {
                    PriceCode = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.AddressSuite);
                if (serverSetting?.Value != null)
                {
                    AddressSuite = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.ServiceType);
                if (serverSetting?.Value != null)
                {
                    ServiceType = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.PackageType);
                if (serverSetting?.Value != null)
                {
                    PackageType = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.NumberOfPieces);
                if (serverSetting?.Value != null)
                {
                    NumberOfPieces = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.TotalWeight);
                if (serverSetting?.Value != null)
                {
                    TotalWeight = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.CallTime);
                if (serverSetting?.Value != null)
                {
                    CallTime = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.AvailableDate);
                if (serverSetting?.Value != null)
                {
                    AvailableDate = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.AvailableTime);
                if (serverSetting?.Value != null)
                {
                    AvailableTime = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.DeliveryAvailable);
                if (serverSetting?.Value != null)
                {
                    DeliveryAvailable = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.DeliveryTime);
                if (serverSetting?.Value != null)
                {
                    DeliveryTime = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Created);
                if (serverSetting?.Value != null)
                {
                    Created = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Discount);
                if (serverSetting?.Value != null)
                {
                    Discount = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Taxes);
                if (serverSetting?.Value != null)
                {
                    Taxes = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.WeightCharges);
                if (serverSetting?.Value != null)
                {
                    WeightCharges = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.SurchargeRate);
                if (serverSetting?.Value != null)
                {
                    SurchargeRate = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.SubTotal);
                if (serverSetting?.Value != null)
                {
                    SubTotal = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Tax);
                if (serverSetting?.Value != null)
                {
                    Tax = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }

                // Total is read last. Reaching the Name assignments below means all twenty-five
                // reads finished without an exception.
                serverSetting = ServerSettingDB.Get(WaybillItemFieldNames.Total);
                if (serverSetting?.Value != null)
                {
                    Total = XmlDataClass.FromXml<FieldLabelConfig>(serverSetting.Value);
                }
                
                // Names are assigned after all reads, so they override any Name carried in the
                // stored XML. Each field gets the same fixed label on every load, whether its
                // object came from storage or from its default. These assignments expect every
                // field to be non-null at this point.
                Company.Name = "Company";
                Contact.Name = "Contact";
                Address.Name = "Address";
                City.Name = "City";
                // Some labels differ from the field name, such as "Postal Code" with a space and
                // "Service" for ServiceType. Label text is fixed here and never read from storage.
                PostalCode.Name = "Postal Code";
                Phone.Name = "Phone";
                PriceCode.Name = "Price Code";
                AddressSuite.Name = "Address suite";
                ServiceType.Name = "Service";
                PackageType.Name = "Package Type";
                NumberOfPieces.Name = "Number Of Pieces";
                TotalWeight.Name = "Total Weight";
                CallTime.Name = "Call Time";
                AvailableDate.Name = "Available Date";
                AvailableTime.Name = "Available Time";
                DeliveryAvailable.Name = "Delivery Available";
                DeliveryTime.Name = "Delivery Time";
                Created.Name = "Created";
                Discount.Name = "Discount";
                Taxes.Name = "Taxes";
                WeightCharges.Name = "Weight Charges";
                SurchargeRate.Name = "Surcharge Rate";
                SubTotal.Name = "Sub Total";
                Tax.Name = "Tax";
                Total.Name = "Total";
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a caller cannot tell from the call whether
                // loading finished. The instance stays usable, holding a mix of loaded and earlier
                // values.
                Logger.LogError(ex, "Error loading WaybillItemFieldsConfig");
            }
        }

        /// <summary>
        /// Writes each non-null field as XML under its WaybillItemFieldNames key through
        /// SaveOrUpdate, in the same order as the reads in LoadConfig, so a later load reads back
        /// what was written here. There is no try block: an exception from serializing or saving
        /// reaches the caller, and this method does nothing to undo the fields written before it.
        /// </summary>
        public void SaveConfig()
        {
            // A null field is skipped, which leaves whatever is already stored under its key
            // unchanged.
            if (Company != null)
            {
                // Only Key and Value are set on the new ServerSetting. Whether an existing entry
                // is updated or a new one added is left to SaveOrUpdate.
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Company,
                    Value = XmlDataClass.ToXml(Company)
                };
                // Each field is saved by its own call, so one save touches at most twenty-five
                // keys.
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            // Contact and every block after it repeat this null check, build and save step with
            // their own key.
            if (Contact != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Contact,
                    Value = XmlDataClass.ToXml(Contact)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (Address != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Address,
                    Value = XmlDataClass.ToXml(Address)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (City != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.City,
                    Value = XmlDataClass.ToXml(City)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (PostalCode != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.PostalCode,
                    Value = XmlDataClass.ToXml(PostalCode)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (Phone != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Phone,
                    Value = XmlDataClass.ToXml(Phone)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (PriceCode != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.PriceCode,
                    Value = XmlDataClass.ToXml(PriceCode)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (AddressSuite != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.AddressSuite,
                    Value = XmlDataClass.ToXml(AddressSuite)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (ServiceType != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.ServiceType,
                    Value = XmlDataClass.ToXml(ServiceType)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (PackageType != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.PackageType,
                    Value = XmlDataClass.ToXml(PackageType)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (NumberOfPieces != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.NumberOfPieces,
                    Value = XmlDataClass.ToXml(NumberOfPieces)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (TotalWeight != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.TotalWeight,
                    Value = XmlDataClass.ToXml(TotalWeight)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (CallTime != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.CallTime,
                    Value = XmlDataClass.ToXml(CallTime)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (AvailableDate != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.AvailableDate,
                    Value = XmlDataClass.ToXml(AvailableDate)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (AvailableTime != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.AvailableTime,
                    Value = XmlDataClass.ToXml(AvailableTime)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (DeliveryAvailable != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.DeliveryAvailable,
                    Value = XmlDataClass.ToXml(DeliveryAvailable)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (DeliveryTime != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.DeliveryTime,
                    Value = XmlDataClass.ToXml(DeliveryTime)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (Created != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Created,
                    Value = XmlDataClass.ToXml(Created)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (Discount != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Discount,
                    Value = XmlDataClass.ToXml(Discount)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (Taxes != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Taxes,
                    Value = XmlDataClass.ToXml(Taxes)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (WeightCharges != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.WeightCharges,
                    Value = XmlDataClass.ToXml(WeightCharges)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (SurchargeRate != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.SurchargeRate,
                    Value = XmlDataClass.ToXml(SurchargeRate)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (SubTotal != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.SubTotal,
                    Value = XmlDataClass.ToXml(SubTotal)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            if (Tax != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Tax,
                    Value = XmlDataClass.ToXml(Tax)
                };
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }

            // Total is written last, matching its place as the last read in LoadConfig.
            if (Total != null)
            {
                ServerSetting serverSetting = new ServerSetting()
                {
                    Key = WaybillItemFieldNames.Total,
                    Value = XmlDataClass.ToXml(Total)
                };
                // Saving neither reloads the fields nor reassigns Name, so the in-memory objects
                // stay exactly as they were before the call.
                ServerSettingDB.SaveOrUpdate(serverSetting);
            }
        }
    }
}
