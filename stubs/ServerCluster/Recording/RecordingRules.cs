// Stand-in for the CRM server's shared assembly: the server's call recording rules.
namespace PELDEBEX.ServerCluster.Recording
{
    public class RecordingRules
    {
        /// <summary>Whether every call is recorded.</summary>
        public bool GlobalAutoRecord { get; set; }
    }
}
