using System;
using System.IO;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Server.Stub;

namespace Example
{
    /// <summary>
    /// Starts as the client does: connects, logs a user in, then loads, changes, saves and loads
    /// settings sections.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            ServerProvider.Server = new InMemoryServer();
            PELDEBEX.Client.Global.Global.DataPath = Path.Combine(Path.GetTempPath(), "peldebex-example-" + Guid.NewGuid());
            PELDEBEX.Client.Global.Global.LoginUserId = Guid.NewGuid();

            var notifications = NotificationsConfig.InstanceOf();
            notifications.LoadConfig();
            ActivityLog.InstanceOf().LoadConfig();
            Console.WriteLine($"Loaded: e-mail alerts up to {notifications.EmailsMaxNumber}, calendar kept {ActivityLog.CalendarDaysToKeep} days");

            notifications.EmailsMaxNumber = 7;
            ActivityLog.CalendarDaysToKeep = 30;
            notifications.SaveConfig();
            ActivityLog.InstanceOf().SaveConfig();

            notifications.EmailsMaxNumber = 0;
            ActivityLog.CalendarDaysToKeep = 0;
            notifications.LoadConfig();
            ActivityLog.InstanceOf().LoadConfig();
            Console.WriteLine($"Saved and loaded again: e-mail alerts up to {notifications.EmailsMaxNumber}, calendar kept {ActivityLog.CalendarDaysToKeep} days");
        }
    }
}
