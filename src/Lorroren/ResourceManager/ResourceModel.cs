using System.IO;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// One file kept at "category/name" on the server and under the persistent data path. The hash
	/// it was downloaded with is kept in PlayerPrefs, so a later run can tell whether the saved
	/// copy is still current.
	/// </summary>
	public class ResourceModel : IResourceModel
	{
		private const string HASH_KEY = "Lorroren.ResourceHash.";

		public string ServerHash { get; set; }
		public string LocalHash { get; set; }

		private string name;
		private string path;
		private bool localExists;
		private bool reserved;
		private bool isProtected;
		private byte[] binary;

		public virtual IResourceModel Init(string category, string name)
		{
			this.name = name;
			path = string.IsNullOrEmpty(category) ? name : category + "/" + name;
			return this;
		}

		public string GetName() { return name; }
		public string LocalPath() { return path; }
		public string ServerPath() { return path; }
		public byte[] GetBinaryData() { return binary; }

		public bool IsLoaded() { return binary != null && !IsNeedUpdate(); }
		public bool IsNeedUpdate() { return !localExists || ServerHash != LocalHash; }
		public bool IsLoadFromLocal() { return !IsNeedUpdate(); }

		public virtual void Unload()
		{
			binary = null;
			reserved = false;
		}

		public void ReserveLoad(bool isProtected = false)
		{
			reserved = true;
			this.isProtected = isProtected;
		}

		public virtual void UpdateOnLoaded(IResourceDataRes response)
		{
			if (IsNeedUpdate())
			{
				// Came from the server and is saved now: remember the hash it was fetched with.
				localExists = true;
				LocalHash = ServerHash;
				PlayerPrefs.SetString(HASH_KEY + path, LocalHash);
			}
			binary = response.GetBinaryData();
		}

		public bool IsShouldUnload(bool force = false) { return binary != null && (force || !isProtected); }
		public bool IsShouldLoad() { return reserved && !IsLoaded(); }

		public void CheckLocal()
		{
			localExists = File.Exists(FileManager.FileManager.GetPersistentDataPath(path));
			LocalHash = localExists ? PlayerPrefs.GetString(HASH_KEY + path, null) : null;
		}

		public void CheckHash(string serverHash)
		{
			ServerHash = serverHash;
		}

		public virtual IResourceDataRes DeserializeResponseData(WWW wwwData, string path)
		{
			return new ResourceDataRes(path, wwwData.bytes);
		}

		public virtual IResourceDataRes LoadFromLocal(string path)
		{
			return new ResourceDataRes(path, FileManager.FileManager.ReadBinary(FileManager.FileManager.GetPersistentDataPath(path)));
		}
	}
}
