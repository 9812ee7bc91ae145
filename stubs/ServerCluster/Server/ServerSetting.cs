// Stand-in for the CRM server's shared assembly: a company-wide setting record.
using System;

namespace PELDEBEX.ServerCluster.Server
{
    /// <summary>
    /// One company-wide setting, kept by the server under its Key.
    /// </summary>
    [Serializable]
    public class ServerSetting
    {
        /// <summary>The administrator's mandatory fields.</summary>
        public const string MandatoryFields = "Admin.MandatoryFields";

        /// <summary>The administrator's connector values.</summary>
        public const string Connector = "Admin.Connector";

        /// <summary>The administrator's sharing rules.</summary>
        public const string LinkingSettings = "Admin.LinkingSettings";

        /// <summary>The Word template number counter.</summary>
        public const string MSWordTemplateAutoNumber = "MSWordTemplate.AutoNumber";

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
