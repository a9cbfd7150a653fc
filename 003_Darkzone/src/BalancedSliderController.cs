/*
 * Keeps a group of BalancedSliders drawing from one shared pool, so that their amounts together
 * never pass it. Each slider's ceiling is recomputed as the pool minus the other sliders' amounts,
 * also capped by that slider's current capacity and floored at 0. The pool is the
 * GetMaximumCapacity of the first slider, or of the slider that was just moved. Sliders come from
 * the inspector array or from AddSlider, and Start subscribes to their BalanceEvent so that each
 * move triggers the private rebalance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BalancedSliderController : MonoBehaviour
{
    [SerializeField]
    private BalancedSlider[] sliders;
    private List<BalancedSlider> activeSliders;


    /// <summary>
    /// Moves the inspector array into the working list once and drops the array, so later calls
    /// leave the list alone.
    /// </summary>
    private void CreateList()
    {
        if (activeSliders == null)
        {
            if (sliders != null)
            {
                activeSliders = new List<BalancedSlider>(sliders);
                sliders = null;
            }
            else
            {
                activeSliders = new List<BalancedSlider>(4);
            }
        }
    }

    public void AddSlider(BalancedSlider slider)
    {
        CreateList();

        activeSliders.Add(slider);
        // Removing the handler before adding it stops repeated calls from stacking the same
        // handler.
        slider.BalanceEvent -= RebalanceSliders;
        slider.BalanceEvent += RebalanceSliders;
    }

    public void Start()
    {
        CreateList();

        for (int i = 0; i < activeSliders.Count; ++i)
        {
            BalancedSlider bs = activeSliders[i];
            // Zeroing first means SetVirtualMaxValue reads an amount of 0, so the slider starts
            // empty.
            bs.slider.value = 0f;
            bs.SetVirtualMaxValue(Math.Max(Math.Min(bs.GetMaximumCapacity(), bs.GetCurrentCapacity()), 0));
            bs.BalanceEvent += RebalanceSliders;
        }
    }

    public void ClearActiveSliders()
    {
        if (activeSliders != null)
        {
            activeSliders.Clear();
        }
    }

    /// <summary>
    /// reset slider values to 0
    /// </summary>
    public void Clear()
    {
        if (activeSliders == null)
        {
            return;
        }

        for (int i = 0; i < activeSliders.Count; ++i)
        {
            BalancedSlider slider = activeSliders[i];
            slider.slider.value = 0;
            slider.SetVirtualMaxValue(Math.Max(Math.Min(slider.GetMaximumCapacity(), slider.GetCurrentCapacity()), 0));
        }
    }

    /// <summary>
    /// updates all the sliders
    /// </summary>
    public void RebalanceSliders()
    {
        if (activeSliders == null)
        {
            return;
        }

        long totalAmount = GetTotalAmount();
        long max = -1;

        for (int i = 0; i < activeSliders.Count; ++i)
        {
            BalancedSlider slider = activeSliders[i];

            if (max < 0)
            {
                max = slider.GetMaximumCapacity();
            }

            // Headroom is the pool minus every other slider's amount: a pool of 1000 with amounts
            // 300 and 200 gives the first slider 1000 - 500 + 300 = 800.
            long maxValue = Math.Min(max - totalAmount + slider.GetAmount(), slider.GetCurrentCapacity());

            if (maxValue < 0)
            {
                maxValue = 0;
            }

            slider.SetVirtualMaxValue(maxValue);
        }
    }

    /// <summary>
    /// rebalances the sliders in the panel after one has been changed
    /// </summary>
    private void RebalanceSliders(float sliderValue, BalancedSlider slider)
    {
        if (activeSliders == null)
        {
            return;
        }

        long maxCapacity = slider.GetMaximumCapacity();

        // The amount comes from the event's value, converted under the moved slider's current
        // ceiling.
        long newAmount = slider.GetAmount(sliderValue);
        long totalAmount = GetTotalAmount(slider);
        long totalNewAmount = totalAmount + newAmount;

        for (int i = 0; i < activeSliders.Count; ++i)
        {
            BalancedSlider thisSlider = activeSliders[i];
            if (object.ReferenceEquals(slider, thisSlider))
            {
                continue;
            }

            // Example: the pool is 1000, the moved slider is now at 600 and the others hold 200
            // and 100. totalNewAmount is 900, so they get ceilings of 300 and 200.
            long maxValue = Math.Min(maxCapacity - totalNewAmount + thisSlider.GetAmount(), thisSlider.GetCurrentCapacity());

            if (maxValue < 0)
            {
                maxValue = 0;
            }

            thisSlider.SetVirtualMaxValue(maxValue);
        }
    }

    /// <summary>
    /// update all max values
    /// </summary>
    public void UpdateMaxValue()
    {
        if (activeSliders == null)
        {
            return;
        }

        for (int i = 0; i < activeSliders.Count; ++i)
        {
            BalancedSlider thisSlider = activeSliders[i];

            long amount = thisSlider.GetAmount();
            if (amount > 0)
            {
                LogUtils.Log("Amount before: " + amount);
            }

            // Restores each slider's own ceiling without subtracting its siblings.
            // SetVirtualMaxValue keeps the amount, and the logs before and after show any change
            // caused by rescaling and rounding.
            thisSlider.SetVirtualMaxValue(Math.Max(Math.Min(thisSlider.GetMaximumCapacity(), thisSlider.GetCurrentCapacity()), 0));

            amount = thisSlider.GetAmount();
            if (amount > 0)
            {
                LogUtils.Log("Amount after: " + amount);
            }
        }
    }

    public long GetTotalAmount()
    {
        return GetTotalAmount(null);
    }

    private long GetTotalAmount(BalancedSlider ignoreSlider)
    {
        if (activeSliders == null)
        {
            return 0;
        }

        long totalAmount = 0;
        for (int i = 0; i < activeSliders.Count; ++i)
        {
            BalancedSlider thisSlider = activeSliders[i];
            // Comparison is by reference; a null ignoreSlider sums every slider.
            if (ignoreSlider != null && object.ReferenceEquals(ignoreSlider, thisSlider))
            {
                continue;
            }

            totalAmount += thisSlider.GetAmount();
        }
        return totalAmount;
    }

    public List<BalancedSlider> GetSliders()
    {
        if (activeSliders == null)
        {
            CreateList();
        }
        // Returns the live list, so changes made by the caller alter which sliders this controller
        // balances.
        return activeSliders;
    }
}
