/*
 * Wraps a SliderControl so that a track position of 0 to 1023 maps linearly onto a float range
 * from minimum to maximum, optionally snapped to whole numbers. The constructor adds each instance
 * to a static list and to the current panel slot, then hooks up the scroll and hover events.
 * Scrolling reports changes through ValueChangedCallback, while EnabledStateCallback decides
 * enablement during UpdateDisplay and on hover. One static ActiveSlider marks the highlighted
 * slider: hovering moves it, and SelectNextSlider cycles it through the enabled sliders in
 * creation order.
 */
using System;
using System.Collections;

internal class PageTab : PanelWidget
{
    public SliderControl slider;
    public ValueChangedHandler ValueChangedCallback;
    public EnabledStateHandler EnabledStateCallback;
    private float minimum;
    private float maximum;
    public bool IntegerValues;
    /// <summary>
    /// Whole number last passed to SetScaledValue in integer mode; a scroll that lands on a
    /// different GetValue result counts as a change.
    /// </summary>
    private int lastIntegerValue;
    private int labelId;
    private float defaultPoint = 0f;
    /// <summary>
    /// Set while UpdateDisplay runs so that scroll handling does not fire ValueChangedCallback
    /// during the refresh.
    /// </summary>
    private bool updating = false;

    public PageTab(int labelId, double minimum, double maximum, double defaultPoint, bool integerValues, ValueChangedHandler valueChanged,
        EnabledStateHandler enabledState)
    {
        allSliders.Add(this);
        this.labelId = labelId;
        IntegerValues = integerValues;
        string title = MenuStrings.Get(this.labelId);
        this.minimum = (float)minimum;
        this.maximum = (float)maximum;
        this.defaultPoint = (float)defaultPoint;
        slider = new SliderControl();
        HostControl = slider;
        slider.SetLabelText(title);
        slider.Minimum = 0;
        // The track always works in raw units 0 to 0x3FF (1023); every conversion to and from the
        // user range divides or multiplies by 1023.
        slider.Maximum = 0x3FF;
        slider.Value = 0;
        lastIntegerValue = 0;
        // One step per whole number in the range, so 0 to 10 gives 11 steps.
        slider.StepCount = (int)(this.maximum - this.minimum) + 1;
        slider.IsDimmed = false;
        slider.BackColor = System.Drawing.Color.Black;
        InitializeLayout();
        PanelSlot.CurrentSlot.AddChild(this);
        ValueChangedCallback = valueChanged;
        EnabledStateCallback = enabledState;
        slider.Scroll += OnTrackScrolled;
        slider.MouseEnter += OnTrackMouseEnter;
        slider.MouseLeave += OnTrackMouseLeave;
        if (IntegerValues)
        {
            slider.Mode = 1;
        }
        else
        {
            slider.Mode = 0;
        }
    }

    public void InitializeLayout()
    {
        int x = 8;
        int y = 0;
        int width = 140;
        int height = 14;
        ApplyBounds(slider, x, y, width, height);
    }

    public override void UpdateLayout()
    {
        InitializeLayout();
    }

    public void SetCaption(string title)
    {
        slider.SetLabelText(title);
    }

    public float GetMaximum()
    {
        return maximum;
    }

    public float GetMinimum()
    {
        return minimum;
    }

    public float GetDefaultPoint()
    {
        return defaultPoint;
    }

    public int GetValue()
    {
        if (IntegerValues)
        {
            // The range is widened by one and then clamped, so each integer gets an equal share of
            // the track. With min 0 and max 10: raw 512 gives 11*512/1023 = 5.5, truncated to 5;
            // raw 1023 gives 11, clamped to 10.
            int toReturn = (int)(minimum + ((maximum - minimum) + 1) * (slider.Value) / 1023.0);

            if (toReturn <= minimum)
            {
                toReturn = (int)minimum;
            }
            if (toReturn >= maximum)
            {
                toReturn = (int)maximum;
            }

            return toReturn;
        }
        else
        {
            // Float mode rounds half up, which gives the nearest integer for non-negative values
            // because the cast truncates toward zero.
            return (int)(0.5 + GetScaledValue());
        }
    }

    public float GetScaledValue()
    {
        // Example with min 0 and max 10: raw 512 gives 10*512/1023 ≈ 5.005.
        return (float)(minimum + ((maximum - minimum) * slider.Value) / 1023.0);
    }

    public void SetScaledValue(float value)
    {
        if (IntegerValues)
        {
            // Rounded here so OnTrackScrolled can tell whether a later scroll reached a new
            // integer.
            lastIntegerValue = (int)(value + 0.5);
        }
        slider.DisplayedValue = value;
        value -= minimum;
        value /= (maximum - minimum);
        value *= 1023;
        // Inverse of GetScaledValue, rounded to the nearest raw unit: 5 in the range 0 to 10 gives
        // 5/10*1023 = 511.5, so 512.
        slider.Value = (int)(value + 0.5);
    }

    public void SetMaximum(float maximum)
    {
        bool alreadyMaximum = this.maximum == maximum;
        this.maximum = maximum;
        // Step count is recomputed even when the value is unchanged; only the repaint is skipped.
        slider.StepCount = (int)(this.maximum - minimum) + 1;
        if (!alreadyMaximum)
        {
            slider.Invalidate();
        }
    }

    public void SetMinimum(float minimum)
    {
        bool alreadyMinimum = this.minimum == minimum;
        this.minimum = minimum;
        slider.StepCount = (int)(maximum - this.minimum) + 1;
        if (!alreadyMinimum)
        {
            slider.Invalidate();
        }
    }

    public override void UpdateDisplay()
    {
        slider.StepCount = (int)(maximum - minimum) + 1;
        updating = true;
        string title = MenuStrings.Get(labelId);
        slider.SetLabelText(title);
        if (EnabledStateCallback != null)
        {
            // The callback's verdict is applied first; the following SetEnabled(IsEnabled) then
            // reapplies the stored state so the button and active flags are refreshed even if no
            // callback exists.
            this.SetEnabled(EnabledStateCallback(this));
        }
        SetEnabled(IsEnabled);
        updating = false;
    }

    protected void OnTrackScrolled(object sender, EventArgs e)
    {
        if (ValueChangedCallback != null && !updating)
        {
            // In integer mode the callback fires here only when the integer differs from
            // lastIntegerValue; in float mode every scroll reaches it.
            if (!IntegerValues ||
                (this.GetValue() != lastIntegerValue))
            {
                ValueChangedCallback(this);
            }
        }
        // Snaps the track to the exact position of the current integer and reports again, so after
        // a snap the callback may run more than once for one scroll.
        if (IntegerValues && GetScaledValue() != GetValue())
        {
            this.SetScaledValue(GetValue());
            if (ValueChangedCallback != null && !updating)
            {
                ValueChangedCallback(this);
            }
        }
        else if (ValueChangedCallback != null && !updating)
        {
            // Call the callback even if we rounded (such as pegging min and max).
            ValueChangedCallback(this);
        }

        // With an empty range every track position is pinned back to minimum.
        if (minimum == maximum &&
            GetScaledValue() != minimum)
        {
            SetScaledValue(minimum);
        }
    }

    public override void SetEnabled(bool activated)
    {
        bool alreadyActivated = IsEnabled == activated;
        // A disabled slider cannot stay the highlighted one.
        if (ActiveSlider == this && !activated)
        {
            ActiveSlider = null;
        }
        IsEnabled = activated;
        slider.ShowButton = false;
        // IsActive follows the enabled state of the whole chain, and the button is shown only on
        // the chain-enabled ActiveSlider.
        slider.IsActive = IsChainEnabled();
        if (IsChainEnabled() && ActiveSlider == this)
        {
            slider.ShowButton = true;
        }
        // Repaints only when the enabled flag actually changed.
        if (!alreadyActivated)
        {
            slider.Invalidate();
        }
    }

    public void OnTrackMouseLeave(object sender, EventArgs e)
    {
        slider.IsDimmed = false;
        slider.Invalidate();
    }

    public void OnTrackMouseEnter(object sender, EventArgs e)
    {
        // IsDimmed is true only while the pointer is over the track; mouse leave clears it.
        slider.IsDimmed = true;
        slider.Invalidate();
        // The old active slider is repainted before ActiveSlider moves, so its highlight is
        // redrawn.
        if (PageTab.ActiveSlider != null)
        {
            PageTab.ActiveSlider.slider.Invalidate();
        }
        if (!IsChainEnabled())
        {
            return;
        }
        // Hovering the slider that is already active, or a chain-disabled one, changes nothing
        // further.
        if (PageTab.ActiveSlider == this)
        {
            return;
        }
        // The previous active slider is recomputed after ActiveSlider moves, so its highlight is
        // cleared.
        PageTab _toDisableCallback = PageTab.ActiveSlider;
        PageTab.ActiveSlider = this;
        if (_toDisableCallback != null && _toDisableCallback.EnabledStateCallback != null)
        {
            _toDisableCallback.SetEnabled(_toDisableCallback.EnabledStateCallback(_toDisableCallback));
        }
        if (EnabledStateCallback != null)
        {
            this.SetEnabled(EnabledStateCallback(this));
        }
        slider.Invalidate();
    }

    public static void SelectNextSlider()
    {
        // Clears and restores ActiveSlider around the repaint so the old slider is drawn
        // unhighlighted.
        PageTab toDisable = ActiveSlider;
        ActiveSlider = null;
        if (toDisable != null)
        {
            toDisable.slider.Invalidate();
        }

        ActiveSlider = toDisable;
        // Without registered sliders, only the pending repaint is done.
        if (allSliders.Count == 0)
        {
            if (ActiveSlider != null)
            {
                ActiveSlider.slider.Invalidate();
            }
            return;
        }

        if (ActiveSlider == null)
        {
            // With no active slider, the search starts from the last one, so the wraparound picks
            // the first enabled slider in creation order.
            ActiveSlider = (PageTab)allSliders[allSliders.Count - 1];
        }

        int indexInAllActivable = -1;
        for (int cItem = 0; cItem < allSliders.Count; cItem++)
        {
            if (ActiveSlider == allSliders[cItem])
            {
                indexInAllActivable = cItem;
                break;
            }
        }
        if (indexInAllActivable == -1)
        {
            return;
        }

        int original = indexInAllActivable;
        do
        {
            // Walks forward with wraparound until it finds a chain-enabled slider, or until it
            // returns to the start, which means no other slider qualifies.
            indexInAllActivable++;
            indexInAllActivable %= allSliders.Count;
            if (indexInAllActivable == original)
            {
                if (ActiveSlider != null)
                {
                    ActiveSlider.slider.Invalidate();
                }
                // When it comes back to the start, the current slider is kept only if it is still
                // chain-enabled.
                if (!ActiveSlider.IsChainEnabled())
                {
                    ActiveSlider = null;
                }
                return; // we didn't find another slider.
            }
        } 
        while (!((PageTab)allSliders[indexInAllActivable]).IsChainEnabled());
        ActiveSlider = (PageTab)allSliders[indexInAllActivable];
        if (ActiveSlider != null)
        {
            if (!ActiveSlider.IsChainEnabled())
            {
                ActiveSlider = null;
                return;
            }

            if (ActiveSlider != null)
            {
                ActiveSlider.slider.Invalidate();
            }
        }
    }
    /// <summary>
    /// Every constructed PageTab is appended in creation order; the shown code never removes
    /// entries.
    /// </summary>
    private static ArrayList allSliders = new ArrayList();

    /// <summary>
    /// Shared by all instances: the single highlighted slider, or null when none is highlighted.
    /// </summary>
    public static PageTab ActiveSlider = null;
    public delegate bool EnabledStateHandler(PageTab track);

    public delegate void ValueChangedHandler(PageTab track);
}
