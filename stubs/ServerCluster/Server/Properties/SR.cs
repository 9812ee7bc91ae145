// Stand-in for the CRM server's shared assembly: the server's captions.
namespace PELDEBEX.ServerCluster.Server.Properties
{
    public static class SR
    {
        public static string Title => "Title";

        public static string Description1 => "Description";

        public static string Unit_Price => "Unit Price";

        public static string Quantity1 => "Quantity";

        public static string Tax => "Tax";

        public static string Price => "Price";
    }
}
