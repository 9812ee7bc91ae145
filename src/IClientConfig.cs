/*
 * Defines a configuration contract whose implementers load and save their settings, along with
 * enums for folder direction, record linking, sorting, estimate, opportunity and phone filters,
 * measurement and name display order.
 */
using PELDEBEX.Client.Config;
using System;

namespace ModuleSupport {
	internal class ModuleInitializer {
		private static Boolean initialized;
		internal static void Initialize() {
		}
	}
}
namespace PELDEBEX.Client.Config {
	public interface IClientConfig {
		void LoadConfig();
		void SaveConfig();
	}
	public enum FolderType {
		None,
		Incoming,
		Outgoing,
	}
	public enum LinkingSettings {
		LinkContactsCompanies,
		LinkCompanysConatcts,
		LinkContactsCompaniesProject,
		LinkCompanysConatctsProject,
		LinkContactsCategoriesByProject,
		LinkCompaniesCategoriesByProject,
	}
	public enum SortOptions {
		None,
		Name,
		CreatedDate,
		LastActivityTime,
		Priority,
		IsPurchased,
	}
	/// <summary>
	/// Only the three show-option enums carry Serializable, and each has a Both or All member that
	/// covers its other two.
	/// </summary>
	[Serializable]
	public enum InvoiceShowOption {
		Estimate,
		Invoice,
		Both,
	}
	[Serializable]
	public enum OpportunityShowOptions {
		Opportunity,
		Sale,
		Both,
	}
	[Serializable]
	public enum PhoneShowOptions {
		All,
		CallRecord,
		Voicemail,
	}
	public enum MeasurementType {
		Green,
		Black,
	}
	public enum TextDisplayOptions {
		None,
		FirstLast,
		LastFirst,
	}
}
