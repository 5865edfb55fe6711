/*
 * A GET for one resource file. On success, onFinish gets the response together with the model it
 * was made for, so the caller can tell which resource arrived; a failure goes to onError.
 */
using System;
using UnityEngine;
using Lorroren.ResourceManager;

namespace Lorroren.Http
{
	public class ResourceAPI : APIRequest
	{
		private IResourceModel model;
		private Action<WWW, IResourceModel> onFinish;
		private Action<Exception> onError;

		public static ResourceAPI CreateConnection(string serverUrl, string path, IResourceModel model, Action<WWW, IResourceModel> onFinish, Action<Exception> onError)
		{
			ResourceAPI api = new ResourceAPI();
			// Exactly one slash joins the parts: server "srv/" and path "/a/b" give "srv/a/b".
			api.url = serverUrl.TrimEnd('/') + "/" + path.TrimStart('/');
			api.methodType = URLConnection.HttpRequestMethodType.GET;
			api.model = model;
			api.onFinish = onFinish;
			api.onError = onError;
			return api;
		}

		public override void FinishConnection(WWW www)
		{
			if (onFinish != null) onFinish(www, model);
		}

		public override void FailLoadConnection(Exception exception)
		{
			if (onError != null) onError(exception);
		}
	}
}
