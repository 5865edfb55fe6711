/*
 * Holds the raw text of a hash file response, unparsed.
 */
namespace Lorroren.Http
{
	public class HashFileDataRes
	{
		public string text;

		public HashFileDataRes(string text)
		{
			this.text = text;
		}
	}
}
