/*
 * Signs the current player up for the mailing list by posting the given address. Validate checks
 * only that the address contains an @ with text on both sides. OnExecute sets the player's flag to
 * true before the server answers. On success the reward named in the server config is granted and
 * ResultsReceived is raised. On failure the flag is set back to false and FailureReceived is
 * raised.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using System;
using System.Text.RegularExpressions;

public class JoinMailingListTask : BaseTask
{
    private readonly string emailAddress;
    public EventHandler ResultsReceived;
    public EventHandler FailureReceived;

    public JoinMailingListTask(string emailAddress)
    {
        this.emailAddress = emailAddress;
    }

    protected override bool OnExecute()
    {
        // The flag is set before the server replies, and OnRequestFailed resets it.
        Player.GetCurrentPlayer().MailingList = true;
        return true;
    }

    public override bool Validate()
    {
        if (!IsEmailValid(emailAddress))
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("email_address", emailAddress);

        return new NetCommand(CommandInterface.Player + "join_mailing_list", postParams.ToString());
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        // The reward id comes from the server config. The mold is cast to a Reward and granted
        // once with an unknown source.
        RewardMold rewardMold = MoldManager.Get().GetMold<RewardMold>(GetMailingListReward());
        Reward reward = (Reward)rewardMold;
        Player.GetCurrentPlayer().Controller.GrantReward(reward, RewardSource.Unknown, 1);

        MessageQueue.Invoke(ResultsReceived, null);
    }

    protected override void OnRequestFailed(NetCommandRequest request)
    {
        base.OnRequestFailed(request);

        Player.GetCurrentPlayer().MailingList = false;
        MessageQueue.Invoke(FailureReceived, null);
    }

    public static bool IsEmailValid(string emailAddress)
    {
        // The pattern needs at least one character before and after an @. For example, "a@b"
        // passes while "@b" and "a@" fail. A null address makes Regex.IsMatch throw.
        const string patternEmail = @"^.+@.+$";
        return Regex.IsMatch(emailAddress, patternEmail, RegexOptions.IgnoreCase);
    }

    public static string GetMailingListReward()
    {
        var config = GameSession.GetCurrentServerConfig();
        // Returns null when there is no current server config or the key is absent.
        return config == null ? null : config.GetString("mail_list_reward", null);
    }
}
