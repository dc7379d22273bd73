using System.Windows.Forms;
using System.Text;
internal partial class MainForm {
    /// <summary>
    /// Toggles between the default rotation and a 180-degree turn about the Y axis: if the camera
    /// already matches the default, it flips to the back, otherwise it returns to the front.
    /// </summary>
    public void ShowZView(PanelButton item) {
        Quaternion w = new Quaternion(0f, new Vector3(0f, 0f, 1f));
        if (w.isEqual(Setup.CameraCache.GetCurrentRotation())) {
            w.set(new Quaternion(180f, new Vector3(0f, 1f, 0f)));
        }
        Setup.CameraCache.SetCurrentRotation(w);
        // Render mode 2 is kept as it is; any other mode is switched to 1 after the flip.
        if (Setup.CameraCache.GetDrawState() != 2) {
            Setup.CameraCache.SetDrawState(1);
        }
        OnPageUpdate();
    }
    public bool CanShowZView(PanelButton item) {
        bool w = true;
        // Flipping is offered only outside render mode 2 and only while the model has at least one
        // shape.
        w = w && !(Setup.CameraCache.GetDrawState() == 2);
        w = w && Setup.graphicsBridge.GetCount() != 0;
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnTranslationChanged(PageTab page) {
        // Every edit handler pushes the control's value into the model, forces render mode 1, then
        // refreshes the page, in that order.
        Setup.graphicsBridge.SetWeight(translation.GetScaledValue());
        Setup.CameraCache.SetDrawState(1);
        OnPageUpdate();
    }
    protected bool CanChangeTranslation(PageTab page) {
        // Update handlers first copy the model value back into the control, so the control follows
        // the model even when it ends up disabled.
        translation.SetScaledValue(Setup.graphicsBridge.GetWeight());
        bool w = true;
        // Enabled only outside render mode 2, with at least one object and one selection, and
        // while the camera is not animating.
        w = w && !(Setup.CameraCache.GetDrawState() == 2);
        w = w && Setup.graphicsBridge.GetCount() != 0;
        w = w && Setup.graphicsBridge.GetIndex() != 0;
        w = w && !Setup.CameraCache.IsInteracting();
        return w;
    }
    protected void OnSizeChanged(PageTab page) {
        Setup.graphicsBridge.SetAlpha(size.GetScaledValue());
        Setup.CameraCache.SetDrawState(1);
        OnPageUpdate();
    }
    protected bool CanChangeSize(PageTab page) {
        size.SetScaledValue(Setup.graphicsBridge.GetAlpha());
        bool w = true;
        w = w && !(Setup.CameraCache.GetDrawState() == 2);
        w = w && Setup.graphicsBridge.GetCount() != 0;
        w = w && Setup.graphicsBridge.GetIndex() != 0;
        w = w && !Setup.CameraCache.IsInteracting();
        return w;
    }
    protected void OnStretchingChanged(PageTab page) {
        Setup.graphicsBridge.SetBeta(stretching.GetScaledValue());
        Setup.CameraCache.SetDrawState(1);
        OnPageUpdate();
    }
    protected bool CanChangeStretching(PageTab page) {
        stretching.SetScaledValue(Setup.graphicsBridge.GetBeta());
        bool w = true;
        w = w && !(Setup.CameraCache.GetDrawState() == 2);
        w = w && Setup.graphicsBridge.GetCount() != 0;
        w = w && Setup.graphicsBridge.GetIndex() != 0;
        w = w && !Setup.CameraCache.IsInteracting();
        return w;
    }
    protected void OnXSwivelChanged(PageTab page) {
        Setup.graphicsBridge.SetGamma(xSwivel.GetScaledValue());
        Setup.CameraCache.SetDrawState(1);
        OnPageUpdate();
    }
    protected bool CanChangeXSwivel(PageTab page) {
        xSwivel.SetScaledValue(Setup.graphicsBridge.GetGamma());
        bool w = true;
        w = w && !(Setup.CameraCache.GetDrawState() == 2);
        w = w && Setup.graphicsBridge.GetCount() != 0;
        w = w && Setup.graphicsBridge.GetIndex() != 0;
        w = w && !Setup.CameraCache.IsInteracting();
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnYSwivelChanged(PageTab page) {
        Setup.graphicsBridge.SetDelta(ySwivel.GetScaledValue());
        Setup.CameraCache.SetDrawState(1);
        OnPageUpdate();
    }
    protected bool CanChangeYSwivel(PageTab page) {
        ySwivel.SetScaledValue(Setup.graphicsBridge.GetDelta());
        bool w = true;
        w = w && !(Setup.CameraCache.GetDrawState() == 2);
        w = w && Setup.graphicsBridge.GetCount() != 0;
        w = w && Setup.graphicsBridge.GetIndex() != 0;
        w = w && !Setup.CameraCache.IsInteracting();
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnMirrorAxisChanged(PageTab page) {
        // A counter of 0 disables the level; a counter of n above 0 enables it and stores level n
        // - 1, e.g. 3 stores level 2.
        int w = mirrorAxis.GetValue();
        Setup.graphicsBridge.SetFlag((w > 0));
        if (w > 0) {
            Setup.graphicsBridge.SetLevel(w - 1);
        }
        Setup.CameraCache.SetDrawState(1);
        OnPageUpdate();
    }
    protected bool CanChangeMirrorAxis(PageTab page) {
        // Reverses the counter mapping: a disabled level shows 0, and level L shows L + 1.
        if (!Setup.graphicsBridge.GetFlag()) {
            mirrorAxis.SetScaledValue(0f);
        } else {
            mirrorAxis.SetScaledValue(1 + Setup.graphicsBridge.GetLevel());
        }
        // Only counter values 0 to 3 get their own text; a larger value leaves the page text
        // unchanged.
        if (mirrorAxis.GetValue() == 0) {
            mirrorAxis.SetPageText(MenuStrings.Get(40));
        }
        if (mirrorAxis.GetValue() == 1) {
            mirrorAxis.SetPageText(MenuStrings.Get(41));
        }
        if (mirrorAxis.GetValue() == 2) {
            mirrorAxis.SetPageText(MenuStrings.Get(42));
        }
        if (mirrorAxis.GetValue() == 3) {
            mirrorAxis.SetPageText(MenuStrings.Get(43));
        }
        bool w = true;
        w = w && !(Setup.CameraCache.GetDrawState() == 2);
        w = w && Setup.graphicsBridge.GetCount() != 0;
        w = w && Setup.graphicsBridge.GetIndex() != 0;
        w = w && !Setup.CameraCache.IsInteracting();
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnMirrorShiftChanged(PageTab page) {
        Setup.graphicsBridge.SetRatio(mirrorShift.GetScaledValue());
        Setup.CameraCache.SetDrawState(1);
        OnPageUpdate();
    }
}
