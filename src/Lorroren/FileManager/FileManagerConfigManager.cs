/*
 * Holds the IFileManagerConfig that FileManager asks for its base path; SetConfig replaces it for
 * all later calls.
 */
namespace Lorroren.FileManager
{
	public interface IFileManagerConfig
	{
		string GetPersistentDataPath();
	}

	public static class FileManagerConfigManager
	{
		internal static IFileManagerConfig Config = new FileManagerDefaultConfig();

		public static void SetConfig(IFileManagerConfig config)
		{
			Config = config;
		}
	}
}
