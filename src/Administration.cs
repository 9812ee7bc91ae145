/*
 * Loads and saves administrator-wide settings through the server's settings store: required
 * fields, connector values and linking permissions. Administration is a lock-guarded singleton.
 * Its constructor puts empty lists in the static properties, LoadConfig replaces them with what
 * the store holds and fills in linking defaults, and SaveConfig writes each non-null list back
 * under its key. Required fields and connectors travel as XML, and linking as JSON.
 * AdministrationSettings<T> is a list in which T's own equality picks the slot. Adding an equal
 * item replaces the existing entry, and reading an absent key appends a copy of it.
 */
using System;
using System.Linq;
using System.Reflection;

using Microsoft.Extensions.Logging;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Json;

namespace PELDEBEX.Client.Config
{
    public class Administration: IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        private readonly IClientImpl m_server;
        /// <summary>
        /// These backing fields are static, so the lists are shared by the whole process. The
        /// singleton only fills and saves them.
        /// </summary>
        private static AdministrationSettings<MandatoryField> m_mandatoryFields;
        private static AdministrationSettings<Connector> m_connector;
        private static Administration _instance;
        private static readonly object LockObject = new object();
        private static AdministrationSettings<Linking> m_linkingSettings;

        public static AdministrationSettings<MandatoryField> MandatoryFields
        {
            get => m_mandatoryFields;

            private set => m_mandatoryFields = value;
        }

        public static AdministrationSettings<Connector> Connector
        {
            get => m_connector;

            private set => m_connector = value;
        }

        public static AdministrationSettings<Linking> LinkingSettings
        {
            get => m_linkingSettings;

            private set => m_linkingSettings = value;
        }

        /// <summary>
        /// The instance is created on the first call, inside the lock, so concurrent first calls
        /// get the same object.
        /// </summary>
        public static Administration InstanceOf()
        {
            lock (LockObject)
            {
                return _instance ?? (_instance = new Administration());
            }
        }

        private Administration()
        {
            // The server is taken once here and used by every later load and save.
            m_server = ServerProvider.Server;
            // Starting with empty lists keeps the static properties non-null even if LoadConfig is
            // never called or fails early.
            MandatoryFields = new AdministrationSettings<MandatoryField>();
            Connector = new AdministrationSettings<Connector>();
            LinkingSettings = new AdministrationSettings<Linking>();
        }

        public void LoadConfig()
        {
            try
            {
                // Each setting is read on its own. A missing row or a null Value leaves the
                // current list in place, either the constructor's empty list or the result of an
                // earlier load.
                var serverSetting = m_server.ServerSettingDB.Get(ServerSetting.MandatoryFields);
                if (serverSetting != null && serverSetting.Value != null)
                {
                    // All three reads share one try block, so a deserialization error here also
                    // skips the connector and linking reads.
                    MandatoryFields = XmlDataClass.FromXml<AdministrationSettings<MandatoryField>>(serverSetting.Value);
                }

                serverSetting = m_server.ServerSettingDB.Get(ServerSetting.Connector);
                if (serverSetting != null && serverSetting.Value != null)
                {
                    Connector = XmlDataClass.FromXml<AdministrationSettings<Connector>>(serverSetting.Value);
                }

                serverSetting = m_server.ServerSettingDB.Get(ServerSetting.LinkingSettings);
                if (serverSetting != null && serverSetting.Value != null)
                {
                    // This checks the raw JSON text, before parsing, for the marker, ignoring
                    // case. A result of -1 means the marker is absent.
                    var v = serverSetting.Value.IndexOf("ShareInformation", StringComparison.OrdinalIgnoreCase);
                    // A null parse result becomes an empty list, so the defaults check below still
                    // runs on it.
                    LinkingSettings = JsonUtils.FromJson<AdministrationSettings<Linking>>(serverSetting.Value) ?? new AdministrationSettings<Linking>();
                    // Without the marker, both project-sharing entries are forced to allowed, and
                    // are added if absent. For example, stored JSON holding only
                    // AllowShareCompanysContacts ends up with three entries.
                    if (v == -1)
                    {
                        // The indexer adds a copy of the shared static entry when missing, so
                        // setting IsAllowed here leaves that static instance as it is.
                        LinkingSettings[Linking.AllowShareProjectContacts].IsAllowed = true;
                        LinkingSettings[Linking.AllowShareProjectCompanies].IsAllowed = true;
                    }
                }

                // This also runs when nothing was stored, because the constructor's list is empty.
                // A first load then gives all six entries with IsAllowed true. If the marker
                // branch above already added two entries, Count is not 0 and this block is
                // skipped.
                if (LinkingSettings != null && LinkingSettings.Values.Count == 0)
                 {
                    LinkingSettings[Linking.AllowShareCompanysContacts].IsAllowed = true;
                    LinkingSettings[Linking.AllowShareContactsCompanies].IsAllowed = true;
                    LinkingSettings[Linking.AllowShareCompanysContactsProject].IsAllowed = true;
                    LinkingSettings[Linking.AllowShareContactsCompaniesProject].IsAllowed = true;
                    LinkingSettings[Linking.AllowShareProjectContacts].IsAllowed = true;
                    LinkingSettings[Linking.AllowShareProjectCompanies].IsAllowed = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. Lists already replaced before the failure keep
                // their new contents.
                Logger.LogError(ex, "Error loading administration module");
            }
        }

        /// <summary>
        /// Each save uses the same key and format that LoadConfig reads. There is no try block, so
        /// a failing save reaches the caller and skips the saves after it.
        /// </summary>
        public void SaveConfig()
        {
            if (MandatoryFields != null)
            {
                var adminSetting = new ServerSetting
                {
                    Key = ServerSetting.MandatoryFields,
                    Value = XmlDataClass.ToXml(MandatoryFields)
                };

                m_server.ServerSettingDB.SaveOrUpdate(adminSetting);
            }

            if (Connector != null)
            {
                var connectorSetting = new ServerSetting
                {
                    Key = ServerSetting.Connector,
                    Value = XmlDataClass.ToXml(Connector)
                };

                m_server.ServerSettingDB.SaveOrUpdate(connectorSetting);
            }

            if (LinkingSettings != null)
            {
                var linkingSetting = new ServerSetting
                {
                    Key = ServerSetting.LinkingSettings,
                    Value = JsonUtils.ToJson(LinkingSettings)
                };

                m_server.ServerSettingDB.SaveOrUpdate(linkingSetting);
            }
        }
    }

    /// <summary>
    /// An ordered list of T where equality, not reference, decides whether an item is new or
    /// replaces an existing entry.
    /// </summary>
    [Serializable]
    public class AdministrationSettings<T> where T : IEquatable<T>
    {
        private readonly ILogger m_logger;
        private readonly System.Collections.Generic.List<T> m_values;

        /// <summary>
        /// This exposes the live list. Callers can change it directly, which bypasses the
        /// replace-if-equal rule of Add and the indexer.
        /// </summary>
        public System.Collections.Generic.List<T> Values => m_values;

        public AdministrationSettings()
        {
            m_logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
            m_values = new System.Collections.Generic.List<T>();
        }

        /// <summary>
        /// Works as an upsert. An equal entry is overwritten at the same position, otherwise the
        /// item is appended. For example, with [Link(contacts, allowed)], adding Link(contacts,
        /// denied) gives [Link(contacts, denied)].
        /// </summary>
        public void Add(T setting)
        {
            try
            {
                // Contains and IndexOf both use T's Equals, so they find the same slot.
                if (Values.Contains(setting))
                {
                    Values[Values.IndexOf(setting)] = setting;
                }
                else
                {
                    Values.Add(setting);
                }
            }
            catch (Exception e)
            {
                m_logger.LogError(e, "Error adding administration setting");
            }
        }

        /// <summary>
        /// Removes the first entry equal to the argument, which need not be the same object.
        /// </summary>
        public void Remove(T setting)
        {
            try
            {
                if (Values.Contains(setting))
                {
                    Values.Remove(setting);
                }
            }
            catch (Exception e)
            {
                m_logger.LogError(e, "Error removing administration setting");
            }
        }

        public bool Contains(T setting)
        {
            return Values.Contains(setting);
        }

        /// <summary>
        /// Reading an absent key adds a copy of that key object, so a read can grow the list but
        /// never stores the caller's own (possibly shared static) instance.
        /// </summary>
        public T this[T t]
        {
            get
            {
                try
                {
                    if (!Values.Contains(t))
                    {
                        // The copy is made through an XML round trip, so T has to survive XML
                        // serialization. If that fails, the error is logged, nothing is added, and
                        // the lookup below gets index -1, which makes Values throw.
                        Values.Add(XmlDataClass.FromXml<T>(XmlDataClass.ToXml(t)));
                    }
                }
                catch (Exception e)
                {
                    m_logger.LogError(e, "Error getting administration setting");
                }

                // Returns the stored entry, not the key passed in, so setting its properties
                // changes the list's own object.
                return Values[Values.IndexOf(t)];
            }
            // The key in the brackets is not used. The assigned value's own equality picks the
            // slot, with the same upsert as Add.
            set
            {
                try
                {
                    if (Values.Contains(value))
                    {
                        Values[Values.IndexOf(value)] = value;
                    }
                    else
                    {
                        Values.Add(value);
                    }
                }
                catch (Exception e)
                {
                    m_logger.LogError(e, "Error setting administration setting");
                }
            }
        }
    }

    /// <summary>
    /// One sharing permission, identified by its LinkingSetting, with a flag saying whether it is
    /// allowed.
    /// </summary>
    [Serializable]
    public class Linking: IEquatable<Linking>
    {
        /// <summary>
        /// A plain new Linking is allowed and has the enum's default LinkingSetting.
        /// </summary>
        public Linking()
        {
            IsAllowed = true;
        }

        /// <summary>
        /// These are shared mutable instances; the indexer stores a copy of them in a settings
        /// list, so writes to IsAllowed there do not reach the static.
        /// </summary>
        public static Linking AllowShareContactsCompanies = new Linking
                                                            {
                                                                IsAllowed = true,
                                                                LinkingSetting = LinkingSettings.LinkContactsCompanies
                                                            };

        public static Linking AllowShareCompanysContacts = new Linking
                                                           {
                                                               IsAllowed = true,
                                                               LinkingSetting = LinkingSettings.LinkCompanysConatcts
                                                           };

        public static Linking AllowShareContactsCompaniesProject = new Linking
                                                                   {
                                                                       IsAllowed = true,
                                                                       LinkingSetting =
                                                                           LinkingSettings.LinkContactsCompaniesProject
                                                                   };

        public static Linking AllowShareCompanysContactsProject = new Linking
                                                                  {
                                                                      IsAllowed = true,
                                                                      LinkingSetting =
                                                                          LinkingSettings.LinkCompanysConatctsProject
                                                                  };

        public static Linking AllowShareProjectContacts = new Linking
                                                          {
                                                              IsAllowed = true,
                                                              LinkingSetting =
                                                                  LinkingSettings.LinkContactsCategoriesByProject
                                                          };

        public static Linking AllowShareProjectCompanies = new Linking
                                                           {
                                                               IsAllowed = true,
                                                               LinkingSetting =
                                                                   LinkingSettings.LinkCompaniesCategoriesByProject
                                                           };
        public LinkingSettings LinkingSetting {get; set;}
        public bool IsAllowed {get; set;}

        /// <summary>
        /// Equality ignores IsAllowed. An allowed and a denied entry for the same setting are
        /// therefore equal, which is what lets the settings list replace an entry instead of
        /// holding two.
        /// </summary>
        public bool Equals(Linking other)
        {
            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // With a null literal this resolves to the Linking/Linking operator, which checks
            // references before calling Equals, so it does not recurse.
            if (other == null)
            {
                return false;
            }

            return LinkingSetting == other.LinkingSetting;
        }

        public override int GetHashCode()
        {
            // The hash uses LinkingSetting alone, as equality does, so equal entries hash alike.
            return LinkingSetting.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, this))
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            // Requires the exact runtime type, so an instance of a derived type never equals a
            // Linking.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            var other = (Linking)obj;
            return Equals(other);
        }

        /// <summary>
        /// Two nulls are equal, exactly one null is unequal, and otherwise Equals compares
        /// LinkingSetting.
        /// </summary>
        public static bool operator ==(Linking obj1, Linking obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.Equals(obj2);
        }

        public static bool operator !=(Linking obj1, Linking obj2)
        {
            return !(obj1 == obj2);
        }
        /// <summary>
        /// The mixed-type overloads route to Equals(object), so comparing a Linking with an object
        /// of another type gives false.
        /// </summary>
        public static bool operator ==(Linking obj1, Object obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.Equals(obj2);
        }
        public static bool operator !=(Linking obj1, Object obj2)
        {
            return !(obj1 == obj2);
        }
        public static bool operator ==(Object obj1, Linking obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj2.Equals(obj1);
        }

        public static bool operator !=(Object obj1, Linking obj2)
        {
            return !(obj1 == obj2);
        }
    }
}
