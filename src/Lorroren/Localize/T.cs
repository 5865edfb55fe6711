using System.Collections.Generic;
using NGettext;

namespace Lorroren.Localize
{
	/// <summary>
	/// gettext catalogs by domain, read from localesDir/lang/LC_MESSAGES/domain.mo in the
	/// configured culture; a string with no translation comes back as given.
	/// </summary>
	public static class T
	{
		private static Dictionary<string, ICatalog> catalogs = new Dictionary<string, ICatalog>();

		public static void ClearCatalog()
		{
			catalogs.Clear();
		}

		public static ICatalog Get(string localesDir, string domain)
		{
			return catalogs[domain] = new Catalog(domain, localesDir, LocalizeConfigManager.Config.GetCultureInfo());
		}

		public static ICatalog Get(string domain)
		{
			ICatalog catalog;
			return catalogs.TryGetValue(domain, out catalog) ? catalog : Get(LocalizeConfigManager.Config.GetLocalesDir(), domain);
		}

		public static ICatalog Get()
		{
			return Get(LocalizeConfigManager.Config.GetDefaultDomain());
		}
	}
}
