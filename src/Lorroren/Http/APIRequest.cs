/*
 * Defines HTTP contracts: a config yielding a crypt key, a request told of start, WWW completion
 * or failure, and a protocol converting requests and responses.
 */
using System;

namespace Lorroren.Http
{
	public interface IAPIConfig
	{
		string GetCryptKey();
	}

	public interface IAPIRequest
	{
		void StartConnection();
		void FinishConnection(UnityEngine.WWW www);
		void FailLoadConnection(Exception exception);
	}

	public interface IProtocol
	{
		byte[] SerializeRequest<Req>( Req reqData )
			where Req		: ReqBase;
		
		Res DeserializeResponse<Res>( UnityEngine.WWW wwwResponse );
	}
}
