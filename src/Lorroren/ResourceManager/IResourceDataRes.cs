/*
 * Pairs a resource's raw bytes with a path, each readable and settable.
 */
namespace Lorroren.ResourceManager
{
	public interface IResourceDataRes
	{
		byte[] GetBinaryData();
		string GetPath();

		void SetBinaryData( byte[] _bianry );
		void SetPath( string _path );
	}
}
