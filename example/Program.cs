/*
 * Runs the client's config cycle against a server stub in a new temporary data folder: it loads
 * every section, changes and saves three of them, overwrites the same values in memory, then loads
 * again and prints each time.
 */
using System;
using System.IO;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Server.Stub;

namespace Example
{
    /// <summary>
    /// Starts as the client does: connects, logs a user in and loads the sections in Manager's list,
    /// then changes, saves and loads a few of them again.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            ServerProvider.Server = new InMemoryServer();
            // A new Guid names the folder, so each run starts without UserRegistry.xml, which
            // XmlRegistry treats as an empty registry; setting DataPath also drops any registries
            // opened before.
            PELDEBEX.Client.Global.Global.DataPath = Path.Combine(Path.GetTempPath(), "peldebex-example-" + Guid.NewGuid());
            PELDEBEX.Client.Global.Global.LoginUserId = Guid.NewGuid();

            Manager.LoadConfig();
            Print("Loaded");

            NotificationsConfig.InstanceOf().EmailsMaxNumber = 7;
            NotificationsConfig.InstanceOf().SaveConfig();
            TaskFilter.InstanceOf().ShowCompleted = false;
            TaskFilter.InstanceOf().SaveConfig();
            EntityName.Company = "Account";
            EntityName.InstanceOf().SaveConfig();

            // These values differ from the ones saved, so the print after the second load shows
            // what the load brings back.
            NotificationsConfig.InstanceOf().EmailsMaxNumber = 0;
            TaskFilter.InstanceOf().ShowCompleted = true;
            EntityName.Company = null;
            Manager.LoadConfig();
            Print("Saved and loaded again");
        }

        private static void Print(string when)
        {
            Console.WriteLine($"{when}: e-mail alerts up to {NotificationsConfig.InstanceOf().EmailsMaxNumber}, " +
                $"completed tasks shown: {TaskFilter.InstanceOf().ShowCompleted}, companies are called \"{EntityName.Company}\"");
        }
    }
}
