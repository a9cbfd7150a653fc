/*
 * Shows two overlays on the game UI canvas: a connection indicator while the TCP state is anything
 * but ESTABLISHED, and a lag indicator once command lag has lasted five seconds. The connection
 * indicator takes priority: showing it hides the lag indicator and cancels a pending show, and lag
 * is not shown while it is visible. Kick, shutdown and desync hide both. Each overlay is
 * instantiated on its first show and toggled afterwards, and two flags keep duplicate delay
 * coroutines from starting.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientUnity.Core;
using UnityEngine;

public class ConnectionIndicatorController : MonoBehaviour
{
	public GameObject connectionIndicatorPrefab;
	public GameObject lagIndicatorPrefab;
	/// <summary>
	/// Seconds a shown lag indicator stays before it hides itself; zero or less turns this off, so
	/// the indicator stays until the lag clears.
	/// </summary>
	public float hideSlowConnectionTime;
	private GameObject connectionIndicator;
	private GameObject lagIndicator;
	private bool showingLagIndicator;
	private bool hidingLagIndicator;
	/// <summary>
	/// Kept so that HideLagIndicator can stop a pending delayed show.
	/// </summary>
	private Coroutine showLagIndicatorDelayedRoutine;
	
	public void OnEnable()
	{
		var networkHandler = GameManager.GetNetworkHandlerHelper();

		networkHandler.GetConnectionStateHandler().StateChangeEvent += OnStateChangeEvent;
		networkHandler.commandHandler.lagModule.CommandLagEvent += OnCommandLagEvent;
		networkHandler.DesyncEvent += OnDesync;
		GameSession gameSession = GameSession.GetCurrentSession();
		gameSession.NetworkEventHandler.NetworkEvents += OnNetworkEvent;
	}

	/// <summary>
	/// Start and warning both request a delayed show, and the flag makes repeats during one lag
	/// episode no-ops. A clear cancels any pending show.
	/// </summary>
	private void OnCommandLagEvent(object sender, System.EventArgs e)
	{
		CommandLagEventArgs lagEvent = (CommandLagEventArgs) e;
		switch (lagEvent.eventType)
		{
			case CommandLagEventType.CommandLagStart:
			case CommandLagEventType.CommandLagWarning:
				ShowLagIndicatorDelayed();
				break;
			case CommandLagEventType.CommandLagClear:
				HideLagIndicator();
				break;
		}
	}

	private void ShowLagIndicatorDelayed()
	{
		if (showingLagIndicator)
		{
			return;
		}
		showLagIndicatorDelayedRoutine = StartCoroutine(ShowLagIndicatorAfterDelay());
	}
	
	private void HideLagIndicatorDelayed()
	{
		if (hidingLagIndicator || hideSlowConnectionTime <= 0)
		{
			return;
		}
		StartCoroutine(HideLagIndicatorAfterDelay());
	}

	private IEnumerator HideLagIndicatorAfterDelay()
	{
		hidingLagIndicator = true;
		yield return new WaitForSeconds(hideSlowConnectionTime);
		if (hidingLagIndicator)
		{
			HideLagIndicator();
		}
	}

	/// <summary>
	/// The flag is rechecked after the wait because HideLagIndicator clears it.
	/// </summary>
	private IEnumerator ShowLagIndicatorAfterDelay()
	{
		showingLagIndicator = true;
		yield return new WaitForSeconds(5);
		if (showingLagIndicator)
		{
			ShowLagIndicator();
		}
	}
	
	private void OnNetworkEvent(object sender, System.EventArgs e)
	{
		if (e is NetworkEvent networkEvent)
		{
			switch (networkEvent.type)
			{
				case "kick":
					HideConnectionIndicator();
					HideLagIndicator();
					break;
				case "shutdown":
					HideConnectionIndicator();
					HideLagIndicator();
					break;
			}
		}
	}

	private void OnDesync(object sender, System.EventArgs e)
	{
		HideConnectionIndicator();
		HideLagIndicator();
	}
	
	private void HideLagIndicator()
	{
		showingLagIndicator = false;
		if (showLagIndicatorDelayedRoutine != null)
		{
			StopCoroutine(showLagIndicatorDelayedRoutine);
			showLagIndicatorDelayedRoutine = null;
		}
		if (lagIndicator != null)
		{
			lagIndicator.SetActive(false);
		}
	}

	/// <summary>
	/// Nothing is shown while the connection state handler is disabled or the connection indicator
	/// is visible. Otherwise the auto-hide timer starts, and the overlay is moved last under the
	/// canvas so it draws above its siblings.
	/// </summary>
	private void ShowLagIndicator()
	{
		if(!GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().IsEnabled() 
		   || ( connectionIndicator != null && connectionIndicator.activeSelf))
		{
			return;
		}
		HideLagIndicatorDelayed();

		if (lagIndicator != null)
		{
			lagIndicator.SetActive(true);
		}

		else
		{
			var gameScene = MeltaTro.Scene.GameScene.Get();
			lagIndicator = UnityUtils.Instantiate(lagIndicatorPrefab, gameScene.uiCanvas.gameObject);
			lagIndicator.transform.SetAsLastSibling();
			if (!lagIndicator.activeSelf)
			{
				lagIndicator.SetActive(true);
			}
		}
	}

	private void HideConnectionIndicator()
	{
		if (connectionIndicator != null)
		{
			connectionIndicator.SetActive(false);
		}
	}
	
	/// <summary>
	/// HideLagIndicator runs first, so a connection problem replaces any lag overlay and cancels a
	/// pending one.
	/// </summary>
	private void ShowConnectionIndicator()
	{
		if(!GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().IsEnabled())
		{
			return;
		}
		HideLagIndicator();

		if (connectionIndicator != null)
		{
			connectionIndicator.SetActive(true);
		}

		else
		{
			var gameScene = MeltaTro.Scene.GameScene.Get();
			connectionIndicator = UnityUtils.Instantiate(connectionIndicatorPrefab, gameScene.uiCanvas.gameObject);
			connectionIndicator.transform.SetAsLastSibling();
			if (!connectionIndicator.activeSelf)
			{
				connectionIndicator.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Stopping the coroutines and resetting both flags keeps a pending show or hide from firing
	/// later and lets the next enable start fresh. Overlays that are already shown keep their
	/// state.
	/// </summary>
	public void OnDisable()
	{
		var networkHandler = GameManager.GetNetworkHandlerHelper();

		networkHandler.GetConnectionStateHandler().StateChangeEvent -= OnStateChangeEvent;
		networkHandler.commandHandler.lagModule.CommandLagEvent -= OnCommandLagEvent;
		networkHandler.DesyncEvent -= OnDesync;
		
		GameSession gameSession = GameSession.GetCurrentSession();
		gameSession.NetworkEventHandler.NetworkEvents -= OnNetworkEvent;
		
		StopAllCoroutines();
		hidingLagIndicator = false;
		showingLagIndicator = false;
	}
	
	private void OnStateChangeEvent(System.Object sender, System.EventArgs e)
	{
		if (this.IsDestroyed())
		{
			return;
		}
		
		// The connection state arrives as the sender, not in the event args.
		var state = (BelsaNex.ClientFramework.Net.TcpConnectionState) sender;

		if (state == BelsaNex.ClientFramework.Net.TcpConnectionState.ESTABLISHED)
		{
			HideConnectionIndicator();
		}
		else
		{
			ShowConnectionIndicator();
		}
	}
}
