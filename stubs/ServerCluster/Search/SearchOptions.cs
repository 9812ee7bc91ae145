// Stand-in for the CRM server's shared assembly: the options of a search and its result fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PELDEBEX.ServerCluster.Search
{
    [Flags]
    public enum ResultType
    {
        Order = 1,
        Quote = 2,
        Invoice = 4,
        PackingList = 8,
        PurchaseOrder = 16,
        Receiver = 32,
        Waybill = 64,
        PurchaseInvoice = 128,
        Task = 256,
        Opportunity = 512,
        Ticket = 1024,
        Contact = 2048,
        Product = 4096,
        Vendor = 8192,
    }

    public enum DateRange
    {
        CurrentMonth,
        LastNumberOfDays,
    }

    /// <summary>A result field: its name and caption.</summary>
    public class ResultField
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Caption { get; set; }
    }

    public class SearchOptions
    {
        public int PageNumber { get; set; }

        public int PageSize { get; set; }

        public ResultType Type { get; set; }

        public DateRange DateRange { get; set; }

        public int LastNumberOfDays { get; set; }

        public Guid UserId { get; set; }

        /// <summary>The result fields, name to caption.</summary>
        [XmlIgnore]
        public Dictionary<string, string> FieldNames { get; set; } = new Dictionary<string, string>();

        /// <summary>FieldNames as XmlSerializer writes and reads them.</summary>
        [XmlArray(nameof(FieldNames))]
        public ResultField[] FieldList
        {
            get => FieldNames.Select(entry => new ResultField { Name = entry.Key, Caption = entry.Value }).ToArray();
            set => FieldNames = value.ToDictionary(entry => entry.Name, entry => entry.Caption);
        }
    }

    public static class ResultFields
    {
        /// <summary>The default result fields: a new set each time, so a caller's changes stay its own.</summary>
        public static Dictionary<string, string> AllResultFieldsDefault => new Dictionary<string, string>
        {
            { "Type", "Type" },
            { "Number", "Number" },
            { "Date", "Date" },
            { "Name", "Name" },
            { "Status", "Status" },
            { "Total", "Total" },
        };
    }
}
