/*
 * Reads a version check reply: the version plus the schema, molds and language locations from the
 * data object, and optional terms and privacy links. With no data object every field stays null,
 * and GetFilesToUpdate returns null for a null version.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Loading.Response
{
	public class HttpVersionResponse
	{
		public readonly string version;
		public readonly string schema;
		public readonly string molds;
		public readonly string language;
		public readonly string termsUrl;
		public readonly string privacyUrl;

		public HttpVersionResponse(JsonData jsonData)
		{
			JsonData versionData = jsonData.Get("data");

			if (versionData != null)
			{
				version = versionData.Get("version").GetString(true);
				schema = versionData.Get("schema").GetString(true);
				molds = versionData.Get("molds").GetString(true);
				language = versionData.Get("language").GetString(true);

				termsUrl = versionData.Get("terms_url").GetString(false);
				privacyUrl = versionData.Get("privacy_url").GetString(false);
			}
		}
	}
}
