// Stand-in for the CRM server's shared assembly: the configs the server hands every client, and
// the users' phone extensions.
using System;

namespace PELDEBEX.ServerCluster.Property
{
    /// <summary>The kinds of config the server hands the client.</summary>
    public enum ClientConfigType
    {
        PhoneDialingRules,
        MapProvider,
        itRecordingClient,
    }

    /// <summary>The map service the client opens addresses in.</summary>
    public class MapProvider
    {
        /// <summary>The search URL; {0} stands for the address.</summary>
        public string GoogleMapURL { get; set; }
    }

    /// <summary>A user's phone extension.</summary>
    public class UserExtension
    {
        public string Extension { get; set; }

        public Guid UserId { get; set; }

        /// <summary>Whether the extension's calls are recorded.</summary>
        public bool RecordingEnabled { get; set; }
    }
}
