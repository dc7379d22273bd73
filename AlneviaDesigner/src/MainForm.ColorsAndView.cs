/*
 * Connects the main form's colour, group, shape-view and view sliders and buttons to the model
 * behind Setup.graphicsBridge and to the preview in Setup.Preview. Each slider has a Can method
 * and an On method. The Can method copies the current value from the model or view into the slider
 * and reports whether the slider may be used. The On method writes the slider's value back, puts
 * the preview in draw state 1 where the model changed, and calls UpdateDisplay. UpdateDisplay
 * refreshes the panels through outerSlot, which runs those Can methods, and then invalidates the
 * preview. Most controls are disabled in draw state 2, the state the tests reach through the
 * modify contour button, and while the preview reports interaction.
 */
using System;
using System.Windows.Forms;

internal partial class MainForm
{
    /// <summary>
    /// What the start needs before the window runs: the timer's state and every control.
    /// </summary>
    public void Initialize()
    {
        ResetIdleTicks();
        InitializeControls();
    }

    /// <summary>
    /// Refreshes every panel through the outer slot, then the view.
    /// </summary>
    public void UpdateDisplay()
    {
        outerSlot.UpdateDisplay();
        RefreshView();
    }

    public void RefreshView()
    {
        // Invalidate only queues a repaint for the next paint message, whereas ReloadContent's
        // Refresh paints at once.
        Setup.Preview.Invalidate();
    }

    /// <summary>
    /// Makes the slider the active one; null with repaint true clears the active slider.
    /// </summary>
    protected void SetActiveSlider(PageTab tab, bool repaint)
    {
        // Only the previously active slider is invalidated; the new one is not repainted here, and
        // nothing is invalidated when repaint is false or there was no previous slider.
        PageTab previous = PageTab.ActiveSlider;
        PageTab.ActiveSlider = tab;
        if (repaint && previous != null)
        {
            previous.slider.Invalidate();
        }
    }

    protected void ReloadContent(PanelButton button)
    {
        Setup.Preview.Refresh();
    }

    protected bool CanNewModel(PanelButton button)
    {
        return true;
    }

    protected bool CanRemoveGroup(PanelButton sender)
    {
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        // Removing a group needs at least two groups, so the last group can never be removed.
        enabled = enabled && Setup.graphicsBridge.GetGroupCount() > 1;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }

    /// <summary>
    /// The slider shows the group one-based, as CanChangeCurrentGroup sets it.
    /// </summary>
    public void OnCurrentGroupChanged(PageTab tab)
    {
        // The slider counts from 1 and the model from 0: slider value 3 selects group 2. Only a
        // real change sets the group and draw state 1, so choosing the group that is already
        // current leaves the draw state as it is.
        int group = currentGroup.GetValue() - 1;
        if (Setup.graphicsBridge.GetCurrentGroup() != group)
        {
            Setup.graphicsBridge.SetCurrentGroup(group);
            Setup.Preview.SetDrawState(1);
        }
        UpdateDisplay();
    }

    protected void OnRedChanged(PageTab page)
    {
        WriteColorComponent(0, red);
    }

    protected bool CanChangeRed(PageTab page)
    {
        return ShowColorComponent(0, red);
    }

    protected void OnGreenChanged(PageTab page)
    {
        WriteColorComponent(1, green);
    }

    protected bool CanChangeGreen(PageTab page)
    {
        return ShowColorComponent(1, green);
    }

    protected void OnBlueChanged(PageTab page)
    {
        WriteColorComponent(2, blue);
    }

    protected bool CanChangeBlue(PageTab page)
    {
        return ShowColorComponent(2, blue);
    }

    /// <summary>
    /// The model keeps red, green and blue as 0..255; the sliders show them as 0..1.
    /// </summary>
    private unsafe void WriteColorComponent(int component, PageTab page)
    {
        // All three components are read first so that the two not being changed are written back
        // as they were.
        int[] color = new int[3];
        fixed (int* components = color)
        {
            Setup.graphicsBridge.GetColor(components, components + 1, components + 2);
        }
        // Rounds to the nearest step: a slider at 0.2 gives 0.5 + 51 = 51.5, stored as 51, and 1.0
        // gives 255.5, stored as 255.
        color[component] = (int)(0.5f + page.GetScaledValue() * 255f);
        Setup.graphicsBridge.SetColor(color[0], color[1], color[2]);
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }

    private unsafe bool ShowColorComponent(int component, PageTab page)
    {
        int[] color = new int[3];
        fixed (int* components = color)
        {
            Setup.graphicsBridge.GetColor(components, components + 1, components + 2);
        }
        // The slider is refilled from the model on every enable check, which is how it follows
        // whichever shape is current; 51 shows as 0.2.
        page.SetScaledValue(color[component] / 255f);
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        // Shape number 0 disables the colour sliders; in the tests shapes count from 1.
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }

    /// <summary>
    /// Turns the view to the current shape's own rotation, the one it was drawn with.
    /// </summary>
    public unsafe void ShowShapeView(PanelButton item)
    {
        Quaternion rotation = new Quaternion();
        fixed (float* w = &rotation.W, x = &rotation.X, y = &rotation.Y, z = &rotation.Z)
        {
            Setup.graphicsBridge.GetRotation(w, x, y, z);
        }
        Setup.Preview.SetCurrentRotation(rotation);
        // In draw state 2 the rotation is still applied, but the state is kept rather than dropped
        // to 1.
        if (Setup.Preview.GetDrawState() != 2)
        {
            Setup.Preview.SetDrawState(1);
        }
        UpdateDisplay();
    }

    public bool CanShowShapeView(PanelButton item)
    {
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        return enabled;
    }

    protected void OnLeftRightChanged(PageTab page)
    {
        // Only X is replaced; the Y and Z of the pan are kept.
        Vector3 pan = Setup.Preview.GetPanOffset();
        pan.X = leftRight.GetScaledValue();
        Setup.Preview.SetPanOffset(pan);
        UpdateDisplay();
    }

    protected bool CanChangeLeftRight(PageTab page)
    {
        leftRight.SetScaledValue(Setup.Preview.GetPanOffset().X);
        return CanChangeView();
    }

    protected void OnTopBottomChanged(PageTab page)
    {
        Vector3 pan = Setup.Preview.GetPanOffset();
        pan.Y = topBottom.GetScaledValue();
        Setup.Preview.SetPanOffset(pan);
        UpdateDisplay();
    }

    protected bool CanChangeTopBottom(PageTab page)
    {
        topBottom.SetScaledValue(Setup.Preview.GetPanOffset().Y);
        return CanChangeView();
    }

    protected void OnZoomChanged(PageTab page)
    {
        Setup.Preview.SetZoom(zoom.GetScaledValue());
        UpdateDisplay();
    }

    protected bool CanChangeZoom(PageTab page)
    {
        zoom.SetScaledValue((float)Setup.Preview.GetZoom());
        return CanChangeView();
    }

    private bool CanChangeView()
    {
        // Unlike the colour sliders, the view sliders do not need a shape, so they stay usable on
        // an empty model.
        return !(Setup.Preview.GetDrawState() == 2) && !Setup.Preview.IsInteracting();
    }
}
