/*
 * Keeps display settings for nine invoice list fields and stores each one as XML in server-wide
 * settings, one key per field. InstanceOf returns a single lazily created instance. The
 * constructor fills in defaults, LoadConfig replaces them with any stored objects it can
 * deserialize and then assigns each field's Name, and SaveConfig serializes the current objects
 * back. GetInvoiceFieldsList hands callers the current objects in a fixed order.
 */
namespace PELDEBEX.Client.Config;

using System;
using System.Collections.Generic;
using ServerCluster.Server;
using Utils.Common;
using Access.Proxy;
using Global;
using Microsoft.Extensions.Logging;

public class InvoiceFieldsConfig : IClientConfig
{
    private static readonly ILogger Log = AppLogger.CreateLogger(typeof(InvoiceFieldsConfig));
    
    /// <summary>
    /// These public fields are replaced wholesale by LoadConfig, so any reference to the old object
    /// taken before a load no longer reaches the config afterwards.
    /// </summary>
    public FieldLabelConfig Status;
    public FieldLabelConfig InvoiceNumber;
    public FieldLabelConfig Date;
    public FieldLabelConfig DueDate;
    public FieldLabelConfig FirstName;
    public FieldLabelConfig LastName;
    public FieldLabelConfig CompanyName;
    public FieldLabelConfig Balance;
    public FieldLabelConfig Total;
    
    private readonly IServerSettingDB ServerSettingDB;
    private static InvoiceFieldsConfig _instance;
    private static readonly object _lock = new Object();
    
    /// <summary>
    /// The first call creates the instance, and the lock ensures that concurrent first calls still
    /// produce only one.
    /// </summary>
    public static InvoiceFieldsConfig InstanceOf()
    {
        lock (_lock)
        {
            if (_instance == null) {
                _instance = new InvoiceFieldsConfig();
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// Each default's Id is exactly the settings key that LoadConfig and SaveConfig use for that
    /// field, case included, e.g. "status" and "Due_Date". The defaults have an empty DisplayName
    /// and are visible.
    /// </summary>
    private InvoiceFieldsConfig()
    {
        Status = new FieldLabelConfig() { Id = "status", DisplayName = "", IsVisible = true };
        InvoiceNumber = new FieldLabelConfig() { Id = "invoice_number", DisplayName = "", IsVisible = true };
        Date = new FieldLabelConfig() { Id = "Date", DisplayName = "", IsVisible = true };
        DueDate = new FieldLabelConfig() { Id = "Due_Date", DisplayName = "", IsVisible = true };
        FirstName = new FieldLabelConfig() { Id = "FirstName", DisplayName = "", IsVisible = true };
        LastName = new FieldLabelConfig() { Id = "LastName", DisplayName = "", IsVisible = true };
        CompanyName = new FieldLabelConfig() { Id = "CompanyName", DisplayName = "", IsVisible = true };
        Balance = new FieldLabelConfig() { Id = "Balance", DisplayName = "", IsVisible = true };
        Total = new FieldLabelConfig() { Id = "Total", DisplayName = "", IsVisible = true};
        ServerSettingDB = ServerProvider.Server.ServerSettingDB;
    }
    
    /// <summary>
    /// Builds a new list on each call in display order. The items are the live field objects, so
    /// editing one edits the config, but a list taken before LoadConfig still holds the pre-load
    /// objects.
    /// </summary>
    public IEnumerable<FieldLabelConfig> GetInvoiceFieldsList() {
        return new List<FieldLabelConfig>() {
            Status,
            InvoiceNumber,
            Date,
            DueDate,
            FirstName,
            LastName,
            CompanyName,
            Balance,
            Total,
        };
    }

    /// <summary>
    /// Each key is read on its own; when the setting is missing or its Value is null, the object
    /// already in that field is kept.
    /// </summary>
    public void LoadConfig() {
        try {
            ServerSetting config;
            
            config = ServerSettingDB.Get("status");
            if (config?.Value != null)
                Status = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("invoice_number");
            if (config?.Value != null)
                InvoiceNumber = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("Date");
            if (config?.Value != null)
                Date = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("Due_Date");
            if (config?.Value != null)
                DueDate = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("FirstName");
            if (config?.Value != null)
                FirstName = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("LastName");
            if (config?.Value != null)
                LastName = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("CompanyName");
            if (config?.Value != null)
                CompanyName = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("Balance");
            if (config?.Value != null)
                Balance = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            config = ServerSettingDB.Get("Total");
            if (config?.Value != null)
                Total = XmlDataClass.FromXml<FieldLabelConfig>(config.Value);
            
            // Name is assigned after loading for every field, so it overrides any Name a
            // deserialized object carried and is also set on defaults that had no stored setting.
            Status.Name = "Status";
            InvoiceNumber.Name = "Invoice Number";
            Date.Name = "Date";
            DueDate.Name = "Due Date";
            FirstName.Name = "First Name";
            LastName.Name = "Last Name";
            CompanyName.Name = "Company Name";
            Balance.Name = "Balance";
            Total.Name = "Total";
        } catch (Exception exception) {
            Log.LogError(exception, "Error loading invoice fields config");
        }
    }

    /// <summary>
    /// Writes each non-null field as XML under its key. Nothing here is caught, so a failing save
    /// propagates and leaves the keys written before it already saved. Unlike the user-setting
    /// filters, these records carry no user id.
    /// </summary>
    public void SaveConfig() {
        if (Status != null) {
            var config = new ServerSetting() {
                Key = "status",
                Value = XmlDataClass.ToXml(Status)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (InvoiceNumber != null) {
            var config = new ServerSetting() {
                Key = "invoice_number",
                Value = XmlDataClass.ToXml(InvoiceNumber)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (Date != null) {
            var config = new ServerSetting() {
                Key = "Date",
                Value = XmlDataClass.ToXml(Date)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (DueDate != null) {
            var config = new ServerSetting() {
                Key = "Due_Date",
                Value = XmlDataClass.ToXml(DueDate)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (FirstName != null) {
            var config = new ServerSetting() {
                Key = "FirstName",
                Value = XmlDataClass.ToXml(FirstName)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (LastName != null) {
            var config = new ServerSetting() {
                Key = "LastName",
                Value = XmlDataClass.ToXml(LastName)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (CompanyName != null) {
            var config = new ServerSetting() {
                Key = "CompanyName",
                Value = XmlDataClass.ToXml(CompanyName)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (Balance != null) {
            var config = new ServerSetting() {
                Key = "Balance",
                Value = XmlDataClass.ToXml(Balance)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
        if (Total != null) {
            var config = new ServerSetting() {
                Key = "Total",
                Value = XmlDataClass.ToXml(Total)
            };
            ServerSettingDB.SaveOrUpdate(config);
        }
    }
}
