/*
 * Keeps the user's opportunity list filter: four on/off flags and a show option, each stored as
 * its own string setting on the server. The constructor turns every filter on, LoadConfig
 * overwrites only the values whose keys exist, and SaveConfig writes all five back under the
 * logged-in user's id. The constructor is public, so instances besides the shared one from
 * InstanceOf can be made, and each one reads the server's setting store when it is built.
 */
#region NameSpace

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Server;

#endregion

namespace PELDEBEX.Client.Config
{
    public class OpportunityFilter : IClientConfig
    {
        private static OpportunityFilter _instance;

        private static readonly object LockObject = new object();
        /// <summary>
        /// Captured once in the constructor, so ServerProvider.Server must be set before any
        /// instance is created.
        /// </summary>
        private readonly IUserSettingDB mClientSrvUserSetting;
        private bool mbAssignedToMe;
        private bool mbCreatedByMe;
        private bool mbShowLost;
        private bool mbSharedWithMe;
        private OpportunityShowOptions mShowOptions;

        /// <summary>
        /// These defaults stay in force for any key that has no stored value.
        /// </summary>
        public OpportunityFilter()
        {
            mClientSrvUserSetting = ServerProvider.Server.UserSettingDB;
            AssignedToMe = true;
            CreatedByMe = true;
            SharedWithMe = true;
            ShowLost = true;
            ShowOptions = OpportunityShowOptions.Both;
        }

        public bool AssignedToMe
        {
            get => mbAssignedToMe;
            set => mbAssignedToMe = value;
        }

        public bool CreatedByMe
        {
            get => mbCreatedByMe;
            set => mbCreatedByMe = value;
        }

        public bool SharedWithMe
        {
            get => mbSharedWithMe;
            set => mbSharedWithMe = value;
        }

        public bool ShowLost
        {
            get => mbShowLost;
            set => mbShowLost = value;
        }

        public OpportunityShowOptions ShowOptions
        {
            get => mShowOptions;
            set => mShowOptions = value;
        }

        public void LoadConfig()
        {
            // The key names, "fillter" spelling included, must match SaveConfig exactly, or stored
            // values are no longer found.
            var opportunityAssignedtomeSettings = mClientSrvUserSetting.Get("opportunity.assignedtome.fillter");
            if (opportunityAssignedtomeSettings is not null)
            {
                // The parse result is ignored: bool.TryParse accepts "True" or "false" in any
                // case, but a value such as "yes" leaves showme false, so the flag becomes false
                // instead of keeping its default true.
                var result = bool.TryParse(opportunityAssignedtomeSettings.Value, out var showme);
                AssignedToMe = showme;
            }

            var opportunityCreatedbymeSettings = mClientSrvUserSetting.Get("opportunity.createdbyme.fillter");
            if (opportunityCreatedbymeSettings is not null)
            {
                var result = bool.TryParse(opportunityCreatedbymeSettings.Value, out var showme);
                CreatedByMe = showme;
            }

            var opportunitySharedwithmeSettings = mClientSrvUserSetting.Get("opportunity.sharedwithme.fillter");
            if (opportunitySharedwithmeSettings is not null)
            {
                var result = bool.TryParse(opportunitySharedwithmeSettings.Value, out var showme);
                SharedWithMe = showme;
            }

            var opportunityShowLostSettings = mClientSrvUserSetting.Get("opportunity.showlost.fillter");
            if (opportunityShowLostSettings is not null)
            {
                var result = bool.TryParse(opportunityShowLostSettings.Value, out var showme);
                ShowLost = showme;
            }

            var opportunityShowOptionsSettings = mClientSrvUserSetting.Get("opportunity.showoptions.fillter");
            if (opportunityShowOptionsSettings is not null)
            {
                // Parsing ignores case; on failure showOptions is the enum's zero value, and a
                // numeric string such as "7" parses even if no member has that value.
                var result = System.Enum.TryParse(opportunityShowOptionsSettings.Value, true, out OpportunityShowOptions showOptions);
                ShowOptions = showOptions;
            }
        }

        public void SaveConfig()
        {
            // Each flag is stored as "True" or "False", which bool.TryParse in LoadConfig reads
            // back.
            mClientSrvUserSetting.SaveOrUpdate(new UserSetting
            {
                Key = "opportunity.assignedtome.fillter",
                Value = AssignedToMe.ToString(),
                UserId = Global.Global.LoginUserId
            });

            mClientSrvUserSetting.SaveOrUpdate(new UserSetting
            {
                Key = "opportunity.createdbyme.fillter",
                Value = CreatedByMe.ToString(),
                UserId = Global.Global.LoginUserId
            });

            mClientSrvUserSetting.SaveOrUpdate(new UserSetting
            {
                Key = "opportunity.sharedwithme.fillter",
                Value = SharedWithMe.ToString(),
                UserId = Global.Global.LoginUserId
            });

            mClientSrvUserSetting.SaveOrUpdate(new UserSetting
            {
                Key = "opportunity.showlost.fillter",
                Value = ShowLost.ToString(),
                UserId = Global.Global.LoginUserId
            });

            // Stored as the member name, e.g. Both becomes "Both", which the case-insensitive
            // parse in LoadConfig reads back.
            mClientSrvUserSetting.SaveOrUpdate(new UserSetting
            {
                Key = "opportunity.showoptions.fillter",
                Value = ShowOptions.ToString(),
                UserId = Global.Global.LoginUserId
            });
        }

        public static OpportunityFilter InstanceOf()
        {
            // Only the first caller creates the shared instance; later calls get the same object.
            lock (LockObject) //為了Thread-Safe，避免快顯兩次
            {
                if (_instance == null) _instance = new OpportunityFilter(); //類別第一次被new的時候必須要是ThreadSafe
            }

            return _instance;
        }
    }
}
