/*
 * Keeps a single user setting, whether to prompt about checked-out documents, in a lazily created
 * shared instance. LoadConfig reads it from the user-setting store as text, and SaveConfig writes
 * it back under the same key for the logged-in user.
 */
using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Config
{
    public class DocumentGeneral : IClientConfig
    {
        //Singleton
        private static readonly object lockHelper = new object();
        private static DocumentGeneral instance;

        private DocumentGeneral()
        {
            PromptCheckedOutDocument = true;
        }

        public static DocumentGeneral InstanceOf()
        {
            lock (lockHelper)
            {
                if (instance == null)
                {
                    instance = new DocumentGeneral();
                }
                return instance;
            }
        }

        public bool PromptCheckedOutDocument;

        public void LoadConfig()
        {

            // The store is fetched from ServerProvider.Server on every call rather than kept in a
            // field.
            var documentGeneral = ServerProvider.Server.UserSettingDB.Get("287F842C-E22A-4f26-88E1-470D606498C0");
            if (documentGeneral != null)
            {
                try
                {
                    // SaveConfig stores bool.ToString output, "True" or "False", which
                    // Convert.ToBoolean parses back; any other text throws and is swallowed,
                    // keeping the current value, which defaults to true.
                    PromptCheckedOutDocument = Convert.ToBoolean(documentGeneral.Value);
                }
                catch { }
            }

        }
        public void SaveConfig()
        {

            UserSetting documentGeneral = new UserSetting
            {
                UserId = Global.Global.LoginUserId,
                Key = "287F842C-E22A-4f26-88E1-470D606498C0",
                Value = PromptCheckedOutDocument.ToString()
            };

            ServerProvider.Server.UserSettingDB.SaveOrUpdate(documentGeneral);
        }

    }
}
