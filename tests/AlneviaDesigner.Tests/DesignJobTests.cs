/*
 * Tests the design panel's contour button and per-shape sliders. Most tests go through
 * SliderSetsAndFollowsCurrentShape. It draws two squares, moves a slider while the second is
 * current, and switches currentShape to 1 and back. This checks that the model took the value and
 * that the slider is refilled from whichever shape is current. Colours are read from the model as
 * 0..255 and scaled to the sliders' 0..1.
 */
using System;
using System.Reflection;
using Xunit;

/// <summary>The design panel: the current shape's contour and values.</summary>
public class DesignJobTests : Designer
{
    /// <summary>
    /// Two shapes, the second current: the slider moved sets the second shape's value, and the
    /// slider follows the current shape when the first one is chosen and back.
    /// </summary>
    private static void SliderSetsAndFollowsCurrentShape(string slider, float value, Func<float> model, Action prepare = null)
    {
        DrawSquare(40, 40, 100);
        DrawSquare(250, 250, 100);
        // The second shape drawn becomes current, and shapes count from 1.
        Assert.Equal(2, Model.GetCurrentShape());
        if (prepare != null) prepare();
        Assert.True(Enabled(slider));
        // first is read from shape 2 before the move, yet compared with what the slider shows for
        // shape 1. That holds only while both fresh squares start with the same value.
        float first = model();

        Move(slider, value);

        // The 0.01 tolerance absorbs colour rounding to steps of 1/255, about 0.004.
        Assert.True(Math.Abs(value - model()) < 0.01, slider + ": model holds " + model());
        Move("currentShape", 1);
        Assert.Equal(1, Model.GetCurrentShape());
        Assert.True(Math.Abs(first - Slider(slider).GetScaledValue()) < 0.01, slider + ": shows " + Slider(slider).GetScaledValue() + " for shape 1");
        Move("currentShape", 2);
        Assert.True(Math.Abs(value - Slider(slider).GetScaledValue()) < 0.01, slider + ": shows " + Slider(slider).GetScaledValue() + " for shape 2");
    }

    private static unsafe float Color(int component)
    {
        int[] rgb = new int[3];
        fixed (int* p = rgb)
        {
            Model.GetColor(p, p + 1, p + 2);
        }
        // Dividing by 255 matches WriteColorComponent's scale, so 51 compares as 0.2.
        return rgb[component] / 255f;
    }

    private static string SliderText(string name)
    {
        // labelText is rewritten during the display update, so the panels are updated before it is
        // read.
        Panels.UpdateDisplay();
        return (string)typeof(SliderControl).GetField("labelText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Slider(name).slider);
    }

    [Fact]
    public void Modify_contour_enters_sketch_mode_and_then_sets_the_contour()
    {
        DrawSquare(40, 40, 200);
        int points = Model.GetOutlinePointCount();
        Assert.True(Enabled("modifyContourButton"));

        Click("modifyContourButton");
        Assert.Equal(2, View.GetDrawState());
        Panels.UpdateDisplay();
        Assert.Equal("finish modification", Button("modifyContourButton").Label.Text);

        // A click with no contour point within 8 pixels is inserted into the edge it lengthens
        // least, so finishing stores exactly one point more.
        Mouse("Down", System.Windows.Forms.MouseButtons.Left, 420, 140);
        Mouse("Up", System.Windows.Forms.MouseButtons.Left, 420, 140);
        Click("modifyContourButton");

        Assert.Equal(points + 1, Model.GetOutlinePointCount());
        Assert.NotEqual(2, View.GetDrawState());
        Panels.UpdateDisplay();
        Assert.Equal("modify contour (enter)", Button("modifyContourButton").Label.Text);
    }

    [Fact]
    public void Translation_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("translation", 0.9f, Model.GetTranslation);
    }

    [Fact]
    public void Size_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("size", 2.5f, Model.GetSize);
    }

    [Fact]
    public void Stretching_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("stretching", 0.3f, Model.GetStretching);
    }

    [Fact]
    public void X_swivel_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("xSwivel", -1.2f, Model.GetXSwivel);
    }

    [Fact]
    public void Y_swivel_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("ySwivel", 1.6f, Model.GetYSwivel);
    }

    [Fact]
    public void Mirror_axis_slider_sets_mirror_and_axis_and_names_it()
    {
        // The slider value is 0 for no mirror, otherwise the axis plus 1: moving to 2 sets mirror
        // on with axis 1, named "y mirror".
        SliderSetsAndFollowsCurrentShape("mirrorAxis", 2, () => Model.GetMirror() ? Model.GetMirrorAxis() + 1 : 0);
        Assert.True(Model.GetMirror());
        Assert.Equal(1, Model.GetMirrorAxis());
        Assert.Equal("y mirror", SliderText("mirrorAxis"));

        Move("mirrorAxis", 0);
        Assert.False(Model.GetMirror());
        Assert.Equal("no mirror", SliderText("mirrorAxis"));
    }

    [Fact]
    public void Mirror_shift_slider_is_offered_with_a_mirror_and_sets_the_shift()
    {
        SliderSetsAndFollowsCurrentShape("mirrorShift", -0.7f, Model.GetMirrorShift, () =>
        {
            // The shift slider is disabled until a mirror is set on the current shape, here shape
            // 2.
            Assert.False(Enabled("mirrorShift"));
            Move("mirrorAxis", 1);
        });
    }

    [Fact]
    public void Red_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("red", 0.2f, () => Color(0));
    }

    [Fact]
    public void Green_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("green", 0.4f, () => Color(1));
    }

    [Fact]
    public void Blue_slider_sets_and_shows_the_current_shape_value()
    {
        SliderSetsAndFollowsCurrentShape("blue", 0.6f, () => Color(2));
    }

    [Fact]
    public void Edit_emboss_and_emboss_front_and_back_stay_disabled_in_the_demo()
    {
        DrawSquare(40, 40, 100);

        // These stay disabled even with a shape drawn.
        Assert.False(Enabled("editEmbossButton"));
        Assert.False(Enabled("embossFront"));
        Assert.False(Enabled("embossBack"));
    }
}
