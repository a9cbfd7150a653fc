/*
 * Fills a toast with the contents of an opened bundle. Init only queues the bundle. ToastStart
 * later takes the first queued entry and hands its item to SetDetails. SetDetails destroys rows
 * left from any earlier fill, then spawns one row per contained item, up to MaxDisplayedItems,
 * plus one extra row that counts the items that did not fit. The spawned rows are kept in
 * scrollElements so that Clear can remove them on the next fill.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;

/**
 * Shows the rewards the player got from opening a bundle
 */
public class BundleOpenedToastPanel : ToastPanel {

    public Transform rewardListTransform;
    public GameObject rewardListComponent;
    public GameObject moreItemsComponent;

    /// <summary>
    /// Cap on item rows. With 8 contained items, 5 rows are spawned and the overflow row shows 3.
    /// </summary>
    private static int MaxDisplayedItems = 5;
    private List<GameObject> scrollElements = new List<GameObject>();
    private List<Entry> queue = new List<Entry>();

    public override CanvasGroup CanvasGroup {
        get {
            return GetComponent<CanvasGroup>();
        }
    }

    public override RectTransform RectTransform {
        get {
            return GetComponent<RectTransform>();
        }
    }

    public override bool IsActionResponse {
        get {
            return true;
        }
    }

    public void Init(Item item) {
        Enqueue(item);
    }

    private struct Entry
    {
        public readonly Item item;

        public Entry(Item item)
        {
            this.item = item;
        }
    }

    private void Enqueue(Item item)
    {
        Entry entry = new Entry(item);
        queue.Add(entry);
    }

    override public void ToastStart() {
        // There's only 1 entry in this queue. It's here for the queuing system.
        if (queue.Count > 0) {
            Entry entry = queue[0];
            SetDetails(entry.item);
            queue.RemoveAt(0);
        }
    }

    private void SetDetails(Item item) {
        // Removes the rows from any earlier fill, so rows never pile up across bundles shown by
        // the same panel.
        Clear();
        List<Item> contains = item.contains;
        int itemCount = contains.Count < MaxDisplayedItems? contains.Count : MaxDisplayedItems;
        for (int i=0; i < itemCount; i++) {
            Item content = contains [i];
            GameObject spawned = Instantiate( rewardListComponent );
            scrollElements.Add( spawned );
            spawned.transform.SetParent (rewardListTransform);
            // After reparenting, the local scale is reset to one so each row keeps the prefab's
            // size under the list transform.
            spawned.transform.localScale = Vector3.one;
            ListElementChestContents listElement = spawned.GetComponent<ListElementChestContents> ();
            listElement.Init(content);
        }

        // The overflow row appears only when the items outnumber the cap. Exactly 5 items give 5
        // rows and no overflow row.
        if (contains.Count > MaxDisplayedItems) {
            GameObject spawned = Instantiate (moreItemsComponent);
            scrollElements.Add (spawned);
            spawned.transform.SetParent (rewardListTransform);
            spawned.transform.localScale = Vector3.one;
            ListElementMoreItems listElement = spawned.GetComponent<ListElementMoreItems> ();
            listElement.Init (contains.Count - MaxDisplayedItems);
        }
    }

    private void Clear() {
        UnityUtils.ClearGameObjectList(scrollElements);
    }
}
