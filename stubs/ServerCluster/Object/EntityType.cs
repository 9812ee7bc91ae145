// Stand-in for the CRM server's shared assembly: the kinds of entities the server keeps.
namespace PELDEBEX.ServerCluster.Object
{
    public enum EntityType
    {
        Contact,
        ContactEntity,
        Company,
        Document,
    }
}
