/*
 * Keeps an on/off flag and a maximum count for each of six notification kinds in one shared
 * instance, and stores them in the user registry under the "Notifications" section. InstanceOf
 * creates that instance the first time it is called, inside a lock. The private constructor turns
 * every kind on and sets every maximum to 3. LoadConfig then overwrites these defaults from the
 * registry, and SaveConfig writes all twelve values back under the same key names, so a save
 * followed by a load gives back the same values.
 */
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// 
    /// NotificationsConfig
    /// 
    public class NotificationsConfig : IClientConfig
    {
        /// 
        /// Email
        /// 
        public bool EmailNotificationOn;
        /// <summary>
        /// Default is 3, set in the constructor; LoadConfig replaces it only when the registry
        /// returns something other than -1.
        /// </summary>
        public int EmailsMaxNumber;

        /// 
        /// Scan
        /// 
        public bool ScanNotificationOn;
        public int ScansMaxNumber;

        /// 
        /// Task
        /// 
        public bool TaskNotificationOn;
        public int TaskMaxNumber;

        /// 
        /// Opp
        /// 
        public bool OppNotificationOn;
        public int OppMaxNumber;

        /// 
        /// Ticket
        /// 
        public bool TicketNotificationOn;
        public int TicketMaxNumber;

        /// 
        /// SMS
        /// 
        public bool SMSNotificationOn;
        public int SMSMaxNumber;

        /// <summary>
        /// Stays null until the first InstanceOf call, and after that is the only instance.
        /// </summary>
        private static NotificationsConfig notificationsConfig;
        /// <summary>
        /// Guards the null check and the creation together, so two threads that call InstanceOf for
        /// the first time at once still get one shared object.
        /// </summary>
        private static readonly object SyncObject = new object();

        #region Singleton
        public static NotificationsConfig InstanceOf()
        {
            // The lock is taken on every call, not only the first, so reading the reference never
            // races with its creation.
            lock (SyncObject)
            {
                if (notificationsConfig == null)
                {
                    notificationsConfig = new NotificationsConfig();
                }
                return notificationsConfig;
            }
        }
        #endregion

        /// <summary>
        /// Private, so callers can only get the instance through InstanceOf; these defaults remain
        /// for any value the registry does not supply when LoadConfig runs.
        /// </summary>
        private NotificationsConfig()
        {
            EmailNotificationOn = true;
            EmailsMaxNumber = 3;
            ScanNotificationOn = true;
            ScansMaxNumber = 3;
            TaskNotificationOn = true;
            TaskMaxNumber = 3;
            OppNotificationOn = true;
            OppMaxNumber = 3;
            TicketNotificationOn = true;
            TicketMaxNumber = 3;
            SMSNotificationOn = true;
            SMSMaxNumber = 3;
        }

        /// <summary>
        /// Each flag is read with LoadBool and a fallback of true, and is assigned unconditionally.
        /// Each maximum is read with LoadInt, which takes no fallback, and -1 counts as "not
        /// stored". If the registry holds 5 for EmailsMaxNumber, the field becomes 5; if LoadInt
        /// returns -1, the field keeps its earlier value, for example 3. For the same reason, a
        /// stored -1 can never be applied.
        /// </summary>
        public void LoadConfig()
        {
            // Email
            int newValue = -1;
            EmailNotificationOn = Global.Global.UserRegistry.LoadBool("Notifications", "EmailNotificationOn", true);
            newValue = Global.Global.UserRegistry.LoadInt("Notifications", "EmailsMaxNumber");
            if (newValue != -1)
            {
                EmailsMaxNumber = newValue;
            }

            // Scan
            ScanNotificationOn = Global.Global.UserRegistry.LoadBool("Notifications", "ScanNotificationOn", true);
            newValue = -1;
            newValue = Global.Global.UserRegistry.LoadInt("Notifications", "ScansMaxNumber");
            if (newValue != -1)
            {
                ScansMaxNumber = newValue;
            }

            // Task
            TaskNotificationOn = Global.Global.UserRegistry.LoadBool("Notifications", "TaskNotificationOn", true);
            newValue = -1;
            newValue = Global.Global.UserRegistry.LoadInt("Notifications", "TaskMaxNumber");
            if (newValue != -1)
            {
                TaskMaxNumber = newValue;
            }

            // Opp
            OppNotificationOn = Global.Global.UserRegistry.LoadBool("Notifications", "OppNotificationOn", true);
            newValue = -1;
            newValue = Global.Global.UserRegistry.LoadInt("Notifications", "OppMaxNumber");
            if (newValue != -1)
            {
                OppMaxNumber = newValue;
            }

            // Ticket
            TicketNotificationOn = Global.Global.UserRegistry.LoadBool("Notifications", "TicketNotificationOn", true);
            newValue = -1;
            newValue = Global.Global.UserRegistry.LoadInt("Notifications", "TicketMaxNumber");
            if (newValue != -1)
            {
                TicketMaxNumber = newValue;
            }

            // SMS
            SMSNotificationOn = Global.Global.UserRegistry.LoadBool("Notifications", "SMSNotificationOn", true);
            newValue = -1;
            newValue = Global.Global.UserRegistry.LoadInt("Notifications", "SMSMaxNumber");
            if (newValue != -1)
            {
                SMSMaxNumber = newValue;
            }
        }

        /// <summary>
        /// The key names must match LoadConfig exactly, including the plural "EmailsMaxNumber" and
        /// "ScansMaxNumber" next to the singular names of the other kinds; renaming a key on only
        /// one side would strand the stored value.
        /// </summary>
        public void SaveConfig()
        {
            // Email
            Global.Global.UserRegistry.StoreBool("Notifications", "EmailNotificationOn", EmailNotificationOn);
            Global.Global.UserRegistry.StoreInt("Notifications", "EmailsMaxNumber", EmailsMaxNumber);

            // Scan
            Global.Global.UserRegistry.StoreBool("Notifications", "ScanNotificationOn", ScanNotificationOn);
            Global.Global.UserRegistry.StoreInt("Notifications", "ScansMaxNumber", ScansMaxNumber);

            // Task
            Global.Global.UserRegistry.StoreBool("Notifications", "TaskNotificationOn", TaskNotificationOn);
            Global.Global.UserRegistry.StoreInt("Notifications", "TaskMaxNumber", TaskMaxNumber);

            // Opp
            Global.Global.UserRegistry.StoreBool("Notifications", "OppNotificationOn", OppNotificationOn);
            Global.Global.UserRegistry.StoreInt("Notifications", "OppMaxNumber", OppMaxNumber);

            // Ticket
            Global.Global.UserRegistry.StoreBool("Notifications", "TicketNotificationOn", TicketNotificationOn);
            Global.Global.UserRegistry.StoreInt("Notifications", "TicketMaxNumber", TicketMaxNumber);

            // SMS
            Global.Global.UserRegistry.StoreBool("Notifications", "SMSNotificationOn", SMSNotificationOn);
            Global.Global.UserRegistry.StoreInt("Notifications", "SMSMaxNumber", SMSMaxNumber);
        }
    }
}
