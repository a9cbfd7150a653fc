/*
 * Drives a world-map tooltip panel that shows a tile's title and "[x, y]" coordinates and offers a
 * button to bookmark that tile. SetEmpty, SetLocked and SetControl each resolve a localized title
 * and pass it to Set. Set writes the labels, stores the coordinates through SetPosition and
 * refreshes the bookmark button. The stored x and y are the shared state that AddBookmark reads
 * when the button wired in Start is clicked, so a tile must be set before any click. Subclasses
 * reuse Set and SetPosition and override GetPanelType to report their own kind.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Utils;
using MeltaTro.Bookmark;
using MeltaTro.Data;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Bookmark;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Scene;

public class TileInfoPanel: MonoBehaviour, ITileInfoPanel {

    /// <summary>
    /// Each static tag is a lookup key for LanguageContext, and the Translate attribute beside it
    /// carries the source-language text.
    /// </summary>
    [Translate("Empty Sector")]
    public static readonly string emptyTitleTag = "empty_tile_tag";
    [Translate("Locked Sector")]
    public static readonly string lockedTitleTag = "locked_tile_tag";
    /// <summary>
    /// This key's text has a {0} placeholder, which SetControl fills with the colored alliance tag.
    /// </summary>
    [Translate("{0} Sector")]
    public static readonly string capturedByTitleTag = "captured_by_alliance_tile_tag";
    [Translate("Captured Sector")]
    public static readonly string capturedTitleTag = "captured_tile_tag";
    
    // Pretty much these all get shared between all TileInfoPanel Types, only one instance should be open at one time
    public Text title;
    public Text location;
    public Button bookmarkButton;
    /// <summary>
    /// AddBookmark turns on one of these notice panels instead of adding when the limit is reached
    /// or the tile is already saved.
    /// </summary>
    public LitePanel bookmarkLimitLitePanel;
    public LitePanel alreadyBookmarkedLitePanel;


    // Values
    protected int x;
    /// <summary>
    /// Coordinates of the tile last passed to Set or SetPosition; AddBookmark and the subclass
    /// update loops read them.
    /// </summary>
    protected int y;
    /// <summary>
    /// Height in layout units removed from or added to the panel's RectTransform when the bookmark
    /// button is hidden or shown.
    /// </summary>
    private int bookmarkHeight = 85;

    public void Start() {
        if (bookmarkButton != null) {
            // AddBookmark is registered as the click handler only when a button is assigned.
            bookmarkButton.onClick.AddListener( () => {
                AddBookmark();
            });
        }
    }

    // Display Title - Empty
    public void SetEmpty(int x, int y) {
        // set title
        string titleText = LanguageContext.GetScriptLanguageEntry(emptyTitleTag);

        Set(titleText, x, y);
    }

    // Display Title - Locked
    public void SetLocked(int x, int y) {
        // set title
        string titleText = LanguageContext.GetScriptLanguageEntry(lockedTitleTag);

        Set(titleText, x, y);
    }

    // Display Title - Control
    public void SetControl(long allianceUid, string allianceTag, int x, int y) {
        // set title
        string titleText = null;

        // With no tag the generic captured title is used, and no player or alignment lookup
        // happens.
        if (string.IsNullOrEmpty(allianceTag)) {
            titleText = LanguageContext.GetScriptLanguageEntry(capturedTitleTag);
        } else {
            Player player = Player.GetCurrentPlayer();
            PlayerAlignmentType alignment = player.GetAlignmentWith(allianceUid);

            string colorHex = null;
            // Alignment picks the tag color: Alliance gives the friendly color, NonAggression
            // gives the pact color, and any other value gives the enemy color.
            if (alignment == PlayerAlignmentType.Alliance) {
                colorHex = TextUtils.friendlyHex;
            } else if (alignment == PlayerAlignmentType.NonAggression) {
                colorHex = TextUtils.pactHex;
            } else {
                colorHex = TextUtils.enemyHex;
            }

            // For tag "ABC" the text becomes "[ABC]" wrapped in color tags, and that is
            // substituted into the {0} placeholder of the localized template.
            titleText = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(capturedByTitleTag), TextUtils.AddColorTags("[" + allianceTag + "]", colorHex));
        }
        Set(titleText, x, y);
    }


    public void Set(string titleText, int x, int y) {
        title.text = titleText;
        // Coordinates render as, for example, "[12, 34]".
        location.text = "[" + x + ", " + y + "]";
        
        SetPosition(x, y);
        // This runs after SetPosition, so the button state reflects the tile just set.
        HandleBookmarkButtonDisplay(x, y);
    }

    // Set the position, but don't change the labels.. used for invalid selection.
    public void SetPosition(int x, int y) {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Shows the bookmark button only when the current player's realm matches the realm shown on
    /// the map, then picks the button's enabled or disabled look.
    /// </summary>
    private void HandleBookmarkButtonDisplay(int x, int y) {
        Player player = Player.GetCurrentPlayer();
        BookmarkManager bookmarkManager = GameManager.Instance.BookmarkManager;

        var gameScene = GameScene.Get();
        long gameSceneRealmId = gameScene.worldMapController.GetCurrentRealmId();

        // Show the bookmark button is on my own realm only.
        if (player.realmUID.GetUniqueId() != gameSceneRealmId && bookmarkButton.gameObject.activeSelf) {
            bookmarkButton.gameObject.SetActive(false);

            // This branch runs only while the button is still active, so the panel shrinks once
            // per hide; a panel 300 high becomes 215.
            RectTransform rect = gameObject.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y - bookmarkHeight);

        } else if (player.realmUID.GetUniqueId() == gameSceneRealmId && !bookmarkButton.gameObject.activeSelf)  {
            bookmarkButton.gameObject.SetActive(true);

            // The matching grow runs only when the button was hidden, so repeated Set calls within
            // the same realm leave the height unchanged.
            RectTransform rect = gameObject.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y + bookmarkHeight);
        }

        // Don't change the button text if it's not active.
        if (!bookmarkButton.gameObject.activeSelf) {
            return;
        }

        // If bookmarks aren't loaded, we shouldn't show the buttons
        if (!bookmarkManager.IsLoaded(player)) {
            return;
        }

        // The button gets the disabled look when the tile is already bookmarked or the count has
        // reached BookmarkManager.maxBookmarks. AddBookmark repeats both checks at click time and
        // shows the matching notice.
        long totalBookmarks = bookmarkManager.GetNumBookmarks(player);
        if (bookmarkManager.ContainsBookmark(player, x, y) || totalBookmarks >= BookmarkManager.maxBookmarks) {
            ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, bookmarkButton);
        } else {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, bookmarkButton);
        }
    }

    /// <summary>
    /// Adds the stored tile to the current player's bookmarks, or shows one of the two notice
    /// panels instead.
    /// </summary>
    private void AddBookmark() {
        Player player = Player.GetCurrentPlayer();
        BookmarkManager bookmarkManager = GameManager.Instance.BookmarkManager;
        // Nothing happens before the player's bookmarks are loaded.
        if (!bookmarkManager.IsLoaded(player)) {
            return;
        }

        long totalBookmarks = bookmarkManager.GetNumBookmarks(player);
        // The duplicate check runs before the limit check, so a tile that is already saved shows
        // the already-bookmarked notice even when the limit is also reached.
        if (bookmarkManager.ContainsBookmark(player, x, y)) {
            alreadyBookmarkedLitePanel.gameObject.SetActive(true);
            return;
        }

        if (totalBookmarks >= BookmarkManager.maxBookmarks) {
            bookmarkLimitLitePanel.gameObject.SetActive(true);
            return;
        }

        // The bookmark name is built from the player's own realm id, which matches the realm rule
        // that governs when the button is visible.
        bookmarkManager.AddBookmark(player, new Bookmark(x, y, BookmarkUtils.GetTileName(player.realmUID.GetUniqueId(), x, y)));
        string toastTitle = LanguageContext.GetScriptLanguageEntry("success_text");
        // The message template receives x and then y as its two format arguments.
        string toastMessage = string.Format(LanguageContext.GetScriptLanguageEntry(WorldSelectionPanel.BookmarkAddedTag), x, y);
        GenericToastPanel.ShowToast(toastTitle, toastMessage, ToastStyle.Success);

        // The button switches to the disabled look right after adding, since the tile is now a
        // duplicate.
        ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, bookmarkButton);
    }


    #region ITileInfoPanel Implementation

    /// <summary>
    /// Virtual so each subclass reports its own kind; the base panel reports Basic.
    /// </summary>
    public virtual TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Basic;
    }
    
    public GameObject GetGameObject() {
        return this.gameObject;
    }

    #endregion


    /// <summary>
    /// Stops any UpdateLoop a subclass scheduled with InvokeRepeating once the panel is disabled.
    /// </summary>
    private void OnDisable() {
        CancelInvoke();
    }
}
