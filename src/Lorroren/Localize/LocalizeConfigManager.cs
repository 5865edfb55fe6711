/*
 * Holds the ILocalizeConfig that T reads. After SetConfig, catalogs T has already cached keep
 * their old culture until ClearCatalog.
 */
using System.Globalization;

namespace Lorroren.Localize
{
	public interface ILocalizeConfig
	{
		string GetLocalesDir();
		string GetDefaultDomain();
		CultureInfo GetCultureInfo();
	}

	public static class LocalizeConfigManager
	{
		internal static ILocalizeConfig Config = new LocalizeConfigDefault();

		public static void SetConfig(ILocalizeConfig config)
		{
			Config = config;
		}
	}
}
