/*
 * Keeps three public preference values in one lazily created, lock-guarded instance and copies
 * them to and from the user registry. All three share one section name and each has its own key.
 * LoadConfig and SaveConfig use the same section and key pairs, so a saved value is what the next
 * load reads back.
 */
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
	public class Welcome : IClientConfig
	{
		public static Welcome InstanceOf()
		{
			lock (Welcome.syncLock)
			{
				return Welcome.instance ??= new Welcome();
			}
		}

		private Welcome()
		{
			// ActiveGroup starts as an empty string, not null, until LoadConfig runs.
			this.ActiveGroup = string.Empty;
		}

		public void LoadConfig()
		{
			// Each load overwrites all three fields with whatever the registry helpers return.
			this.IfHideOnStartup = Global.Global.UserRegistry.LoadBool(StringTable.Get(36462), StringTable.Get(36542));
			this.ActiveGroup = Global.Global.UserRegistry.LoadKey(StringTable.Get(36462), StringTable.Get(36570));
			this.SelectedLinkIndex = Global.Global.UserRegistry.LoadInt(StringTable.Get(36462), StringTable.Get(36598));
		}

		public void SaveConfig()
		{
			// Saves the current field values, so callers set the fields first and then call this.
			Global.Global.UserRegistry.StoreBool(StringTable.Get(36462), StringTable.Get(36542), this.IfHideOnStartup);
			Global.Global.UserRegistry.StoreKey(StringTable.Get(36462), StringTable.Get(36570), this.ActiveGroup);
			Global.Global.UserRegistry.StoreInt(StringTable.Get(36462), StringTable.Get(36598), this.SelectedLinkIndex);
		}

		public bool IfHideOnStartup;

		public string ActiveGroup;

		public int SelectedLinkIndex;

		private static Welcome instance;

		private static readonly object syncLock = new object();
	}
}
