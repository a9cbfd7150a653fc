using BelsaNex.ClientUnity.Data.Interfaces;
using MeltaTro.Data;

/// <summary>
/// Interface for all city and structure related dialogs's Confirm panel.
/// </summary>
public interface IConfirmPanelController : IController<BaseConfirmPanel>
{
    /// <summary>
    /// Returns the total power of all the rewards (not including building.power_gain)
    /// </summary>
    /// <returns>Reward level power total</returns>
    int PopulateLevelRewards();
    /// <summary>
    /// The instant and regular confirm paths are separate handlers, so implementers handle each
    /// one.
    /// </summary>
    void OnConfirmInstantClick();
    void OnConfirmClick();
    void OnAssistClick();
    void ShowExtendedInfoPopup();
    /// <summary>
    /// Returns long, while PopulateLevelRewards returns int; the two are separate totals.
    /// </summary>
    long GetPowerGainReward();
    void RefreshUI();
}
