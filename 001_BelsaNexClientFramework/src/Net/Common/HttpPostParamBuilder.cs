/*
 * Builds a URL-encoded form body from key=value pairs joined by ampersands.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BelsaNex.ClientFramework.Net.Common
{
	public class HttpPostParamBuilder
	{
		private readonly StringBuilder builder;

		public HttpPostParamBuilder()
		{
			builder = new StringBuilder();
		}

		public HttpPostParamBuilder(string text)
		{
			builder = new StringBuilder(text);
		}

		/// <summary>
		/// Appends a fragment that is already formatted, as is and without escaping. A null
		/// fragment is skipped, and an empty builder gets no leading ampersand.
		/// </summary>
		public void AddParams(string formattedParams)
		{
			if (formattedParams == null)
				return;
			
			if (builder.Length != 0)
				builder.Append( '&' );
			
			builder.Append( formattedParams );
		}
		
		public void AddParam( string key, long value )
		{
			AddParam(key, value.ToString());
		}
		
		public void AddParam( string key, int value )
		{
			AddParam( key, value.ToString() );
		}

		public void AddParam( string key, string value )
		{
			if ( builder.Length != 0 )
				builder.Append( '&' );

			builder.Append( Uri.EscapeDataString( key ) );
			builder.Append( '=' );
			builder.Append( Uri.EscapeDataString( value ) );
		}

		/// <summary>
		/// Repeats the key once for each element: key id with values 1 and 2 adds id=1&amp;id=2. An
		/// empty list adds nothing.
		/// </summary>
		public void AddArrayParam<T>( string key, IList<T> values )
		{
			for ( int i = 0; i < values.Count; i++ )
			{
				AddParam( key, values[ i ].ToString() );
			}
		}

		public override string ToString()
		{
			return builder.ToString();
		}
	}
}
