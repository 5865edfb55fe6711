namespace Lorroren.Http
{
	/// <summary>
	/// Base of the request bodies an IProtocol serializes.
	/// </summary>
	public class ReqBase
	{
	}
}
