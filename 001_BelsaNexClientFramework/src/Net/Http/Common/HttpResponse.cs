/*
 * Holds the outcome of an HTTP exchange: a result code plus either the body bytes or an exception
 * and a message. Error and Cancelled are shared instances, and every property has a public setter,
 * so changing one of them changes it for every user.
 */
using System;

namespace BelsaNex.ClientFramework.Net.Http.Common
{
	public class HttpResponse
	{
		public static readonly HttpResponse Error		= new HttpResponse( NetworkResult.Error	   );
		public static readonly HttpResponse Cancelled	= new HttpResponse( NetworkResult.Cancelled );
		
		public Exception	Exception	{ get; set; }
		public string		Message		{ get; set; }
		public NetworkResult Result		{ get; set; }
		public byte[]		Data		{ get; set; }

		public HttpResponse( NetworkResult result )
		{
			Result		= result;
			Exception	= null;
			Message		= null;
			Data        = null;
		}

		public HttpResponse( NetworkResult result, byte[] data )
		{
			Result		= result;
			Exception	= null;
			Message		= null;
			Data        = data;
		}

		public HttpResponse( NetworkResult result, Exception exception, string message )
		{
			Result		= result;
			Exception	= exception;
			Message		= message;
			Data        = null;
		}
	}
}
