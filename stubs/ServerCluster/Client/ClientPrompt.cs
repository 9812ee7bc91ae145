// Stand-in for the CRM server's shared assembly: the client's confirmation thresholds.
namespace PELDEBEX.ServerCluster.Client
{
    /// <summary>
    /// How many list or log items a delete may touch before the client asks to confirm.
    /// </summary>
    public class ClientPrompt
    {
        public int ListItemsConfirmDelete { get; set; }

        public int LogItemsConfirmDelete { get; set; }
    }
}
