using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;

public class ScrollElementShopDeploymentBoost : ScrollElementShopExpanded
{
	private March march;
	private Rally rally;

	public void Init(March march, Item item, Rally rally = null)
	{
		this.march = march;
		this.rally = rally;

		Init(item);
	}

	protected override UseItemTask IdentifyItemTask(Item item)
	{
		return new UseMarchItemTask(item, march);
	}

	//OVERRIDING THIS TO SHOW EXTRA UI PANEL.
	protected override void OnUseButton(UseItemTask theTask)
	{
		//If we are selecting a item prior to deploy then override normal functionality
		if (march.Stage == MarchStage.Staging)
		{
			march.SetAppliedItem(item.Subtype);

			UIController uiController = UIController.GetUIController();
			MarchDeployPanel marchDeployPanel = uiController.marchUI.marchDeployPanel;

			marchDeployPanel.informationPanel.UpdateTroopCount(march, rally);

			SoundManager.instance.PlayItemUsePressSFX();
			ActivityManager.Back();
		}
		else
		{
			base.OnUseButton(theTask);
		}
	}
}
