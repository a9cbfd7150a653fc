using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// The player-facing text of a server error code or a client-side march check. A server error's
/// key is "error_code_" and its number, so each code (and every other name of it) has one text.
/// </summary>
public class ErrorDescriptions
{
	public static readonly ErrorDescriptions Instance = new ErrorDescriptions();

	public const string ErrorCodePrefix = "error_code_";
	public const string MarchValidationPrefix = "march_validation_";

	[Translate("The connection to the server was lost.")]
	public const string error_code_80001 = "error_code_80001";

	[Translate("An unknown error occurred.")]
	public const string error_code_minus_1 = "error_code_-1";

	[Translate("You must be in an alliance to do this.")]
	public const string error_code_10129 = "error_code_10129";

	[Translate("This rally is full.")]
	public const string error_code_10133 = "error_code_10133";

	[Translate("These troops have already marched.")]
	public const string error_code_10134 = "error_code_10134";

	[Translate("That alliance tag is already taken.")]
	public const string error_code_10008 = "error_code_10008";

	[Translate("That alliance name is already taken.")]
	public const string error_code_10009 = "error_code_10009";

	[Translate("That name is already taken.")]
	public const string error_code_10013 = "error_code_10013";

	[Translate("That name is not permitted.")]
	public const string error_code_10018 = "error_code_10018";

	/// <summary>
	/// Null when neither the language files nor the defaults above hold a text for the code.
	/// </summary>
	public string Get(Error error)
	{
		string key = ErrorCodePrefix + (int)error;
		return LanguageContext.GetScriptLanguageEntry(key, LanguageContext.Instance.GetDefaultText(key));
	}

	/// <summary>
	/// The reason a march failed the client's own checks; the reason's name when no text is held.
	/// </summary>
	public string GetClient(MarchValidationResult result)
	{
		string key = MarchValidationPrefix + result;
		return LanguageContext.GetScriptLanguageEntry(key, LanguageContext.Instance.GetDefaultText(key) ?? result.ToString());
	}
}
