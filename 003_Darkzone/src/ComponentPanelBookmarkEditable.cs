/*
 * Shows one saved bookmark as a row that switches between a display mode (name, coordinates,
 * travel and edit buttons) and an edit mode (text box, OK and delete buttons). Init stores the
 * bookmark and its coordinates. Typed text reaches bookmarkNameString only through HandleEditText
 * when editing ends, and OkButton then writes that string to the label and to the BookmarkManager.
 * Delete removes the bookmark from the manager by its coordinates and then asks the bookmark panel
 * to destroy this row.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Bookmark;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelBookmarkEditable : MonoBehaviour
{
    //Holders for data inside of the prefab
    public Image bookmarkIcon;
    public Text bookmarkName;
    public Text bookmarkCoordinates;
    public Button travelButton;
    public Button editButton;
    public Button okButton;
    public Button deleteButton;
    public InputFieldCustomised inputBox;
    public Text placeHolder;
    public Text inputText;
    public Sprite bookmarkSprite;
    public Sprite pencilSprite;

    private int x;
    private int y;
    /// <summary>
    /// Holds the pending name: Init and each accepted edit set it, EditBookmark shows it as the
    /// placeholder, and OkButton commits it.
    /// </summary>
    private string bookmarkNameString;

    [Translate("Bookmark", false)]
    public static readonly string bookmarkString = "bookmark_string";

    private Bookmark bookMark;
    
    public void Awake()
    {
        travelButton.onClick.AddListener(() => { UpdateMapPosition(); });
        editButton.onClick.AddListener(() => { EditBookmark(); });
        okButton.onClick.AddListener(() => { OkButton(); });
        deleteButton.onClick.AddListener(() => { DeleteBookmark(); });
        inputBox.onEndEdit.AddListener((args0) => HandleEditText());
    }

    private void HandleEditText()
    {
        // When validation fails, the box text is reset to the localized default and the pending
        // name keeps its earlier value, so OK commits the last valid name.
        if (!inputBox.Validate())
        {
            inputText.text = LanguageContext.GetScriptLanguageEntry(bookmarkString);
        }
        else
        {
            bookmarkNameString = inputBox.text;
        }
    }

    private void DeleteBookmark()
    {
        BookmarkManager manager = GameManager.Instance.BookmarkManager;
        // The manager removes the bookmark by coordinates, while the panel finds the row by
        // comparing bookmark objects.
        manager.RemoveBookmark(Player.GetCurrentPlayer(), x, y);
        UIController.GetUIController().mainHudPanel.bookmarkPanel.DeleteBookmark(bookMark);
    }

    private void OkButton()
    {
        // The row switches back to display mode before the new name is saved.
        ToggleState(true);
        bookmarkName.text = bookmarkNameString;
        
        BookmarkManager manager = GameManager.Instance.BookmarkManager;
        manager.EditBookmark(Player.GetCurrentPlayer(), bookMark, bookmarkNameString);
    }

    private void EditBookmark()
    {
        ToggleState(false);
        
        placeHolder.text = bookmarkNameString;
    }

    /// <summary>
    /// true means display mode and false means edit mode, and the two button groups are always set
    /// opposite to each other. For example, ToggleState(false) shows the input box, OK and delete
    /// with the pencil sprite at 60x60, and ToggleState(true) restores the bookmark sprite at
    /// 90x90.
    /// </summary>
    public void ToggleState(bool state)
    {
        bookmarkName.gameObject.SetActive(state);
        bookmarkCoordinates.gameObject.SetActive(state);
        travelButton.gameObject.SetActive(state);
        editButton.gameObject.SetActive(state);
        
        okButton.gameObject.SetActive(!state);
        deleteButton.gameObject.SetActive(!state);
        inputBox.gameObject.SetActive(!state);
        
        bookmarkIcon.sprite = state ? bookmarkSprite : pencilSprite;
        bookmarkIcon.gameObject.GetComponent<RectTransform>().sizeDelta = state ? new Vector2(90, 90) : new Vector2(60, 60);
    }
    
    public void Init(Bookmark bookmark, int xPos, int yPos)
    {
        bookMark = bookmark;
        x = xPos;
        y = yPos;

        // A bookmark with a null name shows the localized default name.
        if (bookmark.name == null)
        {
            bookmarkNameString = LanguageContext.GetScriptLanguageEntry(bookmarkString);
        }
        else
        {
            bookmarkNameString = bookmark.name;
        }
         
        //set name
        bookmarkName.text = bookmarkNameString;
        
        //set coordinates
        bookmarkCoordinates.text = "[" + xPos + ", " + yPos + "]";
    }

    void UpdateMapPosition()
    {
        WorldSelectionController selectionController = WorldSelectionController.GetSelectionController();
        selectionController.controller.ZoomToLocation(x, y);
        ActivityManager.Close();
    }

    public Bookmark GetBookmark()
    {
        return bookMark;
    }
}
