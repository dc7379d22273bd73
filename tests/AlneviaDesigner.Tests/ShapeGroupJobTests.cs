/*
 * Drives the main form with the Designer helpers (drawing squares, clicks, slider moves and mouse
 * events) and checks shape, group, operator and resolution state in Model, together with the
 * labels and status line the form shows. SliderText refreshes the form, then reads a slider's
 * private label by reflection. Tick calls the form's private timer handler directly, so the
 * countdown advances one tick per call and needs no real timer.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>Shape management (merge, remove, current shape, operator, drawing, countdown) and group management.</summary>
public class ShapeGroupJobTests : Designer
{
    private static string SliderText(string name)
    {
        Panels.UpdateDisplay();
        // Reads the private labelText field. If SliderControl renames the field, GetField returns
        // null and this line throws.
        return (string)typeof(SliderControl).GetField("labelText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Slider(name).slider);
    }

    private static string Status()
    {
        return Panels.statusLine.GetText();
    }

    private static void Tick()
    {
        // Calls the handler with a null sender and empty event arguments, as one timer tick.
        typeof(MainForm).GetMethod("OnTimedEvent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Panels, new object[] { null, EventArgs.Empty });
    }

    [Fact]
    public void Merge_clears_the_pending_shapes_and_says_so()
    {
        // One drawn square leaves one pending shape, which enables the merge button.
        DrawSquare(40, 40, 100);
        Assert.Equal(1, Model.GetPendingCount());
        Assert.True(Enabled("mergeButton"));

        Click("mergeButton");

        Assert.Equal(0, Model.GetPendingCount());
        Assert.Equal("please wait (merging process)", Status());
    }

    [Fact]
    public void Remove_shape_removes_the_current_shape()
    {
        DrawSquare(40, 40, 100);
        DrawSquare(250, 250, 100);

        Click("removeShapeButton");

        // Removing the current shape, the second one, leaves one shape. A second removal leaves
        // none and disables the button.
        Assert.Equal(1, Model.GetShapeCount());
        Assert.Equal(1, Model.GetCurrentShape());
        Assert.Equal("current shape 1/1", SliderText("currentShape"));
        Click("removeShapeButton");
        Assert.Equal(0, Model.GetShapeCount());
        Assert.False(Enabled("removeShapeButton"));
    }

    [Fact]
    public void Current_shape_slider_chooses_the_shape_and_counts_them()
    {
        DrawSquare(40, 40, 100);
        DrawSquare(250, 250, 100);
        Assert.Equal("current shape 2/2", SliderText("currentShape"));

        Move("currentShape", 1);

        Assert.Equal(1, Model.GetCurrentShape());
        Assert.Equal("current shape 1/2", SliderText("currentShape"));
    }

    [Fact]
    public void Operator_sets_the_second_shape_operator_and_names_it()
    {
        DrawSquare(40, 40, 100);
        // The operator list needs at least two shapes and starts at 0, which is shown as union.
        Assert.False(Enabled("operatorList"));
        DrawSquare(250, 250, 100);
        Assert.True(Enabled("operatorList"));
        Assert.Equal("union", SliderText("operatorList"));

        // Values 0 to 3 map to union, intersection, difference 1 and difference 2.
        Move("operatorList", 1);
        Assert.Equal(1, Model.GetOperator());
        Assert.Equal("intersection", SliderText("operatorList"));
        Move("operatorList", 2);
        Assert.Equal("difference 1", SliderText("operatorList"));
        Move("operatorList", 3);
        Assert.Equal(3, Model.GetOperator());
        Assert.Equal("difference 2", SliderText("operatorList"));
    }

    [Fact]
    public void Left_drag_draws_a_new_current_shape_and_a_click_picks_one()
    {
        DrawSquare(40, 40, 100);
        DrawSquare(250, 250, 100);
        Assert.Equal(2, Model.GetShapeCount());
        Assert.Equal("current shape 2/2", SliderText("currentShape"));

        // Pressing and releasing at the same point draws nothing: the count stays 2 and shape 1
        // becomes current.
        Mouse("Down", MouseButtons.Left, 120, 120);
        Mouse("Up", MouseButtons.Left, 120, 120);

        Assert.Equal(2, Model.GetShapeCount());
        Assert.Equal(1, Model.GetCurrentShape());
        Assert.Equal("current shape 1/2", SliderText("currentShape"));
    }

    [Fact]
    public void Countdown_counts_the_seconds_and_merges_at_zero_after_idle_time()
    {
        // Thirty ticks pass before anything is drawn, so nothing is pending while they run.
        for (int i = 0; i < 30; i++) Tick();
        DrawSquare(40, 40, 100);

        // Allows up to 11 ticks for the 10-seconds text to appear, so the test does not depend on
        // the exact tick where the countdown starts.
        for (int i = 0; i < 11 && Status() != "merging process in 10 seconds"; i++) Tick();
        Assert.Equal("merging process in 10 seconds", Status());
        // Nine more ticks take the countdown from 10 to 1, where the text uses the singular
        // "second".
        for (int i = 0; i < 9; i++) Tick();
        Assert.Equal("merging process in 1 second", Status());

        // The tick at zero starts the merge and empties the pending list.
        Tick();
        Assert.Equal("please wait (merging process)", Status());
        Assert.Equal(0, Model.GetPendingCount());
    }

    [Fact]
    public void Add_group_adds_a_group_and_makes_it_current()
    {
        // Adding a group is disabled until a shape exists.
        Assert.False(Enabled("addGroupButton"));
        DrawSquare(40, 40, 100);

        Click("addGroupButton");

        // The new group has zero-based index 1 and is shown as 2/2.
        Assert.Equal(2, Model.GetGroupCount());
        Assert.Equal(1, Model.GetCurrentGroup());
        Assert.Equal("current group 2/2", SliderText("currentGroup"));
    }

    [Fact]
    public void Remove_group_removes_the_current_group_with_its_shapes()
    {
        DrawSquare(40, 40, 100);
        Click("addGroupButton");
        DrawSquare(250, 250, 100);
        Assert.True(Enabled("removeGroupButton"));

        // Removing the current group also removes the shape drawn in it, leaving one group and one
        // shape.
        Click("removeGroupButton");

        Assert.Equal(1, Model.GetGroupCount());
        Assert.Equal(1, Model.GetShapeCount());
        Assert.Equal("current group 1/1", SliderText("currentGroup"));
        Assert.False(Enabled("removeGroupButton"));
    }

    [Fact]
    public void Current_group_slider_chooses_the_group()
    {
        DrawSquare(40, 40, 100);
        Click("addGroupButton");
        Assert.True(Enabled("currentGroup"));

        // Slider position 1 selects group index 0, and the label shows the one-based form 1/2.
        Move("currentGroup", 1);

        Assert.Equal(0, Model.GetCurrentGroup());
        Assert.Equal("current group 1/2", SliderText("currentGroup"));
    }

    [Fact]
    public void Resolution_slider_sets_ten_per_step_from_ten()
    {
        DrawSquare(40, 40, 100);
        Assert.True(Enabled("resolution"));
        // Resolution is 10 per step starting from 10: step 3 is 40, and step 5 gives 10 + 5 * 10 =
        // 60.
        Assert.Equal(3, Slider("resolution").GetValue());

        Move("resolution", 5);

        Assert.Equal(60, Model.GetResolution());
        // UpdateDisplay copies the model back into the slider, which then reads 5.
        Panels.UpdateDisplay();
        Assert.Equal(5, Slider("resolution").GetValue());
    }
}
