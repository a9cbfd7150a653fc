/*
 * Displays one active buff with its name, description, icon and a countdown. Either Init overload
 * stores the buff, wires the expand toggle, starts collapsed and schedules RefreshTimeRemaining
 * every second; the first overload does this only when a progress bar is assigned. The countdown
 * updates the bar and the text until the expire time passes, then the row destroys itself.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class BuffScrollElement : MonoBehaviour
{
    public Image buffIcon;
    public Image buffExtraIcon;
    public Text buffName;
    public Text timeRemaining;
    public Slider timeRemainingBar;
    public Button expandButton;

    public Text description;
    public Image expandArrow;

    Buff buff;

    /// <summary>
    /// Z rotations for the expand arrow: 180 while collapsed, 90 while the description is shown.
    /// </summary>
    int collapsedButtonAngle = 180;
    int expandedButtonAngle = 90;

    public void Init(Buff buff)
    {
        this.buff = buff;

        expandButton.onClick.AddListener(() => ExpandButtonOnClick());

        buffName.text = GameScene.GetBuffName(EnumUtils.GetBuffType(buff.Subtype));
        description.text = GameScene.GetBuffDescription(EnumUtils.GetBuffType(buff.Subtype));

        var sprite = SpriteUtils.GetSprite(EnumUtils.GetBuffType(buff.Subtype));
        // The extra icon is shown only when no buff sprite exists; in that case the base icon
        // keeps its current sprite.
        buffExtraIcon.gameObject.SetActive(sprite == null);
        buffIcon.sprite = (sprite == null) ? buffIcon.sprite : sprite;

        ElementResize(collapsedButtonAngle, false);

        // The IsInvoking guard stops repeated Init calls from stacking a second one-second timer.
        if (timeRemainingBar != null && !this.IsInvoking("RefreshTimeRemaining"))
            this.InvokeRepeating("RefreshTimeRemaining", 0f, 1f);
    }

    public void Init(Buff buff, string dummyBuffName, string dummyBuffDescription)
    {
        this.buff = buff;

        expandButton.onClick.AddListener(() => ExpandButtonOnClick());

        buffName.text = dummyBuffName;
        description.text = dummyBuffDescription;

        ElementResize(collapsedButtonAngle, false);

        // This overload starts the timer without checking for a bar, because RefreshTimeRemaining
        // null-checks the bar itself.
        if (!IsInvoking("RefreshTimeRemaining"))
            InvokeRepeating("RefreshTimeRemaining", 0f, 1f);
    }

    private void RefreshTimeRemaining()
    {
        // Seconds left, measured against server time. For example, an expiry of 1000 with a server
        // time of 940 gives 60, which is shown as duration text.
        long remainingTime = buff.ExpireTime - TimerManager.GetServerTimeSeconds();
        
        if (timeRemainingBar != null)
            timeRemainingBar.value = UnityUtils.UpdateProgressSlider(buff.Duration, remainingTime);

        if (remainingTime > 0)
            timeRemaining.text = TimeUtils.GetTimeDurationText(remainingTime);
        else
        {
            // At zero or below, the repeat is cancelled and the whole row GameObject is destroyed.
            if (IsInvoking("RefreshTimeRemaining"))
                CancelInvoke("RefreshTimeRemaining");
            Destroy(gameObject);
        }
    }

    void ExpandButtonOnClick()
    {
        // The description's visibility serves as the current expanded state.
        if (description.gameObject.activeSelf)
            ElementResize(collapsedButtonAngle, false);
        else
            ElementResize(expandedButtonAngle, true);
    }

    void ElementResize(int buttonAngle, bool showDescription)
    {
        var childRect = expandArrow.gameObject.GetComponent<RectTransform>();
        childRect.eulerAngles = new Vector3(0, 0, buttonAngle);
        description.gameObject.SetActive(showDescription);
    }
}
