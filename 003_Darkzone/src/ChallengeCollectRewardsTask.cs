/*
 * Asks the server to hand out a challenge's rewards, either by final position or by tiers reached.
 * The only check is that a current player exists, and OnExecute changes nothing locally. The
 * command is the challenge interface plus collect_position or collect_tiers, sent with the
 * challenge uid.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;

public class ChallengeCollectRewardsTask : BaseTask {
    public enum collectType {
        position,
        tiers,
    };
    protected const string taskCommandCollectPosition = "collect_position";
    protected const string taskCommandCollectTiers = "collect_tiers";
	private long challengeIndex;
    public Challenge challenge;
    private collectType collectIndex;

	public ChallengeCollectRewardsTask(long challengeIndex, Challenge challenge, collectType collectIndex) {
		this.challengeIndex = challengeIndex;
        this.challenge = challenge;
        this.collectIndex = collectIndex;
	}

	override public bool Validate() {
		var player = Player.GetCurrentPlayer();
		if (player == null) {
			return false;
		}

		return true;
	}
			
	protected override NetCommand CreateNetCommand() {
		HttpPostParamBuilder postParam = new HttpPostParamBuilder();
		string interfaceString = CommandInterface.Challenge;
		postParam.AddParam("challenge_uid", challengeIndex);
        // Position is the default; only tiers switches the command, so any other value collects by
        // position.
        string taskCommand = taskCommandCollectPosition;
        if (collectIndex == collectType.tiers) {
            taskCommand = taskCommandCollectTiers;
        }

		NetCommand command = new NetCommand(interfaceString + taskCommand, postParam.ToString());
		return command;
	}

	protected override bool OnExecute() {
		return true;
	}
}
