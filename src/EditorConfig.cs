/*
 * Keeps the editor's default font name and size in static fields and persists them under the
 * Editor section of the user registry. The initial field values act as defaults. LoadConfig only
 * replaces a field when the registry holds non-empty text. The size is written and parsed with the
 * invariant culture, so a value such as 11.5 round-trips whatever the user's decimal separator is.
 */
using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using PELDEBEX.Client.Language;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
	/// <summary>
	/// Define editor configurations, consistent with server side configuration settings
	/// </summary>
	public class EditorConfig: IClientConfig
	{
		public static string DefaultFont = @"PT Sans";
		public static float  DefaultFontSize = 11;

		private static readonly object _lockHelper = new object();
		private static EditorConfig instance = null;

		private EditorConfig()
		{
		}

		public static EditorConfig InstanceOf()
		{
			lock (_lockHelper)
			{
				if (instance == null)
				{
					instance = new EditorConfig();
				}
				return instance;
			}
		}

		public void LoadConfig()
		{
			// A missing or empty value leaves the current font name unchanged.
			string fontType = Global.Global.UserRegistry.LoadKey(Constance.StandardRegitstry.Editor, Constance.StandardRegitstry.DefaultFont);
			if (!string.IsNullOrEmpty(fontType))
				DefaultFont = fontType;
			string fontSize = Global.Global.UserRegistry.LoadKey(Constance.StandardRegitstry.Editor, Constance.StandardRegitstry.DefaultFontSize);
			if (!string.IsNullOrEmpty(fontSize))
				DefaultFontSize = Convert.ToSingle(fontSize, CultureInfo.InvariantCulture);
		}

		public void SaveConfig()
		{
			Global.Global.UserRegistry.StoreKey(Constance.StandardRegitstry.Editor, Constance.StandardRegitstry.DefaultFont, DefaultFont);
			Global.Global.UserRegistry.StoreKey(Constance.StandardRegitstry.Editor, Constance.StandardRegitstry.DefaultFontSize, DefaultFontSize.ToString(CultureInfo.InvariantCulture));
		}
	}
}
