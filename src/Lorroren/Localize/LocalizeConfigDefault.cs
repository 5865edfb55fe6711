/*
 * Supplies the folder, domain and culture that T uses to open gettext catalogs; a subclass can
 * override any of the three virtual methods.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Lorroren.Localize
{
	/// <summary>
	/// Catalogs under StreamingAssets/locales, domain "messages", in the device's language.
	/// </summary>
	public class LocalizeConfigDefault : ILocalizeConfig
	{
		public virtual string GetLocalesDir()
		{
			return Path.Combine(Application.streamingAssetsPath, "locales");
		}

		public virtual string GetDefaultDomain()
		{
			return "messages";
		}

		public virtual CultureInfo GetCultureInfo()
		{
			// Only eight languages map to a culture, and any other falls to InvariantCulture
			// rather than English. SystemLanguage.ChineseSimplified and ChineseTraditional are
			// separate values from Chinese, so they take the default too.
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Chinese: return new CultureInfo("zh");
				case SystemLanguage.English: return new CultureInfo("en");
				case SystemLanguage.French: return new CultureInfo("fr");
				case SystemLanguage.German: return new CultureInfo("de");
				case SystemLanguage.Italian: return new CultureInfo("it");
				case SystemLanguage.Japanese: return new CultureInfo("ja");
				case SystemLanguage.Korean: return new CultureInfo("ko");
				case SystemLanguage.Spanish: return new CultureInfo("es");
				default: return CultureInfo.InvariantCulture;
			}
		}
	}
}
