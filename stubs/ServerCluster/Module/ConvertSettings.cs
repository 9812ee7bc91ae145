// Stand-in for the CRM server's shared assembly: the company-wide options of the task, ticket,
// waybill and invoice modules.
using System;

namespace PELDEBEX.ServerCluster.Module
{
    [Serializable]
    public class TaskSetting
    {
        /// <summary>Whether the source item is deleted once converted.</summary>
        public bool IsDeleteAfterConvert { get; set; }
    }

    [Serializable]
    public class TicketSetting
    {
        public bool IsDeleteAfterConvert { get; set; }
    }

    [Serializable]
    public class WaybillSetting
    {
        public bool IsDeleteAfterConvert { get; set; }
    }

    [Serializable]
    public class InvoiceSetting
    {
        public bool IsDeleteAfterConvert { get; set; }

        public InvoiceTaxOption InvoiceTaxOption { get; set; }
    }

    public enum InvoiceTaxOption
    {
        TaxExclusive,
        TaxInclusive,
    }
}
