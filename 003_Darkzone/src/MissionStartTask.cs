/*
 * Starts, or instantly completes, one of the current player's missions and builds the matching
 * network request. Validate rejects the task when the mission is missing, already started without
 * instant completion, or clashes with another in-progress mission of the same subtype. OnExecute
 * records the mission's position in the player's list, and CreateNetCommand sends that position as
 * mission_id.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using System;
using MeltaTro.Data;

public class MissionStartTask : BaseTask {
  private Mission mission;
  private bool isInstantComplete;

  private int missionId;

	public MissionStartTask(Mission mission) : this(mission, false) {
	}

	public MissionStartTask(Mission mission, bool isInstantComplete) {
		this.mission = mission;
    this.isInstantComplete = isInstantComplete;
  }

  protected override bool OnExecute() {
    var player = Player.GetCurrentPlayer();
    var missions = player.GetMissions();
    // The index is taken before any removal, so the request still carries the mission's original
    // list position.
    missionId = missions.IndexOf(mission);
    if (!isInstantComplete) {
      mission.Start();
    } else {
      mission.Instant();
      missions.RemoveAt(missionId);
    }
    return true;
  }

  public override bool Validate() {
    var player = Player.GetCurrentPlayer();
    if (player == null) {
      return false;
    }
    if(mission == null) {
      return false;
    }
    var missions = player.GetMissions();
    if(!missions.Contains(mission)) {
      return false;
    }
    // An already started mission passes only when it is being completed instantly.
    if(mission.IsStarted() && !isInstantComplete) {
      return false;
    }
    for(int i = 0; i < missions.Count; ++i) {
      var missionTemp = missions[i];
      if(missionTemp == mission) {
        continue;
      }
      // When this mission's Duration is zero or less, every other mission is skipped, so the
      // subtype clash check never applies.
      if(mission.Duration <= 0) {
        continue;
      }
      if(missionTemp.IsInProgress() &&
          missionTemp.Category.Subtype.Equals(mission.Category.Subtype)) {
        return false;
      }
    }
    return true;
  }

  protected override NetCommand CreateNetCommand() {
    var builder = new HttpPostParamBuilder();
    builder.AddParam("mission_id", missionId.ToString());

    var command = new NetCommand(CommandInterface.Mission + GetMethod(),
        builder.ToString(), false);
    return command;
  }

  /// <summary>
  /// The returned word is appended to CommandInterface.Mission to choose the endpoint.
  /// </summary>
  private string GetMethod() {
    if (!isInstantComplete) {
      return "start";
    }
    else {
      return "instant";
    }
  }
}
