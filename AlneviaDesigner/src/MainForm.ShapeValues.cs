/*
 * Pairs each shape-value control on the panel with an edit handler and an enable check, and adds a
 * button that flips the preview's viewing direction. Each Can method first copies the model's
 * current value from Setup.graphicsBridge into its control, so the panel shows the current shape's
 * value. It then decides whether editing is allowed. Each On method writes the control's value
 * back to the model, sets the preview's draw state to 1 and calls UpdateDisplay. Draw state 2
 * disables every edit here.
 */
using System.Windows.Forms;
using System.Text;
internal partial class MainForm {
    public void ShowZView(PanelButton item) {
        // A rotation of zero degrees about the z axis serves as the reference orientation for the
        // toggle.
        Quaternion rotation = new Quaternion(0f, new Vector3(0f, 0f, 1f));
        // Toggles the view. If the preview already has exactly the reference rotation, it turns
        // 180 degrees about the y axis. Any other rotation, including that turned one, resets to
        // the reference rotation.
        if (rotation.IsEqual(Setup.Preview.GetCurrentRotation())) {
            rotation.Assign(new Quaternion(180f, new Vector3(0f, 1f, 0f)));
        }
        Setup.Preview.SetCurrentRotation(rotation);
        // A contour being sketched keeps its state; any other state is set ready after the flip.
        if (Setup.Preview.GetDrawState() != 2) {
            Setup.Preview.SetDrawState(1);
        }
        UpdateDisplay();
    }
    public bool CanShowZView(PanelButton item) {
        bool enabled = true;
        // Flipping is offered only while no contour is being sketched and only while the model has
        // at least one shape.
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        return enabled;
    }
    protected void OnTranslationChanged(PageTab page) {
        // Every edit handler pushes the control's value into the model, sets the preview ready,
        // then refreshes the panels, in that order.
        Setup.graphicsBridge.SetTranslation(translation.GetScaledValue());
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }
    protected bool CanChangeTranslation(PageTab page) {
        // Overwrites the control with the model's value on every check, so the control follows the
        // current shape rather than keeping an earlier edit.
        translation.SetScaledValue(Setup.graphicsBridge.GetTranslation());
        bool enabled = true;
        // Enabled only while no contour is being sketched, with at least one shape and a current
        // one, and while the view is not being dragged.
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }
    protected void OnSizeChanged(PageTab page) {
        Setup.graphicsBridge.SetSize(size.GetScaledValue());
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }
    protected bool CanChangeSize(PageTab page) {
        // Same sync-then-check pattern as the translation check, applied to size.
        size.SetScaledValue(Setup.graphicsBridge.GetSize());
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }
    protected void OnStretchingChanged(PageTab page) {
        Setup.graphicsBridge.SetStretching(stretching.GetScaledValue());
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }
    protected bool CanChangeStretching(PageTab page) {
        stretching.SetScaledValue(Setup.graphicsBridge.GetStretching());
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }
    protected void OnXSwivelChanged(PageTab page) {
        // Same handler order as translation, applied to the x swivel value.
        Setup.graphicsBridge.SetXSwivel(xSwivel.GetScaledValue());
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }
    protected bool CanChangeXSwivel(PageTab page) {
        xSwivel.SetScaledValue(Setup.graphicsBridge.GetXSwivel());
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }
    protected void OnYSwivelChanged(PageTab page) {
        Setup.graphicsBridge.SetYSwivel(ySwivel.GetScaledValue());
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }
    protected bool CanChangeYSwivel(PageTab page) {
        ySwivel.SetScaledValue(Setup.graphicsBridge.GetYSwivel());
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }
    protected void OnMirrorAxisChanged(PageTab page) {
        // The control value encodes both the on/off flag and the axis. 0 means no mirror, and 1 to
        // 3 map to model axis 0 to 2. For example, 2 gives SetMirror(true) and SetMirrorAxis(1).
        int axis = mirrorAxis.GetValue();
        Setup.graphicsBridge.SetMirror((axis > 0));
        // With value 0, only the flag is cleared and the stored axis is left as it was, so it
        // returns if mirroring is turned back on.
        if (axis > 0) {
            Setup.graphicsBridge.SetMirrorAxis(axis - 1);
        }
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }
    protected bool CanChangeMirrorAxis(PageTab page) {
        // Reverses the handler's encoding: mirroring off shows 0, otherwise the model axis plus
        // one, so axis 2 shows as 3.
        if (!Setup.graphicsBridge.GetMirror()) {
            mirrorAxis.SetScaledValue(0f);
        } else {
            mirrorAxis.SetScaledValue(1 + Setup.graphicsBridge.GetMirrorAxis());
        }
        // Picks the caption from the synced value; a value outside 0 to 3 leaves the caption as it
        // was.
        if (mirrorAxis.GetValue() == 0) {
            mirrorAxis.SetCaption(MenuStrings.Get(MenuStrings.CmdNoMirror));
        }
        if (mirrorAxis.GetValue() == 1) {
            mirrorAxis.SetCaption(MenuStrings.Get(MenuStrings.CmdXMirror));
        }
        if (mirrorAxis.GetValue() == 2) {
            mirrorAxis.SetCaption(MenuStrings.Get(MenuStrings.CmdYMirror));
        }
        if (mirrorAxis.GetValue() == 3) {
            mirrorAxis.SetCaption(MenuStrings.Get(MenuStrings.CmdZMirror));
        }
        bool enabled = true;
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }
    protected void OnMirrorShiftChanged(PageTab page) {
        // The shift is pushed in the same order as the other values: write to the model, set the
        // draw state, then refresh.
        Setup.graphicsBridge.SetMirrorShift(mirrorShift.GetScaledValue());
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }
}
