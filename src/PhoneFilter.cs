/*
 * Keeps the phone-list filter settings for the logged-in user: two ownership flags and three enum
 * choices, stored under keys that start with "Phone.". InstanceOf returns one shared object built
 * on first use. The constructor sets the defaults, LoadConfig lays any stored values over them,
 * and SaveConfig writes all five back, so LoadConfig should run before the values are shown or
 * changed.
 */
using System;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    public class PhoneFilter : IClientConfig
    {
        public bool CreatedByMe { get; set; }

        public bool SharedWithMe { get; set; }

        public PhoneShowOptions ShowPhoneOptions { get; set; }

        public ItemDirection ShowDirectionOptions { get; set; }

        public KnownUnknown ShowKnownUnknownOptions { get; set; }

        private readonly IUserSettingDB DB;

        private static PhoneFilter _Instance = null;
        private static object lockObj = new object();

        /// <summary>
        /// The null check and the creation share one lock, so threads calling at the same time on
        /// first use all get the same object. An instance built with the public constructor is
        /// separate from this one.
        /// </summary>
        public static PhoneFilter InstanceOf()
        {
            lock (lockObj)
            {
                if (_Instance == null)
                {
                    _Instance = new PhoneFilter();
                }
                return _Instance;
            }
        }

        public PhoneFilter()
        {
            // The store is captured at construction, so ServerProvider.Server must exist before
            // the first instance is made.
            DB = ServerProvider.Server.UserSettingDB;

            CreatedByMe = true;
            SharedWithMe = true;
            // Defaults: both flags on, All phones, direction TO, and Both for known or unknown.
            // These stay in force for any key that LoadConfig does not find.
            ShowPhoneOptions = PhoneShowOptions.All;
            ShowDirectionOptions = ItemDirection.TO;
            ShowKnownUnknownOptions = KnownUnknown.Both;
        }

        public void LoadConfig()
        {
            // Each key is read on its own, so a missing key keeps that property's current value
            // while the others still load.
            UserSetting cs1 = DB.Get("Phone.CreatedByMe");
            if (cs1 != null)
            {
                bool value;
                // An unparseable boolean string sets the flag to false, because TryParse leaves
                // its out value false when it fails.
                bool.TryParse(cs1.Value, out value);
                this.CreatedByMe = value;
            }
            UserSetting cs2 = DB.Get("Phone.SharedWithMe");
            if (cs2 != null)
            {
                bool value;
                bool.TryParse(cs2.Value, out value);
                this.SharedWithMe = value;
            }
            UserSetting cs3 = DB.Get("Phone.ShowPhoneOptions");
            if (cs3 != null)
            {
                PhoneShowOptions value;
                // The true argument makes parsing ignore case, so "all" and "All" both work.
                // Enum.TryParse also accepts numeric strings. On failure the property becomes the
                // enum's zero value, not its previous value.
                Enum.TryParse<PhoneShowOptions>(cs3.Value, true, out value);
                this.ShowPhoneOptions = value;
            }
            UserSetting cs4 = DB.Get("Phone.ShowDirectionOptions");
            if (cs4 != null)
            {
                ItemDirection value;
                Enum.TryParse<ItemDirection>(cs4.Value, true, out value);
                this.ShowDirectionOptions = value;
            }
            UserSetting cs5 = DB.Get("Phone.ShowKnownUnknownOptions");
            if (cs5 != null)
            {
                KnownUnknown value;
                Enum.TryParse<KnownUnknown>(cs5.Value, true, out value);
                this.ShowKnownUnknownOptions = value;
            }
        }

        /// <summary>
        /// Enums are written with ToString as the member name, or as the number for a value with no
        /// name. Both forms are read back by the Enum.TryParse calls in LoadConfig.
        /// </summary>
        public void SaveConfig()
        {
            DB.SaveOrUpdate(new UserSetting { Key = "Phone.CreatedByMe", Value = CreatedByMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Phone.SharedWithMe", Value = SharedWithMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Phone.ShowPhoneOptions", Value = ShowPhoneOptions.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Phone.ShowDirectionOptions", Value = ShowDirectionOptions.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Phone.ShowKnownUnknownOptions", Value = ShowKnownUnknownOptions.ToString(), UserId = Global.Global.LoginUserId });
        }
    }
}
