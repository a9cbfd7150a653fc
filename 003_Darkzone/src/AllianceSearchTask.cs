/*
 * Searches a realm's alliances by a name or tag string and reports matches through an
 * IAllianceSearchCallback. ValidateSearchText is public and static, so input can be checked before
 * a task exists; Validate reuses it, along with checks for a current player and a positive realm
 * uid. The response's data.results array is parsed into AllianceMold objects and copied into a
 * list of Alliance for SearchSuccess. A null or empty parse result leads to SearchFail.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Utils;
using LibJsonSchema.Constraints;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Data;
using MeltaTro.Utils;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;

using BelsaNex.ClientUnity.Data;

using LitJson;

using MeltaTro.Data;

public class AllianceSearchTask : BaseTask
{
	private long realmUid;
	private string nameTagSearch;
	private IAllianceSearchCallback callback;
	/// <summary>
	/// Accepts either 3 or 4 capital letters or digits, or 3 to 16 characters forming at most three
	/// words split by single whitespace characters: "AB1" and "Red Star Fleet" match, while "ab"
	/// and "a b c d" do not.
	/// </summary>
	private static string TagNamePattern = "^([A-Z0-9]{3,4}|(?=.{3,16}$)\\S+(\\s\\S+)?(\\s\\S+)?)$";

	public AllianceSearchTask(long realmUid, string nameSearch, IAllianceSearchCallback callback)
	{
		this.realmUid = realmUid;
		this.nameTagSearch = nameSearch;
		this.callback = callback;
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			return false;
		}

		if (realmUid <= 0)
		{
			return false;
		}

		if (ValidateSearchText (nameTagSearch) != SearchValidationResult.Success)
		{
			return false;
		}

		return true;
	}

	public static SearchValidationResult ValidateSearchText (string nameTagSearch)
	{
		//null it meant to validate when the button is pressed, don't need another check later in the code
		if (nameTagSearch == null)
		{
			return SearchValidationResult.EmptyText;
		}

		StringConstraint nameConstraint = Alliance.GetConstraint ("name");
		StringConstraint tagConstraint = Alliance.GetConstraint ("tag");
		// Without both schema constraints the lengths cannot be checked, so the text is reported
		// as invalid.
		if (nameConstraint == null || tagConstraint == null)
		{
			return SearchValidationResult.ContainsInvalidText;
		}

		// Text is too long only when it exceeds both limits, and too short only when it is under
		// both, so text that fits either the name range or the tag range reaches the pattern
		// check.
		if (nameTagSearch.Length > nameConstraint.maxLength && nameTagSearch.Length > tagConstraint.maxLength)
		{
			return SearchValidationResult.SearchTooLong;
		}

		if (nameTagSearch.Length < nameConstraint.minLength && nameTagSearch.Length < tagConstraint.minLength)
		{
			return SearchValidationResult.SearchTooShort;
		}

		if (StringUtils.ContainsControlCharacters (nameTagSearch) || !Regex.IsMatch (nameTagSearch, TagNamePattern))
		{
			return SearchValidationResult.ContainsInvalidText;
		}

		return SearchValidationResult.Success;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder builder = new HttpPostParamBuilder();
		builder.AddParam("realm_uid", realmUid);
		builder.AddParam("alliance_name_tag_search", nameTagSearch);

		return new NetCommand(CommandInterface.Alliance + "search", builder.ToString());
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override void OnRequestReceived (NetCommandRequest request)
	{
		base.OnRequestReceived (request);

		var results = request.JsonData;
		JsonData dataJson = results.Get ("data");
		// When data or data.results is absent, neither SearchSuccess nor SearchFail is called.
		if (dataJson != null) {
			JsonData resultsJson = dataJson.Get ("results");
			if (resultsJson != null) {
				AllianceMold[] molds = resultsJson.ParseBaseObjectArray<AllianceMold> (MoldManager.Get (), false);
				if (molds != null && molds.Length > 0) {
					List<Alliance> retrieved = new List<Alliance> (molds.Length);
					GameData.CopyArrayToList <AllianceMold, Alliance> (molds, retrieved);
					callback.SearchSuccess (retrieved);
				} else {
					callback.SearchFail ();
				}
			}
		}
	}
}
