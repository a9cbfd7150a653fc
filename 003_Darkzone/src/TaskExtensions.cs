/*
 * Turns a JSON array into typed game data for any task. The extension finds the mold creator
 * registered for E's mold type name. Each array element is merged into a mold of type E, and the
 * creator converts that mold to T.
 */
using System.Collections.Generic;

using LitJson;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

/// <summary>
/// Convenience extensions for Task type classes.
/// </summary>
public static class TaskExtensions
{
    public static List<T> GetList<T, E>(this BaseTask task, JsonData result)
        where T : GameData
		where E : JsonGameMold
    {
		// A null or non-array input returns null, not an empty list. A missing creator also
		// returns null after an error log.
		if (result == null || !result.IsArray)
        {
			return null;
        }

		List<T> gameDataList = new List<T>(result.Count);

		MoldManager moldManager = MoldManager.Get();
		string moldType = moldManager.GetType(typeof(E));
		IMoldCreator moldCreator = moldManager.GetMoldCreator(moldType);
		if (moldCreator == null)
		{
			LogUtils.LogError("Mold Creator missing for type: " + moldType);
			return null;
		}

		for (int i = 0; i < result.Count; ++i)
		{
			JsonData data = result[i];

			E mold = MoldManager.Get().MergeWithMold<E>(data);
			// Elements whose merge yields null are skipped, so the list can be shorter than the
			// array.
			if (mold == null)
			{
				continue;
			}

			T gameData = (T)moldCreator.Convert(mold);
			gameDataList.Add(gameData);
		}

		return gameDataList;
    }
}
