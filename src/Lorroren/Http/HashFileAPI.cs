/*
 * A GET request whose response text goes to onFinish, wrapped in a HashFileDataRes; a failure goes
 * to onError with its exception. Either callback may be null and is then skipped.
 */
using System;
using UnityEngine;

namespace Lorroren.Http
{
	public class HashFileAPI : APIRequest
	{
		private Action<HashFileDataRes> onFinish;
		private Action<Exception> onError;

		public static HashFileAPI CreateConnection(string url, Action<HashFileDataRes> onFinish, Action<Exception> onError)
		{
			HashFileAPI api = new HashFileAPI();
			api.url = url;
			api.methodType = URLConnection.HttpRequestMethodType.GET;
			api.onFinish = onFinish;
			api.onError = onError;
			return api;
		}

		public override void FinishConnection(WWW www)
		{
			if (onFinish != null) onFinish(new HashFileDataRes(www.text));
		}

		public override void FailLoadConnection(Exception exception)
		{
			if (onError != null) onError(exception);
		}
	}
}
