/*
 * Keeps display settings for fourteen ticket fields and stores each one in the server setting
 * store as its own XML value. The single instance starts every field visible with an empty
 * DisplayName, and each field's Id is the same string used as its storage key. LoadConfig replaces
 * a field only when its key holds a value, then gives every field a fixed English Name; SaveConfig
 * writes every non-null field back under its key. GetTicketFieldsList hands out the current fields
 * in a fixed order for display code to walk.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Settings to configure ticket fields
    /// </summary>
    public class TicketFieldsConfig : IClientConfig
    {
        /// <summary>
        /// Used by LoadConfig to record a failed read; SaveConfig has no such handler.
        /// </summary>
        private static readonly ILogger Logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Field: TicketId
        /// </summary>
        public FieldLabelConfig TicketIdField;

        /// <summary>
        /// Field: FirstName
        /// </summary>
        public FieldLabelConfig FirstNameField;

        /// <summary>
        /// Field: LastName
        /// </summary>
        public FieldLabelConfig LastNameField;

        /// <summary>
        /// Field: CompanyName
        /// </summary>
        public FieldLabelConfig CompanyNameField;

        /// <summary>
        /// Field: EmailAddress
        /// </summary>
        public FieldLabelConfig EmailAddressField;

        /// <summary>
        /// Field: PhoneNumber
        /// </summary>
        public FieldLabelConfig PhoneNumberField;

        /// <summary>
        /// Field: TicketStatus
        /// </summary>
        public FieldLabelConfig StatusField;

        /// <summary>
        /// Field: TicketCategory
        /// </summary>
        public FieldLabelConfig CategoryField;

        /// <summary>
        /// Field: Subject
        /// </summary>
        public FieldLabelConfig SubjectField;

        /// <summary>
        /// Field: Message
        /// </summary>
        public FieldLabelConfig MessageField;

        /// <summary>
        /// Field: Links
        /// </summary>
        public FieldLabelConfig LinksField;
       
        /// <summary>
        /// Field: AssignedTo
        /// </summary>
        public FieldLabelConfig AssignedToField;

        /// <summary>
        /// Field: Attachments
        /// </summary>
        public FieldLabelConfig AttachmentsField;
        
        /// <summary>
        /// Field: Replies
        /// </summary>
        public FieldLabelConfig RepliesField;

        /// <summary>
        /// Taken once in the constructor and used only by SaveConfig; LoadConfig reads the store
        /// from ServerProvider on each call.
        /// </summary>
        private readonly IServerSettingDB _serverSettingDB;
        /// <summary>
        /// Shared by every caller; created once and never reset.
        /// </summary>
        private static TicketFieldsConfig _instance;
        /// <summary>
        /// Guards creation of _instance so concurrent first calls build a single object.
        /// </summary>
        private static readonly object SynRoot = new object();

        public static TicketFieldsConfig InstanceOf()
        {
            lock (SynRoot)
            {
                // Creates the instance on first call but does not load it; callers run LoadConfig
                // to pick up stored values.
                return _instance ?? (_instance = new TicketFieldsConfig());
            }
        }

        /// <summary>
        /// Sets defaults only; no stored values are read here.
        /// </summary>
        private TicketFieldsConfig()
        {
            #region Field initialization with default values
            // Each Id equals the literal key LoadConfig and SaveConfig use for that field, here
            // "Config_TicketFields_TicketId", so a rename must change both.
            TicketIdField = new FieldLabelConfig { Id = "Config_TicketFields_TicketId", DisplayName = "", IsVisible = true };
            // Defaults are visible with an empty DisplayName, so before any load every field shows
            // and has no custom label.
            FirstNameField = new FieldLabelConfig { Id = "Config_TicketFields_FirstName", DisplayName = "", IsVisible = true };
            LastNameField = new FieldLabelConfig { Id = "Config_TicketFields_LastName", DisplayName = "", IsVisible = true };
            CompanyNameField = new FieldLabelConfig { Id = "Config_TicketFields_CompanyName", DisplayName = "", IsVisible = true };
            EmailAddressField = new FieldLabelConfig { Id = "Config_TicketFields_EmailAddress", DisplayName = "", IsVisible = true };
            PhoneNumberField = new FieldLabelConfig { Id = "Config_TicketFields_PhoneNumber", DisplayName = "", IsVisible = true };
            StatusField = new FieldLabelConfig { Id = "Config_TicketFields_Status", DisplayName = "", IsVisible = true };
            // The category Id and key carry the word TicketCategory, unlike the member name
            // CategoryField.
            CategoryField = new FieldLabelConfig { Id = "Config_TicketFields_TicketCategory", DisplayName = "", IsVisible = true };
            SubjectField = new FieldLabelConfig { Id = "Config_TicketFields_Subject", DisplayName = "", IsVisible = true };
            MessageField = new FieldLabelConfig { Id = "Config_TicketFields_Message", DisplayName = "", IsVisible = true };
            LinksField = new FieldLabelConfig { Id = "Config_TicketFields_Links", DisplayName = "", IsVisible = true };
            AssignedToField = new FieldLabelConfig { Id = "Config_TicketFields_AssignedTo", DisplayName = "", IsVisible = true };
            AttachmentsField = new FieldLabelConfig { Id = "Config_TicketFields_Attachments", DisplayName = "", IsVisible = true };
            // Name is not set here; it is filled in only by LoadConfig.
            RepliesField = new FieldLabelConfig { Id = "Config_TicketFields_Replies", DisplayName = "", IsVisible = true };
            #endregion

            // ServerProvider.Server must be set before the first InstanceOf call, since it is
            // dereferenced here.
            _serverSettingDB = ServerProvider.Server.ServerSettingDB;
        }
       
        /// <summary>
        /// Get list of ticket fields
        /// </summary>
        public IEnumerable<FieldLabelConfig> GetTicketFieldsList()
        {
            // Builds a new list on each call in this fixed order, which differs from the order
            // SaveConfig writes in; a list taken before LoadConfig keeps the field objects it was
            // built from, so callers should ask again after loading.
            return new List<FieldLabelConfig>
                   {
                       TicketIdField,
                       FirstNameField,
                       LastNameField,
                       CompanyNameField,
                       EmailAddressField,
                       PhoneNumberField,
                       StatusField,
                       CategoryField,
                       SubjectField,
                       MessageField,
                       LinksField,
                       AssignedToField,
                       AttachmentsField,
                       RepliesField
                   };
        }

        /// <summary>
        /// Loads Ticket fields configuration values
        /// </summary>
        public void LoadConfig()
        {
            // All reads share one try block: if one fails, fields read before it keep their new
            // values, later fields keep their old ones, and the Name assignments below are
            // skipped.
            try
            {
              // Reads whatever store ServerProvider.Server holds at call time rather than
              // _serverSettingDB.
              var serverSettingDB = ServerProvider.Server.ServerSettingDB;
                    // Goes through ServerProvider directly instead of the local variable above;
                    // both read the same property.
                    var settingEntity = ServerProvider.Server.ServerSettingDB.Get("Config_TicketFields_TicketId");
                    // A missing setting or one with a null Value keeps the field's current object,
                    // either the constructor default or an earlier load.
                    if (settingEntity?.Value != null)
                    {
                        // The whole object is replaced, so IsVisible, DisplayName and the other
                        // stored members come from the XML.
                        TicketIdField = XmlDataClass.FromXml<FieldLabelConfig>(settingEntity.Value);
                    }

                    // Each remaining field follows the same pattern: read its key, and deserialize
                    // only when a value is present.
                    var firstNameset = serverSettingDB.Get("Config_TicketFields_FirstName");
                    if (firstNameset?.Value != null)
                    {
                        FirstNameField = XmlDataClass.FromXml<FieldLabelConfig>(firstNameset.Value);
                    }

                    var lastNameset = serverSettingDB.Get("Config_TicketFields_LastName");
                    if (lastNameset?.Value != null)
                    {
                        LastNameField = XmlDataClass.FromXml<FieldLabelConfig>(lastNameset.Value);
                    }

                    var companyNameset = serverSettingDB.Get("Config_TicketFields_CompanyName");
                    if (companyNameset?.Value != null)
                    {
                        CompanyNameField = XmlDataClass.FromXml<FieldLabelConfig>(companyNameset.Value);
                    }

                    var emailset = serverSettingDB.Get("Config_TicketFields_EmailAddress");
                    if (emailset?.Value != null)
                    {
                        EmailAddressField = XmlDataClass.FromXml<FieldLabelConfig>(emailset.Value);
                    }

                    var phoneNumberset = serverSettingDB.Get("Config_TicketFields_PhoneNumber");
                    if (phoneNumberset?.Value != null)
                    {
                        PhoneNumberField = XmlDataClass.FromXml<FieldLabelConfig>(phoneNumberset.Value);
                    }

                    var statusset = serverSettingDB.Get("Config_TicketFields_Status");
                    if (statusset?.Value != null)
                    {
                        StatusField = XmlDataClass.FromXml<FieldLabelConfig>(statusset.Value);
                    }

                    // Read under the TicketCategory key, matching CategoryField's Id.
                    var categoryset = serverSettingDB.Get("Config_TicketFields_TicketCategory");
                    if (categoryset?.Value != null)
                    {
                        CategoryField = XmlDataClass.FromXml<FieldLabelConfig>(categoryset.Value);
                    }

                    var subjectset = serverSettingDB.Get("Config_TicketFields_Subject");
                    if (subjectset?.Value != null)
                    {
                        SubjectField = XmlDataClass.FromXml<FieldLabelConfig>(subjectset.Value);
                    }

                    var messageset = serverSettingDB.Get("Config_TicketFields_Message");
                    if (messageset?.Value != null)
                    {
                        MessageField = XmlDataClass.FromXml<FieldLabelConfig>(messageset.Value);
                    }

                    var linksset = serverSettingDB.Get("Config_TicketFields_Links");
                    if (linksset?.Value != null)
                    {
                        LinksField = XmlDataClass.FromXml<FieldLabelConfig>(linksset.Value);
                    }

                    var assignedToset = serverSettingDB.Get("Config_TicketFields_AssignedTo");
                    if (assignedToset?.Value != null)
                    {
                        AssignedToField = XmlDataClass.FromXml<FieldLabelConfig>(assignedToset.Value);
                    }

                    var attachmentsset = serverSettingDB.Get("Config_TicketFields_Attachments");
                    if (attachmentsset?.Value != null)
                    {
                        AttachmentsField = XmlDataClass.FromXml<FieldLabelConfig>(attachmentsset.Value);
                    }

                    // Replies is the last key read; an exception before this point leaves it at
                    // its previous value.
                    var repliesset = serverSettingDB.Get("Config_TicketFields_Replies");
                    if (repliesset?.Value != null)
                    {
                        RepliesField = XmlDataClass.FromXml<FieldLabelConfig>(repliesset.Value);
                    }

                    // Name is set after loading, so whatever Name the stored XML held is
                    // overwritten by these fixed English labels on each load that gets this far;
                    // fields never loaded get their Name only here.
                    TicketIdField.Name = "Ticket ID";
                    FirstNameField.Name = "First Name";
                    LastNameField.Name = "Last Name";
                    CompanyNameField.Name = "Company Name";

                    EmailAddressField.Name = "Email Address";
                    PhoneNumberField.Name = "Phone Number";
                    StatusField.Name = "Status";
                    CategoryField.Name = "Category";
                    SubjectField.Name = "Subject";
                    MessageField.Name = "Message";
                    // Assigned To is set before Links here, though the list order puts Links
                    // first; the order of these assignments has no effect.
                    AssignedToField.Name = "Assigned To";
                    LinksField.Name = "Links";
                    AttachmentsField.Name = "Attachments";
                    RepliesField.Name = "Replies";
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers cannot tell a failed load from an
                // empty store.
                Logger.LogError(e, "Unable to read Ticket Fields setting from Server.");
            }
        }
        
        /// <summary>
        /// Saves Ticket Fields configuration to the server settings
        /// </summary>
        public void SaveConfig()
        {
            // Writes fields one at a time with no try block: an exception from a SaveOrUpdate
            // stops the method, leaving later fields in this order unsaved.
            if (StatusField != null)
            {
                // Key and serialized field are packed into a ServerSetting; SaveOrUpdate creates
                // or replaces the value under that key.
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_Status",
                    Value = XmlDataClass.ToXml(StatusField),
                };
                // Each write goes through _serverSettingDB, the store captured when the instance
                // was built.
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            // A null field is skipped, leaving any stored value for its key as it was.
            if (FirstNameField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_FirstName",
                    Value = XmlDataClass.ToXml(FirstNameField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (LastNameField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_LastName",
                    Value = XmlDataClass.ToXml(LastNameField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (CompanyNameField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_CompanyName",
                    Value = XmlDataClass.ToXml(CompanyNameField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (EmailAddressField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_EmailAddress",
                    Value = XmlDataClass.ToXml(EmailAddressField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (PhoneNumberField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_PhoneNumber",
                    Value = XmlDataClass.ToXml(PhoneNumberField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            // TicketId is written seventh here, though it comes first in GetTicketFieldsList and
            // LoadConfig.
            if (TicketIdField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_TicketId",
                    Value = XmlDataClass.ToXml(TicketIdField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (CategoryField != null)
            {
                // Saved under the TicketCategory key so LoadConfig reads it back into
                // CategoryField.
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_TicketCategory",
                    Value = XmlDataClass.ToXml(CategoryField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (SubjectField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_Subject",
                    Value = XmlDataClass.ToXml(SubjectField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (MessageField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_Message",
                    Value = XmlDataClass.ToXml(MessageField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (LinksField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_Links",
                    Value = XmlDataClass.ToXml(LinksField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (AssignedToField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_AssignedTo",
                    Value = XmlDataClass.ToXml(AssignedToField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            if (AttachmentsField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_Attachments",
                    Value = XmlDataClass.ToXml(AttachmentsField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }

            // Replies is the last field written, so it stays unsaved if any earlier write throws.
            if (RepliesField != null)
            {
                var serverSetting = new ServerSetting
                {
                    Key = "Config_TicketFields_Replies",
                    Value = XmlDataClass.ToXml(RepliesField),
                };
                _serverSettingDB.SaveOrUpdate(serverSetting);
            }
        }
    }
}
