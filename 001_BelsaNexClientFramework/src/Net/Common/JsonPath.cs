using System;

using LitJson;

namespace BelsaNex.ClientFramework.Net.Common
{
	/// <summary>
	/// Sets a path that can be used to dig into JsonData.
	/// </summary>
	public class JsonPath
	{
		/// <summary>
		/// Shared path to data.result in a reply.
		/// </summary>
		public static readonly JsonPath ResultPath = new JsonPath( "data", "result" );

		private readonly string[] path;

		/// <summary>
		/// Rejects a null array or any null or empty step up front, so Get and IsPath never meet a
		/// bad step. A zero-length path is allowed and makes Get return the root itself.
		/// </summary>
		public JsonPath( params string[] path )
		{
			this.path = path;

			if ( path == null )
				throw new ArgumentNullException( "Path should not be null." );

			for( int i = 0; i < path.Length; i++ )
			{
				string step = path[ i ];
				if ( step == null || step.Length == 0 )
					throw new ArgumentException( "Invalid path" );
			}
		}

		/// <summary>
		/// Determines whether the path exists in the specified root object.
		/// </summary>
		public bool IsPath( JsonData rootObject )
		{
			JsonData data = rootObject;
			for( int i = 0; i < path.Length; i++ )
			{
				string step = path[i];
				data = data.Get( step );

				if ( data == null )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Walks one key per step and returns null at the first missing one, e.g.
		/// ("debug","message") on {"debug":{}} gives null rather than throwing.
		/// </summary>
		public JsonData Get( JsonData rootObject )
		{
			JsonData data = rootObject;
			for( int i = 0; i < path.Length; i++ )
			{
				string step = path[i];
				data = data.Get( step );

				if ( data == null )
				{
					return null;
				}
			}
			return data;
		}
	}
}
