/*
 * RegistAPI queues a request, and next starts one only when none is running. Each request's onEnd
 * clears current and starts the following one, so requests never overlap.
 */
using System.Collections.Generic;
using Lorroren.Common;

namespace Lorroren.Http
{
	/// <summary>
	/// Runs registered requests one at a time, in the order registered.
	/// </summary>
	public class APIClient : SingletonMonoBehaviour<APIClient>
	{
		private Queue<APIRequest> queue = new Queue<APIRequest>();
		private APIRequest current;

		public static bool IsWorking { get { return Instance.current != null; } }

		public static void RegistAPI(APIRequest api)
		{
			if (api == null) return;
			Instance.queue.Enqueue(api);
			Instance.next();
		}

		public static void RegistAPI(APIRequest[] apis)
		{
			if (apis == null) return;
			foreach (APIRequest api in apis)
			{
				RegistAPI(api);
			}
		}

		private void next()
		{
			if (current != null || queue.Count == 0) return;
			current = queue.Dequeue();
			// onEnd is set before the start, so even a request that ends at once still moves the
			// queue on.
			current.onEnd = () => { current = null; next(); };
			current.StartConnection();
		}
	}
}
