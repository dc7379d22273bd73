using System.Windows.Forms;
using System.Text;
using csgl;
internal partial class MainForm {
    /// <summary>
    /// Toggles between the default rotation and a 180-degree turn about the Y axis: if the camera
    /// already matches the default, it flips to the back, otherwise it returns to the front.
    /// </summary>
    public void OnClickFlipView(MenuEntry item) {
        Quaternion w = new Quaternion(0f, new Vector3(0f, 0f, 1f));
        if (w.IsSameAs(Editor.CameraCache.GetRotation())) {
            w.set(new Quaternion(180f, new Vector3(0f, 1f, 0f)));
        }
        Editor.CameraCache.SetRotation(w);
        // Render mode 2 is kept as it is; any other mode is switched to 1 after the flip.
        if (Editor.CameraCache.GetRenderMode() != 2) {
            Editor.CameraCache.SetRenderMode(1);
        }
        OnPageUpdate();
    }
    public bool CheckFlipView(MenuEntry item) {
        bool w = true;
        // Flipping is offered only outside render mode 2 and only while the model has at least one
        // shape.
        w = w && !(Editor.CameraCache.GetRenderMode() == 2);
        w = w && Editor.Model.GetShapeCount() != 0;
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnControllerChanged(PageTab page) {
        // Every edit handler pushes the control's value into the model, forces render mode 1, then
        // refreshes the page, in that order.
        Editor.Model.SetControllerValue(Controller.GetScaledValue());
        Editor.CameraCache.SetRenderMode(1);
        OnPageUpdate();
    }
    protected bool UpdateController(PageTab page) {
        // Update handlers first copy the model value back into the control, so the control follows
        // the model even when it ends up disabled.
        Controller.SetScaledValue(Editor.Model.GetControllerValue());
        bool w = true;
        // Enabled only outside render mode 2, with at least one object and one selection, and
        // while the camera is not animating.
        w = w && !(Editor.CameraCache.GetRenderMode() == 2);
        w = w && Editor.Model.GetObjectCount() != 0;
        w = w && Editor.Model.GetSelectionCount() != 0;
        w = w && !Editor.CameraCache.IsAnimating;
        return w;
    }
    protected void OnTargetChanged(PageTab page) {
        Editor.Model.SetTargetValue(Target.GetScaledValue());
        Editor.CameraCache.SetRenderMode(1);
        OnPageUpdate();
    }
    protected bool UpdateTarget(PageTab page) {
        Target.SetScaledValue(Editor.Model.GetTargetValue());
        bool w = true;
        w = w && !(Editor.CameraCache.GetRenderMode() == 2);
        w = w && Editor.Model.GetObjectCount() != 0;
        w = w && Editor.Model.GetSelectionCount() != 0;
        w = w && !Editor.CameraCache.IsAnimating;
        return w;
    }
    protected void OnSensorChanged(PageTab page) {
        Editor.Model.SetSensorValue(Sensor.GetScaledValue());
        Editor.CameraCache.SetRenderMode(1);
        OnPageUpdate();
    }
    protected bool UpdateSensor(PageTab page) {
        Sensor.SetScaledValue(Editor.Model.GetSensorValue());
        bool w = true;
        w = w && !(Editor.CameraCache.GetRenderMode() == 2);
        w = w && Editor.Model.GetObjectCount() != 0;
        w = w && Editor.Model.GetSelectionCount() != 0;
        w = w && !Editor.CameraCache.IsAnimating;
        return w;
    }
    protected void OnPrimaryChanged(PageTab page) {
        Editor.Model.SetPrimaryValue(_jbnBbNs8yK1A87dibi9frDbNnyDMwhKMihdAn9eGO78LA02Gn4.GetScaledValue());
        Editor.CameraCache.SetRenderMode(1);
        OnPageUpdate();
    }
    protected bool UpdatePrimary(PageTab page) {
        _jbnBbNs8yK1A87dibi9frDbNnyDMwhKMihdAn9eGO78LA02Gn4.SetScaledValue(Editor.Model.GetPrimaryValue());
        bool w = true;
        w = w && !(Editor.CameraCache.GetRenderMode() == 2);
        w = w && Editor.Model.GetObjectCount() != 0;
        w = w && Editor.Model.GetSelectionCount() != 0;
        w = w && !Editor.CameraCache.IsAnimating;
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnSecondaryChanged(PageTab page) {
        Editor.Model.SetSecondaryValue(_jbnBbis8yK1A87dibD9frDbNnyDMw5KMihdAn9eGOE8LA02Gn4.GetScaledValue());
        Editor.CameraCache.SetRenderMode(1);
        OnPageUpdate();
    }
    protected bool UpdateSecondary(PageTab page) {
        _jbnBbis8yK1A87dibD9frDbNnyDMw5KMihdAn9eGOE8LA02Gn4.SetScaledValue(Editor.Model.GetSecondaryValue());
        bool w = true;
        w = w && !(Editor.CameraCache.GetRenderMode() == 2);
        w = w && Editor.Model.GetObjectCount() != 0;
        w = w && Editor.Model.GetSelectionCount() != 0;
        w = w && !Editor.CameraCache.IsAnimating;
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnCounterChanged(PageTab page) {
        // A counter of 0 disables the level; a counter of n above 0 enables it and stores level n
        // - 1, e.g. 3 stores level 2.
        int w = Counter.GetIntegerValue();
        Editor.Model.SetLevelEnabled((w > 0));
        if (w > 0) {
            Editor.Model.SetLevel(w - 1);
        }
        Editor.CameraCache.SetRenderMode(1);
        OnPageUpdate();
    }
    protected bool UpdateCounter(PageTab page) {
        // Reverses the counter mapping: a disabled level shows 0, and level L shows L + 1.
        if (!Editor.Model.IsLevelEnabled()) {
            Counter.SetScaledValue(0f);
        } else {
            Counter.SetScaledValue(1 + Editor.Model.GetLevel());
        }
        // Only counter values 0 to 3 get their own text; a larger value leaves the page text
        // unchanged.
        if (Counter.GetIntegerValue() == 0) {
            Counter.SetPageText(MenuStrings.GetString(40));
        }
        if (Counter.GetIntegerValue() == 1) {
            Counter.SetPageText(MenuStrings.GetString(41));
        }
        if (Counter.GetIntegerValue() == 2) {
            Counter.SetPageText(MenuStrings.GetString(42));
        }
        if (Counter.GetIntegerValue() == 3) {
            Counter.SetPageText(MenuStrings.GetString(43));
        }
        bool w = true;
        w = w && !(Editor.CameraCache.GetRenderMode() == 2);
        w = w && Editor.Model.GetObjectCount() != 0;
        w = w && Editor.Model.GetSelectionCount() != 0;
        w = w && !Editor.CameraCache.IsAnimating;
        w = (!w ? 0 : 1) != 0;
        return w;
    }
    protected void OnTimerChanged(PageTab page) {
        Editor.Model.SetTimerValue(Timer.GetScaledValue());
        Editor.CameraCache.SetRenderMode(1);
        OnPageUpdate();
    }
}
