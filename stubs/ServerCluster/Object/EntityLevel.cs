// Stand-in for the CRM server's shared assembly: whether a list shows an entity's own items or
// also those of the entities below it.
namespace PELDEBEX.ServerCluster.Object
{
    public enum EntityLevel
    {
        Item,
        Entity,
    }
}
