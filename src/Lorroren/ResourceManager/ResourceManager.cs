/*
 * Loads a set of resource models for a task, taking each from local storage or from a server, and
 * reports progress and completion. The manager is a singleton that starts each registered task as
 * a coroutine. That coroutine first fetches a shared hash file of name and hash pairs and then
 * calls the task's Run. Run fills in the server hash for each model, starts every load, and polls
 * until the task's waiting set is empty. Server results are written to persistent storage before
 * the model is updated.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.FileManager;

namespace Lorroren.ResourceManager
{
	public class ResourceManager : Lorroren.Common.SingletonMonoBehaviour<ResourceManager>
	{
		/// <summary>
		/// Tasks that have been registered and have not yet finished; each task removes itself
		/// through its own OnFinish handler.
		/// </summary>
		private List<ResourceTask> taskList = new List<ResourceTask>();
		public bool EnableUnloadTexture = true;
		public bool EnableUnloadAssetbundle = true;
		private string hashFile;
		/// <summary>
		/// Name-to-hash map shared by every task; each parsed hash file adds to it or overwrites
		/// entries, and nothing clears it.
		/// </summary>
		private Dictionary<string, string> hashDic = new Dictionary<string, string>();

		public event System.Action OnFinish;
		public event System.Action<int, int> OnProgress;

		public string GetHash (string FileName)
		{
			if (hashDic.ContainsKey (FileName)) {
				return hashDic [FileName];
			} else {
				return null;
			}
		}


		public void RegistResourceTask (ResourceTask task)
		{
			// Adds whatever delegate the manager's OnProgress holds at this moment, so handlers
			// added to the manager later never reach this task.
			task.OnProgress += OnProgress;
			task.OnFinish += delegate {
				taskList.Remove(task);
				if(OnFinish!=null) OnFinish();
			};
			taskList.Add (task);
			StartCoroutine (RunTask (task));
		}

		private IEnumerator RunTask (ResourceTask task)
		{

			// Each run has its own flag, so a task waits a frame at a time until its own hash
			// file has arrived and been parsed, or has failed (the task then runs with the hashes
			// it has).
			bool hashFileDownloadFinished = false;
			HashFileAPI api = HashFileAPI.CreateConnection (task.getHashFileUrl (), (res) => {
				hashFileDownloadFinished = true;
				onHashFileDownloadFinish (res);
			}, (e) => hashFileDownloadFinished = true);
			APIClient.RegistAPI (api);
			while (!hashFileDownloadFinished) {
				yield return null;
			}
			task.Run ();
		}

		private void onHashFileDownloadFinish (HashFileDataRes res)
		{
			hashFile = res.text;
			parseHashFile (hashFile);
		}

		private void parseHashFile (string text)
		{
			StringReader sReader = new StringReader (text);
			string temp = null;
			while ((temp = sReader.ReadLine()) != null) {
				string[] strArray = temp.Split (' ');
				// Each line is read as a name, a space, then a hash; a later line with the same
				// name overwrites the earlier one.
				hashDic [strArray [0]] = strArray [1];
			}
		}
	}

	public class ResourceTask
	{

		/// <summary>
		/// When false, each model's server hash is set to its local hash, so the hash file
		/// downloaded beforehand has no effect on it.
		/// </summary>
		public bool NeedCheckHash = false;
		private int downloadCounter;
		private bool working = false;
		private bool finished = false;
		private string serverUrl;
		private string hashFileUrl;
		public event System.Action OnFinish;
		public event System.Action<int, int> OnProgress;
		public event System.Action<Exception> OnError;
		public Dictionary<string, IResourceModel> LoadedResourceDictionary{ get; set; }
		private Dictionary<string, IResourceModel> waitingResourceDictionary{ get; set; }
		/// <summary>
		/// Only CreateResourceTask can build a task, so both dictionaries always exist before any
		/// other call.
		/// </summary>
		private ResourceTask (string hash_file_url, string server_url)
		{
			this.serverUrl = server_url;
			this.hashFileUrl = hash_file_url;
			LoadedResourceDictionary = new Dictionary<string, IResourceModel> ();
			waitingResourceDictionary = new Dictionary<string, IResourceModel> ();
		}

		public static ResourceTask CreateResourceTask(string hash_file_url,string server_url){
			return new ResourceTask(hash_file_url, server_url);
		}

		public string getHashFileUrl ()
		{
			return hashFileUrl;
		}

		public bool IsWorking ()
		{
			return working;
		}

		public bool IsFinished ()
		{
			return finished;
		}
	
		public void Run ()
		{
			working = true;
			finished = false;
			checkHash ();
			startDownload ();
			ResourceManager.Instance.StartCoroutine (waitForDownload ());
		}

		public void AddResourceList (string category, List<IResourceModel> resources, bool setProtected = false)
		{
			// Changes are refused once Run has started; a name that is already present makes
			// Dictionary.Add throw.
			if (IsWorking ())
				return;
			foreach (IResourceModel model in resources) {
				LoadedResourceDictionary.Add (model.GetName (), model);
			}
		}

		private void checkHash ()
		{
			foreach (ResourceModel model in LoadedResourceDictionary.Values) {
				model.CheckLocal ();
				if (NeedCheckHash) {
					model.ServerHash = ResourceManager.Instance.GetHash (model.ServerPath ());
				} else {
					model.ServerHash=model.LocalHash;
				}
			}
		}

		private void startDownload ()
		{
			// Keyed by the path being fetched, so two models with the same path make Add throw.
			waitingResourceDictionary.Clear ();
			downloadCounter = 0;
			foreach (IResourceModel m in LoadedResourceDictionary.Values) {
				if (m.IsLoaded ())
					continue;
				string path = null;
				if (m.IsLoadFromLocal ()) {
					path = m.LocalPath ();
				} else {
					path = m.ServerPath ();
				}
				waitingResourceDictionary.Add (path, m);
				downloadCounter++;

				if (m.IsLoadFromLocal () && !m.IsNeedUpdate ()) {
					// Unity runs a coroutine up to its first yield inside StartCoroutine, and
					// loadFromLocal reports before yielding, so local results are applied while
					// this loop is still running.
					ResourceManager.Instance.StartCoroutine (loadFromLocal (path, m, (res) => {
						onDownloadFinish (res);
					}));
				} else {
					ResourceAPI api = ResourceAPI.CreateConnection (serverUrl, path, m, 
						(wwwData,wwwModel) => {
							onDownloadFinish (wwwModel.DeserializeResponseData (wwwData,path));
						},
						(e) => {
							// A failed path leaves the waiting set too, so OnFinish still follows the error.
							waitingResourceDictionary.Remove (path);
							if (OnError != null) OnError (e);
						});
					APIClient.RegistAPI (api);
				}

			}
		}

		private void onDownloadFinish (IResourceDataRes res)
		{
			// Ignores results whose path is no longer waiting, such as one that already failed.
			if (!waitingResourceDictionary.ContainsKey (res.GetPath ())) {
				return;
			}
			IResourceModel m = waitingResourceDictionary [res.GetPath ()];
			waitingResourceDictionary.Remove (res.GetPath ());

			if (!m.IsLoadFromLocal ()) {
				// Only server data is saved, under the persistent data path at the model's local
				// path, so that a later run can load it locally.
				saveFile (m.LocalPath (), res.GetBinaryData ());
			}

			m.UpdateOnLoaded (res);
		}

		private void saveFile (string path, byte[] data)
		{
			if (data == null) {
				return;
			}
			FileManager.FileManager.WriteBinary (FileManager.FileManager.GetPersistentDataPath (path), data);
		}


		private IEnumerator loadFromLocal (string path, IResourceModel targetModel, Action<IResourceDataRes> onFinish)
		{
			onFinish (targetModel.LoadFromLocal (path));
			yield return 0;
		}



		private IEnumerator waitForDownload ()
		{
			while (waitingResourceDictionary.Count>0) {
				if (OnProgress != null) {
					// Reports done and total: with 5 loads started and 2 still waiting it sends
					// (3, 5). If nothing was waiting, OnFinish fires on the first step and no
					// progress is sent.
					OnProgress (downloadCounter - waitingResourceDictionary.Count, downloadCounter);
				}	
				yield return null;
			}
			if (OnFinish != null) {
				OnFinish ();
			}
			working = false;
			finished = true;
		}
	}
}
