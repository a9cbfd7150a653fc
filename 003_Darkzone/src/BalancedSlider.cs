/*
 * Maps a 0–1 UI slider onto a whole-number amount between 0 and a settable ceiling
 * (virtualMaxValue), rounding to steps of 10 for ceilings above 100. Subclasses supply the
 * capacities and an update hook. SetVirtualMaxValue rescales the slider so the amount stays the
 * same, then calls OnUpdate. Moving the slider raises BalanceEvent, which is how a controller
 * learns to rebalance the sibling sliders.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class BalancedSlider : MonoBehaviour
{
    public delegate void BalanceSliderEvent(float value, BalancedSlider balancedSlider);

    public Slider slider;

    /// <summary>
    /// Amount that a full slider stands for; zero or less makes the slider inert and every amount
    /// 0.
    /// </summary>
    protected long virtualMaxValue;

    public const long sliderPrecision = 10;
    public const long sliderRoundUpThreshold = 5;
    public const long sliderRoundingThreshold = 100;

    public event BalanceSliderEvent BalanceEvent;

    public abstract long GetMaximumCapacity();
    public abstract long GetCurrentCapacity();

    protected abstract void OnUpdate();

    public virtual void OnSliderModified()
    {
        if (BalanceEvent != null)
        {

            BalanceEvent.Invoke(slider.value, this);
        }
    }

    public void SetVirtualMaxValue(long virtualMaxValue)
    {
        // The amount is read under the old ceiling, so the slider is rescaled to keep it: 100 of
        // 200 (0.5) becomes 0.25 under a ceiling of 400.
        long amount = GetAmount();

        this.virtualMaxValue = virtualMaxValue;
        slider.interactable = virtualMaxValue > 0;

        // update slider value
        if (virtualMaxValue <= 0)
        {
            slider.value = 0.0f;
        }else
        {
            float value = (float)amount / virtualMaxValue;
            slider.value = value;
        }

        OnUpdate();
    }

    public long GetAmount()
    {
        return GetAmount(slider.value);
    }

    public long GetAmount(float sliderValue)
    {
        
            if (!slider.interactable)
            {
                return 0;
            }

            if (virtualMaxValue <= 0 || sliderValue <= 0.0f)
            {
                return 0;
            }

            if (Mathf.Approximately(sliderValue, 1.0f) || sliderValue > 1.0f)
            {

                return virtualMaxValue;
            }

            long result = (long)(sliderValue * virtualMaxValue);

            // Rounds to the nearest 10 only for ceilings above 100: with a ceiling of 1000, 0.237
            // gives 237, whose remainder 7 rounds up to 240, while 0.234 gives 230.
            if (virtualMaxValue > sliderRoundingThreshold)
            {
                long roundingValue = result % sliderPrecision;
                if (roundingValue >= sliderRoundUpThreshold)
                {
                    result += sliderPrecision;
                }
                result -= roundingValue;
            }

            // Rounding up can overshoot, so the result is capped: with a ceiling of 1006, a raw
            // 1005 rounds to 1010 and then becomes 1006.
            return Math.Min(result, virtualMaxValue);
        
    }

    public void SetAmount(long amount)
    {
        if (amount == 0)
        {
            slider.value = 0.0f;
        }
        else if (amount >= virtualMaxValue)
        {
            slider.value = 1.0f;
        }
        else
        {
            float value = Mathf.Clamp((float)amount / virtualMaxValue, 0.0f, 1.0f);
            if (Mathf.Approximately(value, 0.0f))
            {
                value = 0.0f;
            }
            else if (Mathf.Approximately(value, 1.0f))
            {
                value = 1.0f;
            }

            slider.value = value;
        }
    }
}
