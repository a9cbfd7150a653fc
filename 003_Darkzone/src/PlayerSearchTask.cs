/*
 * Searches for players by name and passes matches to a callback. ValidateSearchText is public and
 * static so callers can check input before creating the task. It applies the name length
 * constraint and then a pattern check. When the reply has data.results, the current player is
 * removed from the parsed list. SearchSuccess receives the rest, and SearchFail is called if
 * nothing remains or parsing returns null.
 */
using System;
using System.Text.RegularExpressions;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using MeltaTro.Utils;

public class PlayerSearchTask : BaseTask
{
    string nameSearch;
    IPlayerSearchCallback callback;

    public PlayerSearchTask(string nameSearch, IPlayerSearchCallback callback)
    {
        this.nameSearch = nameSearch;
        this.callback = callback;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        if (ValidateSearchText(nameSearch) != SearchValidationResult.Success)
        {
            return false;
        }

        return true;
    }

    public static SearchValidationResult ValidateSearchText(string nameSearch)
    {
        // Only null maps to EmptyText. An empty string is caught by the minimum length check
        // instead.
        if (nameSearch == null)
        {
            return SearchValidationResult.EmptyText;
        }
        {
            var constraint = Player.GetConstraint("name");
            if (constraint == null)
            {
                // Without a "name" constraint, every search is treated as invalid text.
                return SearchValidationResult.ContainsInvalidText;
            }
            // Length is checked against the constraint before the pattern, so the more specific
            // reason is reported first.
            if (nameSearch.Length < constraint.minLength)
            {
                return SearchValidationResult.SearchTooShort;
            }
            if (nameSearch.Length > constraint.maxLength)
            {
                return SearchValidationResult.SearchTooLong;
            }
        }

        if (StringUtils.ContainsControlCharacters(nameSearch) ||
            !Regex.IsMatch(nameSearch, "^(?=.{3,16}$)\\S+(\\s\\S+)?$"))
        {
            return SearchValidationResult.ContainsInvalidText;
        }

        return SearchValidationResult.Success;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("player_name_search", nameSearch);

        return new NetCommand(CommandInterface.Player + "search", postParams.ToString());
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        JsonData json = request.JsonData;

        JsonData dataJson = json.Get("data");
        if (dataJson != null)
        {
            JsonData resultsJson = dataJson.Get("results");
            // If data or data.results is missing, neither callback method is called.
            if (resultsJson != null)
            {
                PlayerMold[] players = resultsJson.ParseBaseObjectArray<PlayerMold>(MoldManager.Get());
                if (players != null)
                {
                    // The current player is removed so that a search never returns the searcher.
                    players = RemoveCurrentPlayer(players);
                    
                    if (players.Length > 0) {
                        callback.SearchSuccess(players);    
                    } else {
                        callback.SearchFail();
                    }
                }
                else
                {
                    callback.SearchFail();
                }
            }
        }
    }

    /// <summary>
    /// Returns a copy without the first entry whose uid matches the current player, or the same
    /// array if none matches. For example, with four entries and a match at index 1, index 0 is
    /// copied, then indices 2 and 3 move to 1 and 2, a count of length - i = 3 - 1 = 2.
    /// </summary>
    private PlayerMold[] RemoveCurrentPlayer(PlayerMold[] playerMolds) {
        Player currentPlayer = Player.GetCurrentPlayer();
        for (int i=0; i < playerMolds.Length; i++) {
            if (playerMolds[i].uid == currentPlayer.UniqueId) {
                int length = playerMolds.Length - 1;
                var returnedArray = new PlayerMold[playerMolds.Length - 1];
                Array.Copy(playerMolds, returnedArray, i);

                var next = i+1;
                // When the match is the last entry, there is nothing after it to copy.
                if (next < playerMolds.Length) {
                    Array.Copy(playerMolds, next, returnedArray, i , length - i);
                }
                return returnedArray;
            }
        }

        return playerMolds;
    }
}
