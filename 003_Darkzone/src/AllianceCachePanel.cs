/*
 * Shows one alliance cache as a row with its sprite, name, quantity, source player and a countdown
 * that refreshes every half second. While time remains only the collect button is shown; once it
 * has expired only the dismiss button is shown. Either button runs a claim or dismiss task for the
 * cache and removes it from the player's cache list. CollectClicked tells the owner after a claim.
 */
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AllianceCachePanel : MonoBehaviour
{
    public Image allianceCacheImage;
    public Text cacheNameText;
    public Text sourcePlayerNameText;
    public Text expiresTimeText;

    public Button collectButton;
    public Button dismissButton;

    /// <summary>
    /// Set only by SetCache. It is compared by reference in IsSameCache, in OnButtonClicked and
    /// against the player's cache list.
    /// </summary>
    private Cache cache;

    public Cache Cache
    {
        get
        {
            return cache;
        }
    }

    public event Action CollectClicked;

    [Translate ("Expires in {0}")]
    public const string allianceCacheExpireTimeRemaining = "alliance_cache_expire_time_remaining";

    [Translate ("Expired")]
    public const string allianceCacheExpired = "alliance_cache_expired";
    
    /// <summary>
    /// Must be called before the row is used, because UpdateExpireTime reads the cache right away
    /// and starts the refresh timer.
    /// </summary>
    public void SetCache (Cache cache)
    {
        this.cache = cache;
        allianceCacheImage.sprite = ResourceManager.GetAllianceCacheSpriteResource (EnumUtils.GetAllianceCacheType (cache.Subtype));
        // A quantity of 3 shows as the translated name followed by " x 3"; a quantity of 1 or less
        // shows the name alone.
        if (cache.Quantity > 1)
        {
            cacheNameText.text = LanguageContext.GetServerLanguageEntry (cache.Name) + " x " + cache.Quantity;
        }
        else
        {
            cacheNameText.text = LanguageContext.GetServerLanguageEntry (cache.Name);
        }
        SetPlayerName ();
       
        collectButton.onClick.AddListener (OnCollectClicked);
        dismissButton.onClick.AddListener (OnDismissClicked);
        UpdateExpireTime ();
    }

    private void SetPlayerName ()
    {
        sourcePlayerNameText.text = Player.GetDisplayName (cache.SourcePlayerName);
    }
    
    private void OnMembersRetrieved (object sender, EventArgs e)
    {
        SetPlayerName ();
    }

    /// <summary>
    /// Reference equality only; false if either side is null.
    /// </summary>
    public bool IsSameCache (Cache cache)
    {
        if (this.cache == null || cache == null)
        {
            return false;
        }

        return this.cache == cache;
    }

    /// <summary>
    /// While time remains the row shows the colored countdown in white and the collect button. Once
    /// the remaining time is zero or less it shows the expired text in red orange and the dismiss
    /// button, and stops its own timer on that tick.
    /// </summary>
    private void UpdateExpireTime ()
    {
        long timeRemaining = cache.TimeRemaining ();

        if (timeRemaining > 0)
        {
            var timeEntry = LanguageContext.GetScriptLanguageEntry (allianceCacheExpireTimeRemaining);
            expiresTimeText.text = string.Format (timeEntry, "<color=#9AD5FEFF>" + BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText (cache.TimeRemaining ()) + "</color>");
            expiresTimeText.color = Color.white;
            ToggleButtons (false);
            // ExpireTimeUpdateTimer calls back into this method, so the guard keeps only one
            // repeating invoke running.
            if (!IsInvoking ("ExpireTimeUpdateTimer"))
            {
                InvokeRepeating ("ExpireTimeUpdateTimer", 0.5f, 0.5f);
            }
        }
        else
        {
            expiresTimeText.text = LanguageContext.GetScriptLanguageEntry (allianceCacheExpired);
            expiresTimeText.color = TextUtils.redOrangeColor;
            ToggleButtons (true);
            CancelInvoke ("ExpireTimeUpdateTimer");
        }
    }

    private void ExpireTimeUpdateTimer ()
    {
        if (cache == null)
        {
            CancelInvoke ("ExpireTimeUpdateTimer");
            return;
        }
        UpdateExpireTime ();
    }

    /// <summary>
    /// Exactly one of the two buttons is active at a time.
    /// </summary>
    private void ToggleButtons (bool isExpired)
    {
        collectButton.gameObject.SetActive (!isExpired);
        dismissButton.gameObject.SetActive (isExpired);
    }

    private void OnCollectClicked ()
    {
        // Taken before the task runs: its claim event makes the list drop this row and unhook it.
        Action collectClicked = CollectClicked;
        if (OnButtonClicked (AllianceCacheTask.CacheTaskType.Claim))
        {
            if (collectClicked != null)
            {
                collectClicked ();
            }
        }
    }

    private void OnDismissClicked ()
    {
        OnButtonClicked (AllianceCacheTask.CacheTaskType.Dismiss);
    }

    /// <summary>
    /// Finds the cache by reference in the player's list and runs the task with its index before
    /// removing the entry, so the task gets the index from before the removal. Returns true once
    /// the cache is found, whatever the task's result, and false if it is not found.
    /// </summary>
    private bool OnButtonClicked (AllianceCacheTask.CacheTaskType taskType)
    {
        Player player = Player.GetCurrentPlayer ();
        List<Cache> caches = player.GetCaches ();
        for (int cacheId = 0; cacheId < caches.Count; cacheId++)
        {
            if (cache == caches[cacheId])
            {
                CacheTask (taskType, cache, cacheId);
                caches.RemoveAt (cacheId);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the executed task, or null after a warning if Execute reports failure.
    /// </summary>
    private static BelsaNex.ClientUnity.Data.Task.BaseTask CacheTask (AllianceCacheTask.CacheTaskType taskType, Cache cache, int cacheId)
    {
        BaseTask caveTask = new AllianceCacheTask (cache, cacheId, taskType);

        if (caveTask.Execute ())
        {
            return caveTask;
        }

        LogUtils.LogWarning ("Failed to Upgrade Carrier");
        return null;
    }

    /// <summary>
    /// Index of the cache in the player's list by reference, or -1 if it is absent.
    /// </summary>
    public static int GetCacheId (Cache cache, Player player)
    {
        List<Cache> caches = player.GetCaches ();
        for (int i = 0; i < caches.Count; i ++)
        {
            if (cache == caches[i])
            {
                return i;
            }
        }
        return -1;
    }
}
