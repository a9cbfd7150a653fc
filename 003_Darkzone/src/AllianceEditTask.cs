/*
 * Changes one numeric alliance setting, with status and icon handled explicitly. Validate checks
 * alliance membership, the "edit" permission, and that the setting and its value are in range.
 * OnExecute writes the value onto the cached alliance and fires SettingChanged. CreateNetCommand
 * posts the setting id and the value to the "edit" command.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceEditTask : BaseTask {
    
    private readonly AllianceSetting setting;
    private readonly int settingValue;

    public AllianceEditTask(AllianceSetting setting, int settingValue) {
        this.setting = setting;
        this.settingValue = settingValue;
    }

    /// <summary>
    /// Shortcut for status changes: the status enum is stored as its integer value.
    /// </summary>
    public AllianceEditTask(AllianceStatus status) : this(AllianceSetting.Status, (int) status) { }

    protected override bool OnExecute() {
        Player player = Player.GetCurrentPlayer();
        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession != null) {
            AllianceContainer allianceContainer = gameSession.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
            Alliance alliance = allianceContainer.LookupAlliance();
            // Settings other than Status and Icon change nothing locally, but the SettingChanged
            // event still fires with the value.
            switch (setting) {
                case AllianceSetting.Status:
                    alliance.Status = (AllianceStatus) settingValue;
                    break;
                case AllianceSetting.Icon:
                    alliance.Icon = settingValue;
                    break;
            }
            PlayerEvents.FireAllianceEvent(new AllianceSettingEventArgs(alliance, AllianceEventType.SettingChanged, setting, settingValue));
        }
        return true;
    }

    public override bool Validate() {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance()) { return false; }
        if (!Alliance.CheckPermission(player, "edit")) { return false; }
        // Rejects enum values cast from an integer that has no matching member.
        if(!Enum.IsDefined(typeof(AllianceSetting), setting)) { return false; }
        switch (setting) {
            case AllianceSetting.Status:
                // The integer must be a defined AllianceStatus value before OnExecute casts it
                // back.
                if(!Enum.IsDefined(typeof(AllianceStatus), settingValue)) { return false; }
                break;
            case AllianceSetting.Icon:
                // Icons are indices from 0 up to the configured count minus one; with the default
                // of 6, values 0 to 5 pass and 6 fails.
                if(settingValue < 0 || settingValue >= GetMaxAllianceIcons()) { return false; }
                break;
        }
        return true;
    }

    /// <summary>
    /// Reads "alliance_icons" from the server config, passing 6 as its default, and uses 6 when no
    /// config is loaded.
    /// </summary>
    private int GetMaxAllianceIcons() {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        return serverConfig != null ? serverConfig.GetInteger("alliance_icons", 6) : 6;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("setting", (int)setting);
        builder.AddParam("setting_value", settingValue);
        return new NetCommand(CommandInterface.Alliance + "edit", builder.ToString());
    }
}
