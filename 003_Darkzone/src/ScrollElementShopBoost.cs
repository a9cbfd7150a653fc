/*
 * Shop row for speed-up items tied to one boostable target. It builds a UseBoostItemTask for that
 * target and, after a state update or a successful use, has its SpeedUpPanel refresh its progress.
 */
using BelsaNex.ClientUnity.Data;
using System;

using MeltaTro.Data;

public class ScrollElementShopBoost : ScrollElementShopExpanded
{
	private IBoost upgradeable;

	private SpeedUpPanel panel;

	public void Init(Item item, SpeedUpPanel panel, IBoost upgradeable)
	{
		this.upgradeable = upgradeable;

		this.panel = panel;

		Init(item);
	}

	public override void UpdateState()
	{
		base.UpdateState();

		panel.UpdateProgress();
	}

	protected override void OnUseSucceeded(object sender, EventArgs e)
	{
		base.OnUseSucceeded(sender, e);

		panel.UpdateProgress();
	}

	/// <summary>
	/// Retargets the row by rebuilding the use button with a task for the new boostable, then
	/// refreshes.
	/// </summary>
	public void UpdateState(IBoost upgradeable)
	{
		this.upgradeable = upgradeable;
		InitUseButton(IdentifyItemTask (item));

		UpdateState();
	}

	protected override UseItemTask IdentifyItemTask(Item item)
	{
		return new UseBoostItemTask(item, upgradeable);
	}
}
