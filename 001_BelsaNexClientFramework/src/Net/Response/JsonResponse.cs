using LitJson;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Utils;

namespace BelsaNex.ClientFramework.Net.Response
{
	/// <summary>
	/// Wrapper object for standard server responses
	/// </summary>
	public class JsonResponse
	{
		/// <summary>
		/// Value of the "type" field that marks a reply as successful; any other value, or a
		/// missing field, counts as failure.
		/// </summary>
		public static readonly string					SuccessResponse			= "success";
		public static readonly string                   ErrorResponse			= "error";

		/// <summary>
		/// Location of the server's debug text, read as data.debug.message.
		/// </summary>
		public static JsonPath ErrorMessagePath = new JsonPath
			(
					"debug",
					"message"
			);

		public readonly Error	error;
		public readonly bool	success				= true;
		public readonly string	errorMessage		= null;

		public readonly long   time;

		/// <summary>
		/// Parses the standard reply envelope. Order matters: success must be set before GetError
		/// runs, because GetError returns None whenever success is true.
		/// </summary>
		public JsonResponse( JsonData data )
		{
			// Check if it was a success
			string type = data.Get("type").GetString();
			success = ( type != null && type.Equals( SuccessResponse ) );

			// Parse the error from the JSON
			error = GetError( data );

			// Parse out the debug message from the response
			if ( error != Error.None )
			{
				// Only read when an error code was found, so a failed reply without an "error"
				// field also leaves errorMessage null.
				errorMessage = GetDebugErrorMessage(data);
			}

			// Parse out the time from the response, this value is a Unix timestamp in seconds
			time = data.Get("time").GetLong();
		}

		/// <summary>
		/// Converts the response JSON into an Error type found in the enum
		/// </summary>
		/// <param name="jsonData">Response of the server in JSON format</param>
		/// <returns>An error value taken from the enumeration</returns>
		private Error GetError( JsonData jsonData )
		{
			// A successful reply never carries an error, even if an "error" field is present.
			if ( success )
			{
				return Error.None;
			}

			JsonData errorData = jsonData.Get("error");
			// A failed reply with no error code still yields Error.None, so callers cannot tell it
			// apart from success by error alone.
			if ( errorData == null )
			{
				return Error.None;
			}

			return errorData.GetInt().GetError();
		}

		/// <summary>
		/// Parses the string reason for an error if present in the JSON response
		/// </summary>
		/// <param name="jsonData">Response of the server in JSON format</param>
		/// <returns>A string of the error reason, if contained</returns>
		private string GetDebugErrorMessage( JsonData jsonData )
		{
			if (jsonData == null)
			{
				return null;
			}

			JsonData valueData = ErrorMessagePath.Get( jsonData );
			// Only a JSON string is accepted here; a number or object at this path gives null
			// instead of a converted value.
			if ( valueData == null || !valueData.IsString )
			{
				return null;
			}

			return (string)valueData;
		}
	}
}
