/*
 * Shows a trickle pack's name and a localized description of its shards and duration, and closes
 * back to the previous activity.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;

public class TricklePackInfoPanel : WindowPanel
{
    public Text title;
    public Text info;

    public void Init(string name,
        long bonusShards,
        long dailyShards,
        int days)
	{
		title.text = name;
        // The template receives bonus shards, daily shards and days as arguments 0, 1 and 2, so
        // its placeholders must follow that order.
        info.text =
            string.Format(
            LanguageContext.GetScriptLanguageEntry(FullScreenTrickleSale.tricklePackInfo),
            CostUtils.LargeValueFormat(bonusShards),
            CostUtils.LargeValueFormat(dailyShards),
            days);
	}

	public void CloseButtonOnClick()
	{
        ActivityManager.Back();  
	}

    public override bool BlockInput()
    {
        return true;
    }
}
