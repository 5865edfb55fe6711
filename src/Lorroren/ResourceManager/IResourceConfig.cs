/*
 * Supplies an asset version, root directory names, per-platform bundle category names, and
 * builders of server and local paths from a category and file name.
 */
namespace Lorroren.ResourceManager
{
	public interface IResourceConfig
	{
		string	GetAssetVersion();
		string	GetAssetBundleRootDirectoryName();
		string	GetTextureRootDirectoryName();

		string	GetAssetBundleIosCategoryName();
		string	GetAssetBundleAndroidCategoryName();
		string	GetAssetBundleEditorCategoryName();

		/// <summary>
		/// Unlike the local bundle path, the server path also takes a hash.
		/// </summary>
		string	GetAssetBundleServerPath( string category, string fileName, string hash );
		string	GetAssetBundleLocalPath( string category, string fileName );

		string	GetServerPath( string category, string fileName );
		string	GetLocalPath( string category, string fileName );
	}
}
