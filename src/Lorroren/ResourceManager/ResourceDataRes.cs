/*
 * A path paired with its bytes, as ResourceModel builds from a download or a local read; both can
 * be replaced after construction.
 */
namespace Lorroren.ResourceManager
{
	public class ResourceDataRes : IResourceDataRes
	{
		private byte[] binary;
		private string path;

		public ResourceDataRes(string _path, byte[] _binary)
		{
			path = _path;
			binary = _binary;
		}

		public byte[] GetBinaryData() { return binary; }
		public string GetPath() { return path; }

		public void SetBinaryData(byte[] _bianry) { binary = _bianry; }
		public void SetPath(string _path) { path = _path; }
	}
}
