/*
 * Debug window whose buttons trigger network failure cases on demand. They drop the TCP
 * connection, throw a client-simulation desync through the GameManager network handler, throw a
 * generic desync through the GameClient manager's handler, or send a network state report. While
 * the window is active, it also logs the current player's recalculated power.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Scene;
using MeltaTro.UI;
using UnityEngine;

public class ConnectionDebug : WindowPanel
{
    public void OnDisconnect()
    {
        var nh = GameManager.GetNetworkHandlerHelper();
        // The disconnect is issued directly on the TCP connection, with ConnectionDropped as its
        // reason.
        nh.tcpHandler.Connection.Disconnect(BelsaNex.ClientFramework.Net.Tcp.TcpDisconnectReason.ConnectionDropped);
    }

    public void OnDesync()
    {
        var nh = GameManager.GetNetworkHandlerHelper();
        nh.ThrowDesync(Error.CLIENT_SIMULATION, true);
    }

    public void OnError()
    {
        var nh = GameClient.GetManager().GetNetworkHandler();
        // Makes the same desync call as OnDesync, but with Error.GENERIC, false for the second
        // argument, and the handler fetched from GameClient.
        nh.ThrowDesync(Error.GENERIC, false);
    }

    public void OnKick()
    {
        var stateReporter = GameManager.GetNetworkStateReporter();
        stateReporter.SendNetworkReport();
    }

    private void LevelUpHeroTest()
    {
        GameScene gs = GameScene.Get();
        MainHUDPanel hud = gs.uiController.mainHudPanel;
        HeroLevelUpPanel p = hud.heroLevelUpPanel;
        p.Show(5);

        ActivityManager.Show(hud.missionPanel, true);
    }

    private void ActivityTest()
    {
        GameScene gs = GameScene.Get();
        MainHUDPanel hud = gs.uiController.mainHudPanel;

        ActivityManager.NewActivity(new BelsaNex.ClientUnity.Activity.Panel.IPanel[] { hud.containmentPanel, hud.activeMissileSilosPanel, hud.casinoPanel }, true);

        if (hud.activeMissileSilosPanel != null)
        {
            Destroy(hud.activeMissileSilosPanel.gameObject);
        }
    }

    private void OnKickResult(BelsaNex.ClientUnity.UI.AbstractNotificationBox messageBox, BelsaNex.ClientUnity.UI.NotificationBoxResult result)
    {
        NotificationBox.Show("Success", "Testing linked notification panels!");
    }

    public void Update()
    {
        // GetKey is true on every frame the key is held, so power is recalculated and logged once
        // per frame rather than once per press.
        if (Input.GetKey(KeyCode.Space))
        {
            MeltaTro.Data.Player p = MeltaTro.Data.Player.GetCurrentPlayer();
            p.Controller.ForceCalculatePower();
            long power = p.Power;
            LogUtils.LogWarning("Power: " + power);
        }
    }

    public override bool BlockInput()
    {
        return false;
    }

    public override bool DisableBlur()
    {
        return true;
    }
}
