/*
 * Keeps a badge of items gained since the last reset. Start records the inventory size as a
 * baseline and subscribes to inventory events. Each event adds any growth over the baseline to the
 * counter and then moves the baseline, and ResetNewItemCount clears the counter. If there is no
 * player at Start, no subscription is made.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using MeltaTro.Data;

public class ItemsHUDPanel : MonoBehaviour
{
    public GameObject notificationCounter;

    public Text notificationCounterText;

    public Button itemsButton;

    private int previousItemCount = 0;

    private int counterValue = 0;

    /// <summary>
    /// Counters above this value show as "9+", e.g. 12 new items display "9+".
    /// </summary>
    private static int CountDisplayLimit = 9;

    public void Start()
    {
        Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        if (player != null)
        {

            player.Inventory.InventoryEvent += new System.EventHandler(OnInventoryEvent);
            previousItemCount = player.Inventory.GetItemCount();
        }

        counterValue = 0;
        notificationCounter.SetActive(false);
    }

    private void OnInventoryEvent(object sender, System.EventArgs e)
    {
        Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        if (player != null && player.Controller != null)
        {
            int currentItemCount = player.Inventory.GetItemCount();
            // Only growth counts, and a drop just lowers the baseline; e.g. baseline 10, then 13
            // adds 3, then 12 adds nothing, then 14 adds 2.
            if (currentItemCount > previousItemCount)
            {
                int diff = currentItemCount - previousItemCount;
                counterValue += diff;
                UpdateNewItemCounter();

            }
            previousItemCount = currentItemCount;
        }
    }

    public void UpdateNewItemCounter()
    {
        Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        if (player == null)
        {
            // Returns without touching the badge when there is no player; a counter of zero hides
            // the badge.
            return;
        }

        //set the new item counter display to the counter value
        if (counterValue > 0)
        {
            if(counterValue > CountDisplayLimit)
            {
                notificationCounterText.text = CountDisplayLimit + "+";
            }
            else
            {
                notificationCounterText.text = counterValue.ToString();
            }
            notificationCounter.SetActive(true);
        }
        else
        {
            notificationCounter.SetActive(false);
        }
    }

    public void ResetNewItemCount()
    {
        Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        if (player != null && player.Controller != null)
        {
            // Rebasing to the current size means items already held are not counted again after
            // the reset.
            previousItemCount = player.Inventory.GetItemCount();
        }

        counterValue = 0;
        notificationCounter.SetActive(false);
    }

    private void OnDestroy()
    {
        MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        if(player != null)
        {
            player.Inventory.InventoryEvent -= new System.EventHandler(OnInventoryEvent);
        }
    }
}
