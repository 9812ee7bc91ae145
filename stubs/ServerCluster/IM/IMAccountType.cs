// Stand-in for the CRM server's shared assembly: the instant messaging account kinds.
namespace PELDEBEX.ServerCluster.IM
{
    public enum IMAccountType
    {
        eWelvifenIM,
        eMSN,
    }
}
