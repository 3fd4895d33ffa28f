/*
 * Records a newly docked trader in the game state, stocks its inventory and announces it with the
 * arriving button. Start enables the component only on the master client or in single player.
 */
using UnityEngine;

public class TraderManager : MonoBehaviour {

	[Tooltip("Datas. Used to acquire the prefab boat to spawn")]
	public TraderData[] traderDatas;
	public WizardData[] wizardDatas;
	public BoatManager bm;

	[Header("World Objects")]
	public TraderArrivingButton traderArrivingButton;

	[Tooltip("Game Design")]
	public float maxTraderDuration = 300f;

	private void Start() {
		enabled = PhotonManager.IsMasterOrSinglePlayer;
	}

	/// <summary>
	/// Master client method only
	/// </summary>
	public void InitializeNewTrader(int traderType, int tax, Trader trader) {
		Game.current.traderType = traderType;
		Game.current.traderBaseTax = tax;
		Game.current.hasTraderDocked = true;
		trader.InitializeTraderItemsToSell();
		ShowTraderArrivingButton(trader.traderData);
		
		// Check if items have invalid tradeValues that would allow free trade
		if(Application.isEditor) {
			foreach(Item item in trader.inventory.items) {
				// An editor-only check that logs an error for any stocked item whose trade value
				// is 0 or less.
				if(item.itemData.tradeValue <= 0) {
					Debug.LogError(item.itemData.itemType + " has no trade value! Players can buy this for free! Is this intended?");
				}
			}
		}
	}

	public void ShowTraderArrivingButton(TraderData traderData)
	{
		// The notice appears only once the player has dismissed a boat before.
		if (Game.current.hasDismissedBoatBefore)
		{
			traderArrivingButton.SetTrader(traderData);
			traderArrivingButton.Show();
		}
	}

	public void ClickedTraderArrivingButton()
	{
		Toolbox.instance.setCamera(10, true, true);
		traderArrivingButton.Hide();
	}
}
