/*
 * Holds one shared, process-wide set of nine project field label settings, each a
 * FieldLabelConfig, and moves them to and from the server settings store as XML, one setting key
 * per field. InstanceOf creates the single instance lazily with default entries. LoadConfig then
 * replaces each entry whose key has a stored value and sets every entry's Name from the resource
 * strings. SaveConfig writes every non-null entry back under the same key, and
 * GetProjectFieldsList hands callers the current entries in a fixed order. Each field's default Id
 * equals the key used to load and save it.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public class ProjectFieldsConfig : IClientConfig
    {
        /// <summary>
        /// Created once, when the type is initialized, with the declaring type found by reflection,
        /// so the log category is this class.
        /// </summary>
        private static readonly ILogger _logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// Public fields, not properties, so any caller can replace an entry, including with null;
        /// SaveConfig checks for null, but LoadConfig does not.
        /// </summary>
        public FieldLabelConfig NameField;
        public FieldLabelConfig TicketIDField;
        public FieldLabelConfig TypeField;
        public FieldLabelConfig CategoriesField;
        public FieldLabelConfig StatusField;
        public FieldLabelConfig PriorityField;
        public FieldLabelConfig StartDateField;
        public FieldLabelConfig EndDateField;
        public FieldLabelConfig CompleteField;

        // Server settings database interface
        private readonly IServerSettingDB _serverSettingDB= ServerProvider.Server.ServerSettingDB;

        // Singleton instance
        private static ProjectFieldsConfig _ptFieldConfig = null;
        /// <summary>
        /// Guards the lazy creation in InstanceOf so that concurrent first calls still produce
        /// exactly one instance.
        /// </summary>
        private static readonly object ptLock = new object();

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance, and every caller
        /// shares its fields. The settings store is read from ServerProvider when this first call
        /// constructs the object, not when the type loads.
        /// </summary>
        public static ProjectFieldsConfig InstanceOf()
        {
            lock (ptLock)
            {
                return _ptFieldConfig ??= new ProjectFieldsConfig();
            }
        }

        // Constructor
        private ProjectFieldsConfig()
        {
            // Defaults used until LoadConfig finds a stored value for a key; every field starts
            // visible, and its Id matches its storage key.
            NameField = new FieldLabelConfig
            {
                Id = "ProjectNameField",
                DisplayName = "",
                IsVisible = true
            };
            TicketIDField = new FieldLabelConfig
            {
                Id = "ProjectTicketIDField",
                DisplayName = "",
                IsVisible = true
            };
            TypeField = new FieldLabelConfig
            {
                Id = "ProjectTypeField",
                DisplayName = "",
                IsVisible = true
            };
            CategoriesField = new FieldLabelConfig
            {
                Id = "ProjectCategoriesField",
                DisplayName = "",
                IsVisible = true
            };
            StatusField = new FieldLabelConfig
            {
                Id = "ProjectStatusField",
                DisplayName = "",
                IsVisible = true
            };
            PriorityField = new FieldLabelConfig
            {
                Id = "ProjectPriorityField",
                DisplayName = "",
                IsVisible = true
            };
            StartDateField = new FieldLabelConfig
            {
                Id = "ProjectStartDateField",
                DisplayName = "",
                IsVisible = true
            };
            EndDateField = new FieldLabelConfig
            {
                Id = "ProjectEndDateField",
                DisplayName = "",
                IsVisible = true
            };
            CompleteField = new FieldLabelConfig
            {
                Id = "ProjectCompleteField",
                DisplayName = "",
                IsVisible = true
            };
        }

        /// <summary>
        /// Builds a new list on each call, in a fixed order from name to complete. The entries are
        /// the config's own objects, so changing an entry's properties changes the shared config.
        /// Replacing a list slot does not. A list taken before LoadConfig keeps pointing at the
        /// replaced objects.
        /// </summary>
        public IEnumerable<FieldLabelConfig> GetProjectFieldsList()
        {
            var ProjectFieldList = new List<FieldLabelConfig>()
                    {
                        NameField,
                        TicketIDField,
                        TypeField,
                        CategoriesField,
                        StatusField,
                        PriorityField,
                        StartDateField,
                        EndDateField,
                        CompleteField
                    };

            return ProjectFieldList;
        }

        /// <summary>
        /// Reads the nine keys in order and swaps in a deserialized object for each key with a
        /// non-null value, leaving the default for missing keys. Any exception stops the method at
        /// that point: fields already read keep their new values, later ones keep their old values,
        /// and no Name is set.
        /// </summary>
        public void LoadConfig()
        {
            try
            {
                var ServerSetting = _serverSettingDB.Get("ProjectNameField");
                // A null setting or a null Value both count as not stored; any other value,
                // including malformed XML, goes to FromXml.
                if (ServerSetting?.Value != null)
                {
                    NameField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectTicketIDField");
                if (ServerSetting?.Value != null)
                {
                    TicketIDField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectTypeField");
                if (ServerSetting?.Value != null)
                {
                    TypeField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectCategoriesField");
                if (ServerSetting?.Value != null)
                {
                    CategoriesField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectStatusField");
                if (ServerSetting?.Value != null)
                {
                    StatusField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectPriorityField");
                if (ServerSetting?.Value != null)
                {
                    PriorityField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectStartDateField");
                if (ServerSetting?.Value != null)
                {
                    StartDateField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectEndDateField");
                if (ServerSetting?.Value != null)
                {
                    EndDateField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                ServerSetting = _serverSettingDB.Get("ProjectCompleteField");
                if (ServerSetting?.Value != null)
                {
                    CompleteField = XmlDataClass.FromXml<FieldLabelConfig>(ServerSetting.Value);
                }

                // Runs after loading, so the resource text replaces whatever Name the stored XML
                // held. It is reapplied on every load, and it throws if any field is null at this
                // point.
                NameField.Name = Global.Properties.Resources.General_ProjectName;
                TicketIDField.Name = Global.Properties.Resources.General_ProjectID;
                TypeField.Name = Global.Properties.Resources.General_Type;
                CategoriesField.Name = Global.Properties.Resources.General_Categories;
                StatusField.Name = Global.Properties.Resources.General_Status;
                PriorityField.Name = Global.Properties.Resources.General_Priority;
                StartDateField.Name = Global.Properties.Resources.General_StartDate;
                EndDateField.Name = Global.Properties.Resources.General_EndDate;
                CompleteField.Name = Global.Properties.Resources.General_DueDate;

            }
            catch (System.Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell a failed load from a
                // successful one except by the values left behind.
                _logger.LogError(ex, "Failed to retrieve ProjectFields Configuration");
            }
        }

        /// <summary>
        /// Each non-null field is serialized whole and saved with a separate SaveOrUpdate call.
        /// Exceptions are not caught here, so a failure leaves earlier keys written and later ones
        /// unchanged.
        /// </summary>
        public void SaveConfig()
        {
            // A null field is skipped rather than deleted, so the stored value for that key stays
            // as it was.
            if (NameField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectNameField",
                    Value = XmlDataClass.ToXml(NameField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (TicketIDField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectTicketIDField",
                    Value = XmlDataClass.ToXml(TicketIDField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (TypeField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectTypeField",
                    Value = XmlDataClass.ToXml(TypeField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (CategoriesField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectCategoriesField",
                    Value = XmlDataClass.ToXml(CategoriesField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (StatusField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectStatusField",
                    Value = XmlDataClass.ToXml(StatusField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (PriorityField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectPriorityField",
                    Value = XmlDataClass.ToXml(PriorityField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (StartDateField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectStartDateField",
                    Value = XmlDataClass.ToXml(StartDateField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (EndDateField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectEndDateField",
                    Value = XmlDataClass.ToXml(EndDateField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
            if (CompleteField != null)
            {
                var ServerSetting = new PELDEBEX.ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectCompleteField",
                    Value = XmlDataClass.ToXml(CompleteField)
                };
                _serverSettingDB.SaveOrUpdate(ServerSetting);
            }
        }
    }
}
