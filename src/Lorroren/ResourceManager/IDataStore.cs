/*
 * Specifies a key-value store holding untyped entries plus typed models, read by type alone or by
 * type and key, and exposing its backing Hashtable.
 */
using System.Collections;

namespace Lorroren.ResourceManager
{
	public interface IDataStore
	{
		void Set( object key, object value );
		object Get( object key );
		void Delete( object key );
		bool HasKey( object key );

		T GetModel<T>();
		T GetModel<T>( object key );
		void SetModel<T>( T value );
		void SetModel<T>( object key, T value );
		void DeleteModel<T>();

		void Clear();
		int Count();

		Hashtable GetDB();
	}
}
