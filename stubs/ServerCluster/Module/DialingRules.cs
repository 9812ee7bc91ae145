// Stand-in for the CRM server's shared assembly: the phone dialing rules the server configures.
namespace PELDEBEX.ServerCluster.Module
{
    /// <summary>The rules by which the client turns a phone number into what it dials.</summary>
    public class DialingRules
    {
    }
}
