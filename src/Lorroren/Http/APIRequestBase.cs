using System;
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Common;

namespace Lorroren.Http
{
	/// <summary>
	/// One request through URLConnection; APIClient is told when it has ended either way.
	/// </summary>
	public abstract class APIRequest : IAPIRequest
	{
		protected string url;
		protected URLConnection.HttpRequestMethodType methodType = URLConnection.HttpRequestMethodType.POST;
		protected Dictionary<string, string> headers;
		protected WWWForm form;
		protected byte[] postData;
		internal Action onEnd;

		public virtual void StartConnection()
		{
			// Under the persistent root, so a scene load does not drop the request.
			URLConnection.StartConnection(url, null, www => end(() => FinishConnection(www)), e => end(() => FailLoadConnection(e)),
				headers, form, postData, LorrorenRootObject.Instance().transform, methodType);
		}

		private void end(Action callback)
		{
			try
			{
				callback();
			}
			finally
			{
				Action done = onEnd;
				onEnd = null;
				if (done != null) done();
			}
		}

		public abstract void FinishConnection(WWW www);
		public abstract void FailLoadConnection(Exception exception);
	}
}
