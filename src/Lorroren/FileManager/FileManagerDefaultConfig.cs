/*
 * Default config: files go under Unity's Application.persistentDataPath.
 */
using UnityEngine;

namespace Lorroren.FileManager
{
	public class FileManagerDefaultConfig : IFileManagerConfig
	{
		public virtual string GetPersistentDataPath()
		{
			return Application.persistentDataPath;
		}
	}
}
