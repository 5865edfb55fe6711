/*
 * Default IAPIConfig: GetCryptKey always returns the built-in key constant.
 */
namespace Lorroren.Http
{
	public class APIConfig : IAPIConfig
	{
		// 32 bytes: Crypto takes 16, 24 or 32.
		public const string DEFAULT_CRYPT_KEY = "Lr0rr3nDefaultCryptKey0123456789";

		public string GetCryptKey()
		{
			return DEFAULT_CRYPT_KEY;
		}
	}
}
