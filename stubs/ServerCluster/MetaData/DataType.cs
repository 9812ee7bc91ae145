// Stand-in for the CRM server's shared assembly: the kinds of field values.
namespace PELDEBEX.ServerCluster.MetaData
{
    public enum DataType
    {
        Text,
        String,
        Integer,
        Special,
    }
}
