/*
 * Sends keys, window messages, knob drags and right drags to the running designer, then reads the
 * effect from the model and from the view's rotation. Key goes through Form5_KeyDown, and Send
 * hands a built Message to Form5's WndProc. Knob and Mouse call the mouse handlers of RotaryKnob
 * and of the preview control, using reflection wherever a member is not public. The slider tests
 * first make one slider active through Activate, because the keys, the wheel and the set-value
 * knob act on PageTab.ActiveSlider. Most tests draw a square first so there is a shape to act on.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Keys, wheel, knobs and window (Form5, RotaryKnob), and the right drag on the 3D view.
/// </summary>
public class InputJobTests : Designer
{
    private const int WheelNotch = 7864320;              // 120 << 16

    /// <summary>The pointer enters the slider, which makes it the active one.</summary>
    private static void Activate(string slider)
    {
        // Calling the track's mouse-enter handler is enough to make this PageTab the active
        // slider, as the assertion confirms.
        Slider(slider).OnTrackMouseEnter(Slider(slider).slider, EventArgs.Empty);
        Assert.Same(Slider(slider), PageTab.ActiveSlider);
    }

    private static void Send(int msg, int wParam, int lParam)
    {
        // Message is a struct, so WndProc receives the boxed copy held in the argument array by
        // reference, and whatever it changes never reaches m.
        Message m = System.Windows.Forms.Message.Create(Setup.Window.Handle, msg, new IntPtr(wParam), new IntPtr(lParam));
        // WndProc takes a ref Message, hence MakeByRefType to find it.
        MethodInfo wndProc = typeof(Form5).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Message).MakeByRefType() }, null);
        wndProc.Invoke(Setup.Window, new object[] { m });
    }

    private static void Knob(RotaryKnob knob, string kind, int x, int y)
    {
        // Calls OnMouseDown, OnMouseMove or OnMouseUp, always with the left button.
        MethodInfo m = typeof(RotaryKnob).GetMethod("OnMouse" + kind, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(object), typeof(MouseEventArgs) }, null);
        m.Invoke(knob, new object[] { knob, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }

    /// <summary>Sends each key and checks how far it moved the model value read.</summary>
    private static void AssertSteps(Func<float> value, params object[] keysAndSteps)
    {
        // The arguments come in pairs: a key at the even index and its expected change at the
        // next. The change is unboxed as a double, so it must be written as a double literal,
        // since a float would throw InvalidCastException. The difference is compared with a
        // tolerance of 0.003.
        for (int i = 0; i < keysAndSteps.Length; i += 2)
        {
            float before = value();
            Key((Keys)keysAndSteps[i]);
            Assert.Equal((double)keysAndSteps[i + 1], value() - before, 0.003);
        }
    }

    [Fact]
    public void DeleteAndBack_RemoveTheCurrentShape()
    {
        DrawSquare(60, 60, 80);
        DrawSquare(200, 200, 80);
        // Delete and Back each remove the current shape, one at a time.
        Key(Keys.Delete);
        Assert.Equal(1, Model.GetShapeCount());
        Key(Keys.Back);
        Assert.Equal(0, Model.GetShapeCount());
    }

    [Fact]
    public void Space_Merges()
    {
        DrawSquare(100, 100, 120);
        // A drawn shape leaves one change pending until Space merges it.
        Assert.Equal(1, Model.GetPendingCount());
        Key(Keys.Space);
        Assert.Equal(0, Model.GetPendingCount());
    }

    [Fact]
    public void Enter_StartsAndFinishesModifyContour()
    {
        DrawSquare(100, 100, 120);
        // The first Enter starts contour editing at draw state 2 and relabels the button with
        // string 73; the second leaves it at state 1 with string 38.
        Key(Keys.Enter);
        Assert.Equal(2, View.GetDrawState());
        Assert.Equal(MenuStrings.Get(73), Button("modifyContourButton").Label.Text);
        Key(Keys.Enter);
        Assert.Equal(1, View.GetDrawState());
        Assert.Equal(MenuStrings.Get(38), Button("modifyContourButton").Label.Text);
    }

    [Fact]
    public void ViewKeys_ShowTheXYZAndShapeViews()
    {
        DrawSquare(100, 100, 120);
        // NumPad3 and F5 turn 90° and -90° about y, NumPad7 and F6 do the same about x, NumPad1
        // gives the identity and F7 gives 180° about y.
        Key(Keys.NumPad3);
        AssertRotation(Turn(90, 0, 1, 0), View.GetCurrentRotation());
        Key(Keys.F5);
        AssertRotation(Turn(-90, 0, 1, 0), View.GetCurrentRotation());
        Key(Keys.NumPad7);
        AssertRotation(Turn(90, 1, 0, 0), View.GetCurrentRotation());
        Key(Keys.F6);
        AssertRotation(Turn(-90, 1, 0, 0), View.GetCurrentRotation());
        Key(Keys.NumPad1);
        AssertRotation(new Quaternion(), View.GetCurrentRotation());
        Key(Keys.F7);
        AssertRotation(Turn(180, 0, 1, 0), View.GetCurrentRotation());
        Key(Keys.NumPad0);                      // the shape was drawn from the front
        AssertRotation(new Quaternion(), View.GetCurrentRotation());
        // F8 pressed after F5 also returns the view to the identity here.
        Key(Keys.F5);
        Key(Keys.F8);
        AssertRotation(new Quaternion(), View.GetCurrentRotation());
    }

    [Fact]
    public void TurnKeys_TurnTheView5Degrees()
    {
        DrawSquare(100, 100, 120);
        // F4 / NumPad2 about x, F3 / NumPad8 about -x, F2 / NumPad6 about y, F1 / NumPad4 about -y
        Keys[] keys = { Keys.F4, Keys.NumPad2, Keys.F3, Keys.NumPad8, Keys.F2, Keys.NumPad6, Keys.F1, Keys.NumPad4 };
        // The keys come in pairs per axis, so i / 2 picks the axis.
        Vector3[] axes = { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0) };
        for (int i = 0; i < keys.Length; i++)
        {
            Key(keys[i]);
            AssertRotation(new Quaternion(5f, axes[i / 2]), View.GetCurrentRotation());
            // (i / 2 ^ 1) * 2 picks the first key of the partner pair: i = 0 or 1 (F4, NumPad2)
            // gives 2, which is F3, and i = 4 or 5 (F2, NumPad6) gives 6, which is F1. The mapping
            // also runs the other way, so each turn is undone.
            Key(keys[(i / 2 ^ 1) * 2]);         // the opposite turn
            AssertRotation(new Quaternion(), View.GetCurrentRotation());
        }
    }

    [Fact]
    public void StepKeys_StepTheActiveSlider()
    {
        DrawSquare(100, 100, 120);
        Activate("translation");                 // translation, -1.5..1.5: a step is 0.0075
        // Add/Subtract and D2/D1 move one step; Next/Prior and D4/D3 move four steps, which is
        // 0.03.
        AssertSteps(() => Model.GetTranslation(),
            Keys.Add, 0.0075, Keys.Subtract, -0.0075, Keys.Next, 0.03, Keys.Prior, -0.03,
            Keys.D2, 0.0075, Keys.D1, -0.0075, Keys.D4, 0.03, Keys.D3, -0.03);
    }

    [Fact]
    public void Keys5To8_StepTranslationAndSizeWhateverSliderIsActive()
    {
        DrawSquare(100, 100, 120);
        Activate("mirrorAxis");
        AssertSteps(() => Model.GetTranslation(), Keys.D6, 0.0075, Keys.D5, -0.0075);
        // For the size, these keys step by 0.00975.
        AssertSteps(() => Model.GetSize(), Keys.D8, 0.00975, Keys.D7, -0.00975);
        // The active slider itself is left untouched.
        Assert.Equal(0, Slider("mirrorAxis").GetValue());
    }

    [Fact]
    public void Ctrl_MakesTheNextSliderActive()
    {
        DrawSquare(100, 100, 120);
        Activate("translation");
        // Each Ctrl press moves the active slider to the next one, from translation to size to
        // stretching.
        Key(Keys.ControlKey);
        Assert.Same(Slider("size"), PageTab.ActiveSlider);
        Key(Keys.ControlKey);
        Assert.Same(Slider("stretching"), PageTab.ActiveSlider);
    }

    [Fact]
    public void Wheel_StepsTheActiveSlider()
    {
        DrawSquare(100, 100, 120);
        Activate("translation");
        // 0x020A is WM_MOUSEWHEEL. Each notch moves two steps, 0.015, and a negative delta raises
        // the value, so two positive notches take it from 0.015 to -0.015.
        Send(0x020A, -WheelNotch, 0);
        Assert.Equal(0.015, Model.GetTranslation(), 0.003);
        Send(0x020A, WheelNotch, 0);
        Send(0x020A, WheelNotch, 0);
        Assert.Equal(-0.015, Model.GetTranslation(), 0.003);
    }

    [Fact]
    public void RightDoubleClick_ShowsTheShapeView_ElseMerges()
    {
        DrawSquare(100, 100, 120);
        Click("xViewButton");
        // Sent while in the x view, this message brings back the shape view, which here is the
        // identity.
        Send(0x0021, 0, 34013185);
        AssertRotation(new Quaternion(), View.GetCurrentRotation());

        Click("removeShapeButton");                   // no shape left, its removal still to merge
        Assert.Equal(1, Model.GetPendingCount());
        // With no shape left, the same message merges the pending removal instead.
        Send(0x0021, 0, 34013185);
        Assert.Equal(0, Model.GetPendingCount());
    }

    [Fact]
    public void RotationKnob_TurnsTheViewWhileDragged()
    {
        DrawSquare(100, 100, 120);
        RotaryKnob knob = Panels.rotationKnob;
        Knob(knob, "Down", 10, 10);
        Knob(knob, "Move", 76, 10);             // across: about the vertical axis
        // A drag of 66 pixels across turns the view by 66 / diagonal × 180° about y, where
        // diagonal is that of the knob.
        float angle = (float)(66 / Math.Sqrt(knob.Width * knob.Width + knob.Height * knob.Height) * 180);
        AssertRotation(Turn(angle, 0, 1, 0), View.GetCurrentRotation());
        Knob(knob, "Up", 76, 10);
        // After Up, moves are ignored and the rotation stays where it was.
        Knob(knob, "Move", 10, 76);             // released: no more turning
        AssertRotation(Turn(angle, 0, 1, 0), View.GetCurrentRotation());
    }

    [Fact]
    public void SetValueKnob_MovesTheActiveSlider()
    {
        DrawSquare(100, 100, 120);
        Activate("translation");
        RotaryKnob knob = Panels.setValueKnob;
        Knob(knob, "Down", 10, 10);
        Knob(knob, "Move", 76, 10);
        Knob(knob, "Up", 76, 10);
        double diagonal = Math.Sqrt(knob.Width * knob.Width + knob.Height * knob.Height);
        // The set-value knob moves the active slider by the drag's share of the knob's diagonal
        // times 3/4, so 66 pixels give 66 / diagonal × 0.75.
        Assert.Equal(66 / diagonal * 3 / 4, Model.GetTranslation(), 0.005);

        // Each move counts from the value at the press, also when checked against the range.
        double start = Model.GetTranslation();
        Knob(knob, "Down", 10, 10);
        Knob(knob, "Move", 110, 10);
        Knob(knob, "Move", 210, 10);
        Knob(knob, "Move", 310, 10);
        Knob(knob, "Up", 310, 10);
        // The moves to 110, 210 and 310 lie 100, 200 and 300 pixels from the press, so only the
        // last 300 counts, not the sum of 600.
        Assert.Equal(start + 300 / diagonal * 3 / 4, Model.GetTranslation(), 0.005);
    }

    [Fact]
    public void PressOnTheTrackEnd_SetsThatSlider_WhenAnotherIsActive()
    {
        DrawSquare(100, 100, 120);
        Activate("translation");
        // Translation is set to 1 first, so the later check shows that the press on size left it
        // alone.
        Move("translation", 1f);
        Panels.UpdateDisplay();
        SliderControl size = Slider("size").slider;
        MethodInfo down = typeof(SliderControl).GetMethod("HandleMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo up = typeof(SliderControl).GetMethod("HandleMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
        // Two pixels in from the right end of the size track.
        MouseEventArgs end = new MouseEventArgs(MouseButtons.Left, 1, size.Width - 2, 5, 0);
        down.Invoke(size, new object[] { size, end });
        up.Invoke(size, new object[] { size, end });
        Assert.Equal(1, Model.GetTranslation(), 0.005);
        // The press set size to 4 even though translation was the active slider.
        Assert.Equal(4, Model.GetSize(), 0.005);
    }

    [Fact]
    public void DroppedDesign_OpensLikeLoad()
    {
        // TempFile writes under a fixed name in the temp folder, and finally deletes it.
        string path = TempFile("alnevia_dropped.alnevia",
            "<SESSION><COMMAND><NAME>command5</NAME><SIGNATURE>iFFffff</SIGNATURE><INT>4</INT>"
            + "<FLOAT_VECTOR><INT>4</INT><FLOAT>-0.5</FLOAT><FLOAT>0.5</FLOAT><FLOAT>0.5</FLOAT><FLOAT>-0.5</FLOAT></FLOAT_VECTOR>"
            + "<FLOAT_VECTOR><INT>4</INT><FLOAT>-0.5</FLOAT><FLOAT>-0.5</FLOAT><FLOAT>0.5</FLOAT><FLOAT>0.5</FLOAT></FLOAT_VECTOR>"
            + "<FLOAT>0</FLOAT><FLOAT>0</FLOAT><FLOAT>1</FLOAT><FLOAT>0</FLOAT></COMMAND></SESSION>");
        try
        {
            DataObject data = new DataObject(DataFormats.FileDrop, new string[] { path });
            // The drop handler gets the path from the FileDrop list. The test expects the result
            // of a load: a title from the file name and one shape, which is current.
            Setup.Window.Form5_DragDrop(Setup.Window, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));

            Assert.Equal("alnevia_dropped.alnevia - Alnevia Designer", Setup.Window.Text);
            Assert.Equal(1, Model.GetShapeCount());
            Assert.Equal(1, Model.GetCurrentShape());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void Resize_LaysThePanelsOutAgain()
    {
        try
        {
            // Setting ClientSize runs the layout again.
            Setup.Window.ClientSize = new Size(1000, 700);
            // free width 1000 - 2*156 = 688; height 700 - 48 = 652, rounded down to 640
            Assert.Equal(new Size(640, 640), View.Size);
            Assert.Equal(new Point(156 + 24, 24), View.Location);
            // The knobs sit 152 pixels above the bottom edge, 16 pixels from the left and 148
            // pixels from the right.
            Assert.Equal(new Point(16, 700 - 152), Panels.rotationKnob.Location);
            Assert.Equal(new Point(1000 - 148, 700 - 152), Panels.setValueKnob.Location);
        }
        finally
        {
            // Restores the 800 by 600 size the static constructor set, which lays the view back
            // out at 464 square.
            Setup.Window.ClientSize = new Size(800, 600);
        }
        Assert.Equal(new Size(464, 464), View.Size);
    }

    [Fact]
    public void RightDrag_TurnsTheView()
    {
        DrawSquare(100, 100, 120);
        Mouse("Down", MouseButtons.Right, 100, 100);
        // A right drag of 164 pixels across turns the view by 164 / diagonal × 180° about y, where
        // diagonal is that of the view.
        Mouse("Move", MouseButtons.Right, 264, 100);
        Mouse("Up", MouseButtons.Right, 264, 100);
        float angle = (float)(164 / Math.Sqrt(View.Width * View.Width + View.Height * View.Height) * 180);
        AssertRotation(Turn(angle, 0, 1, 0), View.GetCurrentRotation());
        // A right drag draws nothing, so the shape count stays at 1.
        Assert.Equal(1, Model.GetShapeCount());
    }
}
