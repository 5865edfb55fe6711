using System.IO;

namespace Lorroren.FileManager
{
	public static class FileManager
	{
		/// <summary>
		/// Android: keep files in internal storage even when external storage is there. Read by
		/// LorrorenBuildSettings.
		/// </summary>
		public static bool ForceSwitchInternal = false;

		public static string GetPersistentDataPath(string path)
		{
			return Path.Combine(FileManagerConfigManager.Config.GetPersistentDataPath(), path);
		}

		public static void WriteBinary(string path, byte[] data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
		}

		public static byte[] ReadBinary(string path)
		{
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}
	}
}
