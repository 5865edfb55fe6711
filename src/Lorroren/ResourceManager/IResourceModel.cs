/*
 * Describes a resource, set up by category and name, that tracks load state, compares hashes
 * against the server, and builds response data from WWW downloads or local files.
 */
using UnityEngine;

namespace Lorroren.ResourceManager
{
	public interface IResourceModel
	{
		string GetName();
		string LocalPath();
		string ServerPath();

		bool IsLoaded();
		bool IsNeedUpdate();
		bool IsLoadFromLocal();

		void Unload();

		/// <summary>
		/// Returns the model itself, so setup can be chained after construction.
		/// </summary>
		IResourceModel Init( string category, string name );
		void ReserveLoad( bool isProtected=false );
		void UpdateOnLoaded( IResourceDataRes response );

		bool IsShouldUnload( bool force=false );
		bool IsShouldLoad();

		void CheckLocal();
		void CheckHash( string serverHash );
		IResourceDataRes DeserializeResponseData( WWW wwwData, string path );
		IResourceDataRes LoadFromLocal( string path );
	}
}
