using System;
using System.Windows.Forms;

/// <summary>
/// Main form handler that turns raw window messages, key presses and dropped files into calls on
/// the shared Setup objects (Preview, Panels, Window) and on the active PageTab slider.
/// </summary>
class Form5 : System.Windows.Forms.Form
{
    /// <summary>
    /// Works in three stages: an activation message may trigger a view switch or merge, a wheel
    /// message may pick a slider and step it, and then base.WndProc runs at the end so the message
    /// still gets normal processing after these side effects.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        // While the view is being dragged, messages go straight to the base handler, with no
        // shortcut or wheel handling.
        if (Setup.Preview.IsInteracting() == true) { base.WndProc(ref m); return; }
        // A right double click tries the shape view first, and merges only when that is not
        // available.
        if (m.Msg == 0x0021 && "" + m.LParam == "34013185")
        {
            // The Panels button fields are passed as senders here, whereas the key handler passes
            // null for the same actions.
            if (Setup.Panels.CanShowShapeView(Setup.Panels.shapeViewButton))
            {
                Setup.Panels.ShowShapeView(Setup.Panels.shapeViewButton);
            }
            else if (Setup.Panels.CanMerge(Setup.Panels.mergeButton))
            {
                Setup.Panels.Merge(Setup.Panels.mergeButton);
            }
        }
        // slider stays null unless one of the two exact wheel values below matches, and every
        // later stage tests for null, so other messages pass through untouched.
        PageTab slider = null;
        int step = 1;
        // Only one wheel notch of delta, in either direction, is handled; a scroll of any other
        // size leaves slider null and changes nothing.
        if (m.Msg == 0x020A && "" + m.WParam == "-7864320")
        {
            slider = PageTab.ActiveSlider;
            step = 2;
        }
        if (m.Msg == 0x020A && "" + m.WParam == "7864320")
        {
            slider = PageTab.ActiveSlider;
            step = -2;
        }
        // A disabled slider is dropped here, so nothing changes and none of the refreshes below
        // run for it.
        if (slider != null && slider.EnabledStateCallback(slider) == false)
        {
            slider = null;
        }
        // Integer sliders move by one unit per notch: the ±2 wheel step is clamped to ±1, so a
        // value of 5 in 0..10 becomes 6 or 4.
        if (slider != null && slider.IntegerValues == true)
        {
            if (step > 1) step = 1;
            if (step < -1) step = -1;
        }
        // A step that would leave the range is skipped rather than clamped: at 10 in 0..10, 10 + 1
        // = 11 > 10, so the value stays put, though the refreshes below still run.
        if (slider != null && slider.IntegerValues == true && slider.GetValue() + step <= slider.GetMaximum() && slider.GetValue() + step >= slider.GetMinimum())
        {
            slider.SetScaledValue(slider.GetValue() + step);
            slider.ValueChangedCallback(slider);
        }
        if (slider != null && slider.IntegerValues == false)
        {
            // The wheel step is a quarter of a percent of the slider span per unit of step, so a
            // wheel notch (step ±2) moves half a percent; for a 0..200 range that is 1.0.
            float range = slider.GetMaximum() - slider.GetMinimum();
            range /= 100.0f;
            range *= 0.25f;
            range *= step;
            if (slider.GetScaledValue() + range <= slider.GetMaximum() && slider.GetScaledValue() + range >= slider.GetMinimum())
            {
                slider.SetScaledValue(slider.GetScaledValue() + range);
                slider.ValueChangedCallback(slider);
            }
        }
        // Repaints run only when a slider was chosen and enabled, even if its value did not
        // change, so the preview, the slider's host control and the panels reflect any new value.
        if (slider != null)
        {
            Setup.Preview.Refresh();
            if (slider != null)
            {
                slider.HostControl.Refresh();
            }
            Setup.Panels.UpdateDisplay();
        }

        base.WndProc(ref m);
    }

    //---------- drag file onto form operation
    public void Form5_DragEnter(object sender, DragEventArgs e)
    {
        // autoConvert is false, so only data already in the file-drop format is accepted; anything
        // else leaves Effect at its default and the drop is refused.
        if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
        {
            e.Effect = DragDropEffects.All;
        }
    }
    /// <summary>
    /// Handles one path by its extension: a .alnevia document is loaded, and one of the listed
    /// image extensions is shown in the preview; the match is case-sensitive, so a mixed-case
    /// ".Png" does nothing.
    /// </summary>
    public void OpenDroppedFile(string path)
    {
        if (path.EndsWith(".alnevia"))
        {
            // DocumentPath keeps the full path minus the extension; DocumentName is then cut to
            // the last segment after either separator, e.g. "C:\work/part.alnevia" gives path
            // "C:\work/part" and name "part".
            Setup.DocumentPath = path.Substring(0, path.Length - ".alnevia".Length);
            string name = Setup.DocumentPath;
            Setup.DocumentName = name;
            int separator = name.LastIndexOf("\\");
            if (separator != -1)
            {
                name = name.Substring(separator + 1, name.Length - separator - 1);
                Setup.DocumentName = name;
            }
            separator = name.LastIndexOf("/");
            if (separator != -1)
            {
                name = name.Substring(separator + 1, name.Length - separator - 1);
                Setup.DocumentName = name;
            }
            // The title is built before LoadDocument runs, so it shows the new name whatever the
            // load does.
            Setup.Window.Text = Setup.DocumentName + ".alnevia - " + Setup.ProductTitle;
            Setup.Panels.LoadDocument(true);
        }
        if (path.EndsWith(".jpg") ||
            path.EndsWith(".jpeg") ||
            path.EndsWith(".bmp") ||
            path.EndsWith(".png") ||
            path.EndsWith(".gif") ||
            path.EndsWith(".JPG") ||
            path.EndsWith(".JPEG") ||
            path.EndsWith(".BMP") ||
            path.EndsWith(".PNG") ||
            path.EndsWith(".GIF"))
        {
            // Mode 3 is set before the image path, and set again only when the preview ends up
            // holding a loaded bitmap.
            Setup.Preview.SetViewMode(3);
            Setup.Preview.SetImagePath(path);
            Setup.Panels.UpdateDisplay();
            Setup.Window.Invalidate();
            if (Setup.Preview.loadedBitmap != null)
            {
                Setup.Preview.SetViewMode(3);
            }
        }
    }
    public void Form5_DragDrop(object sender, DragEventArgs e)
    {
        // Files are opened one after another in drop order; with several documents each one is
        // loaded in turn, and the last one's path and name stay in Setup.
        String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
        for (int i = 0; i < files.Length; i++)
        {
            OpenDroppedFile(files[i]);
        }
    }

    /// <summary>
    /// Each key can trigger several independent stages in order: shape removal, slider switch,
    /// merge, contour, view switches, rotation, then slider stepping and repaint.
    /// </summary>
    public void Form5_KeyDown(object sender, KeyEventArgs e)
    {
        // Keys are ignored while the view is being dragged, as in the message handler.
        if(Setup.Preview.IsInteracting() == true) { return; }
        // Key names come from the Keys enum's ToString; some keys share a value (Enter and Return,
        // for example), so both names are checked and either spelling matches.
        String key = "" + e.KeyCode;

        if (key.Equals("Back") || key.Equals("Del") || key.Equals("Delete"))
        {
            if (Setup.Panels.CanRemoveShape(null))
            {
                Setup.Panels.RemoveShape(null);
            }
        }
        // Ctrl makes the next slider active only when no slider is being dragged, so Ctrl held
        // during a drag does not switch the slider.
        if (key.Equals("ControlKey") && !SliderControl.IsGrabbing)
        {
            PageTab.SelectNextSlider();
        }
        if (key.Equals("Space") && Setup.Panels.CanMerge(null))
        {
            Setup.Panels.Merge(null);
        }
        if ((key.Equals("Enter") || key.Equals("Return")) && Setup.Panels.CanModifyContour(null))
        {
            Setup.Panels.ModifyContour(null);
        }
        if (key.Equals("NumPad3") || key.Equals("F5"))
        {
            if (Setup.Panels.CanShowXView(null))
            {
                Setup.Panels.ShowXView(null);
            }
        }
        if (key.Equals("NumPad7") || key.Equals("F6"))
        {
            if (Setup.Panels.CanShowYView(null))
            {
                Setup.Panels.ShowYView(null);
            }
        }
        if (key.Equals("NumPad1") || key.Equals("F7"))
        {
            if (Setup.Panels.CanShowZView(null))
            {
                Setup.Panels.ShowZView(null);
            }
        }
        if (key.Equals("NumPad0") || key.Equals("F8"))
        {
            if (Setup.Panels.CanShowShapeView(null))
            {
                Setup.Panels.ShowShapeView(null);
            }
        }

        // At most one of the four axis branches matches a given key; axis keeps its new,
        // unassigned value unless rotate becomes true.
        bool rotate = false;
        Vector3 axis = new Vector3();
        if (key.Equals("F4") || key.Equals("NumPad2"))
        {
            rotate = true;
            axis.Assign(1, 0, 0);
        }
        if (key.Equals("F3") || key.Equals("NumPad8"))
        {
            rotate = true;
            axis.Assign(-1, 0, 0);
        }
        if (key.Equals("F2") || key.Equals("NumPad6"))
        {
            rotate = true;
            axis.Assign(0, 1, 0);
        }
        if (key.Equals("F1") || key.Equals("NumPad4"))
        {
            rotate = true;
            axis.Assign(0, -1, 0);
        }

        // Rotation needs at least one shape, no drag on the view, and no contour being sketched;
        // each press turns the view 5 degrees about the chosen axis.
        if (rotate == true && !Setup.Preview.IsInteracting() && Setup.graphicsBridge.GetShapeCount() != 0 && Setup.Preview.GetDrawState() != 2)
        {
            float angle = 5f;
            Quaternion rotation = new Quaternion(angle, axis);
            // The 5-step rotation is combined with the current view rotation on every press, so
            // three F4 presses in a row turn the view 15 about the x axis.
            Setup.Preview.rotation.Assign(rotation.Multiply(Setup.Preview.rotation, true));

            Setup.Preview.Invalidate();
        }

        // Keys 1 to 4 act on whichever slider is active; 3 and 4 (or Page Up/Down) use step ±4,
        // which on a float slider is 1% of its span, e.g. -0.02 for a -1..1 range.
        PageTab slider = null;
        int step = 1;
        if (key.Equals("D1") || key.Equals("Subtract") || key.Equals("Substract"))
        {
            slider = PageTab.ActiveSlider;
            step = -1;
        }
        if (key.Equals("D2") || key.Equals("Add"))
        {
            slider = PageTab.ActiveSlider;
            step = 1;
        }
        if (key.Equals("D3") || key.Equals("Prior"))
        {
            slider = PageTab.ActiveSlider;
            step = -4;
        }
        if (key.Equals("D4") || key.Equals("Next"))
        {
            slider = PageTab.ActiveSlider;
            step = 4;
        }
        // Keys 5 to 8 always act on translation or size, whichever slider is active.
        if (key.Equals("D5"))
        {
            slider = Setup.Panels.translation;
            step = -1;
        }
        if (key.Equals("D6"))
        {
            slider = Setup.Panels.translation;
            step = 1;
        }
        if (key.Equals("D7"))
        {
            slider = Setup.Panels.size;
            step = -1;
        }
        if (key.Equals("D8"))
        {
            slider = Setup.Panels.size;
            step = 1;
        }

        // The same pipeline as the wheel handler follows: drop a disabled slider, clamp integer
        // steps to ±1, then apply the step only when the result stays within the minimum and
        // maximum.
        if (slider != null && slider.EnabledStateCallback(slider) == false)
        {
            slider = null;
        }

        // For integer sliders keys 3 and 4 therefore move exactly as far as keys 1 and 2.
        if (slider != null && slider.IntegerValues == true)
        {
            if (step > 1) step = 1;
            if (step < -1) step = -1;
        }
        if (slider != null && slider.IntegerValues == true && slider.GetValue() + step <= slider.GetMaximum() && slider.GetValue() + step >= slider.GetMinimum())
        {
            slider.SetScaledValue(slider.GetValue() + step);
            slider.ValueChangedCallback(slider);
        }
        if (slider != null && slider.IntegerValues == false)
        {
            // The float step is span / 100 × 0.25 × step, e.g. key 8 on a size slider with range
            // 0..4 adds 0.01.
            float range = slider.GetMaximum() - slider.GetMinimum();
            range /= 100.0f;
            range *= 0.25f;
            range *= step;
            if (slider.GetScaledValue() + range <= slider.GetMaximum() && slider.GetScaledValue() + range >= slider.GetMinimum())
            {
                slider.SetScaledValue(slider.GetScaledValue() + range);
                slider.ValueChangedCallback(slider);
            }
        }

        // Unlike the wheel path, the preview refresh and panel update run on every key not blocked
        // by interaction, even when no slider was touched; only the slider's host refresh depends
        // on a slider having been chosen.
        Setup.Preview.Refresh();
        if (slider != null)
        {
            slider.HostControl.Refresh();
        }
        
        Setup.Panels.UpdateDisplay();
    }
}
