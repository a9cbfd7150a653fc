/*
 * Runs a casino spin, normal or high, and publishes the reward won through SpinResultEvent.
 * OnExecute decides whether the spin is free, takes chips for paid spins and adds spin challenge
 * points in both cases. It must run before the reply is handled because it sets freeSpin. The
 * reply's subtype and quantity pick the reward from the matching reward table, and a free spin
 * also records the server time as LastFreeSpinTime.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;
using LitJson;
using MeltaTro.Analytics;
using MeltaTro.Data;

public class SpinTask : BaseTask {
    private bool highSpin;
    private bool freeSpin;
    /// <summary>
    /// Both the command name and the reward table that is read depend on highSpin.
    /// </summary>
    private String commandString;

    public SpinTask(bool highSpin) {
        this.highSpin = highSpin;
        commandString = highSpin ? "high_spin" : "spin";
    }

    public event EventHandler SpinResultEvent;


    protected override bool OnExecute() {
        var player = Player.GetCurrentPlayer();
        // Only normal spins can be free. A free spin still earns challenge points at the normal
        // spin cost, while a paid spin earns points at the cost of its own kind.
        if (!highSpin && player.HasFreeSpin()) {
            freeSpin = true;
            player.AddChallengePoints(ChallengePoint.SpinCurrency, CasinoUtils.GetSpinCost());
        } else {
            CasinoUtils.TakeChips(player, highSpin);
            player.AddChallengePoints(ChallengePoint.SpinCurrency, highSpin
                    ? CasinoUtils.GetHighSpinCost()
                    : CasinoUtils.GetSpinCost());
        }
        return true;
    }

    protected override NetCommand CreateNetCommand() {
        var command = new NetCommand(CommandInterface.Player + commandString);
        return command;
    }

    public override bool Validate() {
        var player = Player.GetCurrentPlayer();
        if (player == null) {
            return false;
        }
        return CasinoUtils.CanSpin(player, highSpin) == SpinValidationResult.Valid;
    }

    protected override void OnRequestReceived(NetCommandRequest request) {
        var player = Player.GetCurrentPlayer();
        if (player == null) {
            return;
        }
        IList<RandomReward> spinRewards = highSpin ? player.GetHighSpinRewards() : player.GetSpinRewards();
        // Without a reward table the method returns here, before the free spin time is recorded
        // and before any event is raised.
        if (spinRewards == null) {
            return;
        }

        if (freeSpin) {
            player.LastFreeSpinTime = TimerManager.GetServerTimeSeconds();
        }

        JsonData jsonData = request.JsonData;
        var data = jsonData.Get("data");
        int quantity = data.Get("quantity").GetInt();
        String subtype = data.Get("subtype").GetString();
        AnalyticsEventsManager.Get().SendCasinoSpin(highSpin,freeSpin,subtype);
        // The reward is looked up by the subtype the server returned, and the quantity also comes
        // from the reply rather than from the table.
        RandomReward reward = spinRewards.Get<RandomReward>(subtype);
        MessageQueue.Invoke(SpinResultEvent, this,
                new SpinEventArgs(highSpin, reward.Reward, quantity));
    }
}
