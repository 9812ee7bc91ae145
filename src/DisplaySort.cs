/*
 * Display and sort preferences live in static fields that the rest of the client reads directly.
 * LoadConfig fills them from the DisplaySort section of the user registry, and SaveConfig writes
 * them back. The instance is only a handle for the IClientConfig calls. Each per-entity dictionary
 * gets one entry per EntityType value. SaveConfig reads every one of those entries, so LoadConfig
 * must run before SaveConfig.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
	/// <summary>
	/// Display and sort settings of the entity lists, stored in the user registry.
	/// </summary>
	public class DisplaySort : IClientConfig
	{
		public static bool ContactIfDisplayFirstLast = true;
		/// <summary>
		/// The dictionaries start empty, and LoadConfig adds an entry for each EntityType value.
		/// SaveConfig indexes every value, so calling it before LoadConfig throws
		/// KeyNotFoundException.
		/// </summary>
		public static readonly IDictionary<EntityType, bool> IfArrangeAtoZ = new Dictionary<EntityType, bool>();
		public static readonly IDictionary<EntityType, bool> ShowDisabledOptions = new Dictionary<EntityType, bool>();
		public static readonly IDictionary<EntityType, SortOptions> SortOptionsDic = new Dictionary<EntityType, SortOptions>();
		public static bool ShowType = false;
		public static bool SortByType = true;

		private static readonly object _lockHelper = new object();
		private static DisplaySort instance = null;
		private DisplaySort()
		{
		}

		public static DisplaySort InstanceOf()
		{
			lock (_lockHelper)
			{
				if (instance == null)
				{
					instance = new DisplaySort();
				}
				return instance;
			}
		}

		public void LoadConfig()
		{
		    // When the value is missing, the default is true. The result is also copied into
		    // Global.ContactDisplayFirstLast so that code reading the global sees the same choice.
		    ContactIfDisplayFirstLast = Global.Global.UserRegistry.LoadBool(Constance.StandardRegitstry.DisplaySort, "ContactIfDisplayFirstLast", true);
            Global.Global.ContactDisplayFirstLast = ContactIfDisplayFirstLast;

			// The nullable read separates a missing key from a stored false. Only when the new key
			// is absent is the old key name read, with default false. For example, if the new key
			// is missing and the old key holds true, ShowType becomes true.
			bool? showType = Global.Global.UserRegistry.LoadNullableBool(Constance.StandardRegitstry.DisplaySort, Constance.StandardRegitstry.ShowType);
			if (showType.HasValue)
			{
				ShowType = showType.Value;
			}
			else
			{
				ShowType = Global.Global.UserRegistry.LoadBool(Constance.StandardRegitstry.DisplaySort, Constance.StandardRegitstry.ShowTypeOld, false);
			}

			// The same fallback applies here, but the default is true when neither the new key nor
			// the old key exists.
			bool? sortByType = Global.Global.UserRegistry.LoadNullableBool(Constance.StandardRegitstry.DisplaySort, Constance.StandardRegitstry.SortByType);
			if (sortByType.HasValue)
			{
				SortByType = sortByType.Value;
			}
			else
			{
				SortByType = Global.Global.UserRegistry.LoadBool(Constance.StandardRegitstry.DisplaySort, Constance.StandardRegitstry.SortByTypeOld, true);
			}

			foreach (EntityType entityType in Enum.GetValues(typeof(EntityType)))
			{
				// The value name is built by formatting the ShowDisabled pattern with the enum
				// value's name, so each entity type has its own registry value. When that value is
				// missing, the default is true.
				bool value = Global.Global.UserRegistry.LoadBool(Constance.StandardRegitstry.DisplaySort, string.Format(Constance.StandardRegitstry.ShowDisabled, entityType), true);
				ShowDisabledOptions[entityType] = value;
			}

			foreach (EntityType entityType in Enum.GetValues(typeof(EntityType)))
			{
				// LoadEnum returns an object. Null means there is no usable stored value, and the
				// entry then falls back to SortOptions.Name.
				object value = Global.Global.UserRegistry.LoadEnum(Constance.StandardRegitstry.DisplaySort, string.Format(Constance.StandardRegitstry.SortOptions, entityType), typeof(SortOptions));
				if (value != null)
				{
					SortOptionsDic[entityType] = (SortOptions)value;
				}
				else
				{
					SortOptionsDic[entityType] = SortOptions.Name;
				}
			}

			foreach (EntityType entityType in Enum.GetValues(typeof(EntityType)))
			{
				// The default is true, so a new user sees every entity list arranged A to Z.
				bool value = Global.Global.UserRegistry.LoadBool(Constance.StandardRegitstry.DisplaySort, string.Format(Constance.StandardRegitstry.ArrangeAtoZ, entityType), true);
				IfArrangeAtoZ[entityType] = value;
			}
		}

		public void SaveConfig()
		{
            Global.Global.UserRegistry.StoreBool(Constance.StandardRegitstry.DisplaySort, "ContactIfDisplayFirstLast", ContactIfDisplayFirstLast);
		    Global.Global.ContactDisplayFirstLast = ContactIfDisplayFirstLast;
			// Saving writes to the new key names, which LoadConfig checks first; the old keys are
			// only read as a fallback.
			Global.Global.UserRegistry.StoreBool(Constance.StandardRegitstry.DisplaySort, Constance.StandardRegitstry.ShowType, ShowType);
			Global.Global.UserRegistry.StoreBool(Constance.StandardRegitstry.DisplaySort, Constance.StandardRegitstry.SortByType, SortByType);

			foreach (EntityType entityType in Enum.GetValues(typeof(EntityType)))
			{
				Global.Global.UserRegistry.StoreBool(Constance.StandardRegitstry.DisplaySort, string.Format(Constance.StandardRegitstry.ShowDisabled, entityType), ShowDisabledOptions[entityType]);
			}

			foreach (EntityType entityType in Enum.GetValues(typeof(EntityType)))
			{
				Global.Global.UserRegistry.StoreEnum(Constance.StandardRegitstry.DisplaySort, string.Format(Constance.StandardRegitstry.SortOptions, entityType), SortOptionsDic[entityType]);
			}

			foreach (EntityType entityType in Enum.GetValues(typeof(EntityType)))
			{
				Global.Global.UserRegistry.StoreBool(Constance.StandardRegitstry.DisplaySort, string.Format(Constance.StandardRegitstry.ArrangeAtoZ, entityType), IfArrangeAtoZ[entityType]);
			}
		} // end method SaveConfig
	}
}
