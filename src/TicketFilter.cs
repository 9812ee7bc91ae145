/*
 * Keeps four ticket-list filter flags for the logged-in user and stores them under keys that start
 * with "Ticket.". InstanceOf returns one shared object created on first use. The constructor sets
 * the defaults, LoadConfig lays any stored values over them, and SaveConfig writes all four back
 * with the current login's user id.
 */
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    public class TicketFilter: IClientConfig
    {
        public  bool  CreatedByMe   { get; set; }
        public  bool  SharedWithMe  { get; set; }
        public  bool  AssignedToMe { get; set; }
        public  bool  ShowClosed    { get; set; }

        private readonly IUserSettingDB DB; 

        private static TicketFilter _Instance = null;
        private  static  object lockObj = new object();

        /// <summary>
        /// The lock covers both the null check and the creation, so threads calling at the same
        /// time on first use receive the same object. Objects made with the public constructor are
        /// separate.
        /// </summary>
        public static TicketFilter InstanceOf()
        {
            lock (lockObj)
            {
                if (_Instance == null)
                {
                    _Instance = new TicketFilter();
                }
                return _Instance;
            }
        }

        public TicketFilter()
        {
            // The store is taken when the object is built, so ServerProvider.Server must already
            // be set.
            DB = ServerProvider.Server.UserSettingDB;

            CreatedByMe = true;
            SharedWithMe = true;
            AssignedToMe = true;
            // ShowClosed is the one flag that starts off. Closed tickets stay hidden unless a
            // stored "Ticket.ShowClosed" value of true is loaded.
            ShowClosed = false;
        }

        public void LoadConfig()
        {
            // A missing key keeps the current value, whether that is the default or a value loaded
            // earlier.
            UserSetting cs1 = DB.Get("Ticket.CreatedByMe");
            if (cs1 != null)
            {
                bool value;
                // An unreadable stored string sets the flag to false, because TryParse gives false
                // when it fails. For ShowClosed that equals the default, but it turns off the
                // other three flags.
                bool.TryParse(cs1.Value, out value);
                this.CreatedByMe = value;
            }
            UserSetting cs2 = DB.Get("Ticket.SharedWithMe");
            if (cs2 != null)
            {
                bool value;
                bool.TryParse(cs2.Value, out value);
                this.SharedWithMe = value;
            }
            UserSetting cs3 = DB.Get("Ticket.AssignedToMe");
            if (cs3 != null)
            {
                bool value;
                bool.TryParse(cs3.Value, out value);
                this.AssignedToMe = value;
            }
            UserSetting cs4 = DB.Get("Ticket.ShowClosed");
            if (cs4 != null)
            {
                bool value;
                bool.TryParse(cs4.Value, out value);
                this.ShowClosed = value;
            }
        }

        public void SaveConfig()
        {
            // Values are written as "True" or "False" under the same keys LoadConfig reads, so
            // saving and then loading returns the same flags.
            DB.SaveOrUpdate(new UserSetting { Key = "Ticket.CreatedByMe", Value = CreatedByMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Ticket.SharedWithMe", Value = SharedWithMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Ticket.AssignedToMe", Value = AssignedToMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Ticket.ShowClosed", Value = ShowClosed.ToString(), UserId = Global.Global.LoginUserId });
        }
    }
}
