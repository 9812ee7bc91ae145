/*
 * Keeps client prompt settings in static fields behind a single lazily created instance.
 * LoadConfig resets Prompt to fixed delete-confirmation counts of 20 each time and reads
 * OutlookSyncNoPrompt from UserRegistry. SaveConfig stores only OutlookSyncNoPrompt.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public class ClientPrompt : IClientConfig
    {
        private static ClientPrompt _config;

        private static readonly object Lock = new object();

        /// <summary>
        /// Static, so every caller shares it; it stays null until LoadConfig runs.
        /// </summary>
        public static ServerCluster.Client.ClientPrompt Prompt;

        public static bool OutlookSyncNoPrompt;

        private readonly IClientImpl _iClientSetting;

        public static ClientPrompt InstanceOf()
        {
            lock (Lock)
            {
                return _config ?? (_config = new ClientPrompt());
            }
        }

        private ClientPrompt()
        {
            this._iClientSetting = ServerProvider.Server;
        }

        public void LoadConfig()
        {
            Prompt = new ServerCluster.Client.ClientPrompt
            {
                ListItemsConfirmDelete = 20,
                LogItemsConfirmDelete = 20,
            };

            OutlookSyncNoPrompt = Global.Global.UserRegistry.LoadBool(nameof(ClientPrompt), nameof(OutlookSyncNoPrompt));
        }

        public void SaveConfig()
        {
            Global.Global.UserRegistry.StoreBool(nameof(ClientPrompt), nameof(OutlookSyncNoPrompt), OutlookSyncNoPrompt);
        }
    }
}
