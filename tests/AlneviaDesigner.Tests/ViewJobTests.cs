using System;
using Xunit;

/// <summary>
/// The view group: the x, y, z and shape buttons turn the view, the left right, top bottom and
/// zoom sliders pan and zoom it.
/// </summary>
public class ViewJobTests : Designer
{
    [Fact]
    public void X_TurnsTheView90DegreesAboutY_ASecondPressTheOtherWay()
    {
        Assert.False(Enabled("printButton"));
        DrawSquare(100, 100, 120);
        Assert.True(Enabled("printButton"));

        Click("printButton");
        AssertRotation(Turn(90, 0, 1, 0), View.GetCurrentRotation());
        Click("printButton");
        AssertRotation(Turn(-90, 0, 1, 0), View.GetCurrentRotation());
    }

    [Fact]
    public void Y_TurnsTheView90DegreesAboutX_ASecondPressTheOtherWay()
    {
        Assert.False(Enabled("shareButton"));
        DrawSquare(100, 100, 120);

        Click("shareButton");
        AssertRotation(Turn(90, 1, 0, 0), View.GetCurrentRotation());
        Click("shareButton");
        AssertRotation(Turn(-90, 1, 0, 0), View.GetCurrentRotation());
    }

    [Fact]
    public void Z_FlipsTheViewToTheBackAndToTheFront()
    {
        Assert.False(Enabled("undoButton"));
        DrawSquare(100, 100, 120);

        Click("undoButton");
        AssertRotation(Turn(180, 0, 1, 0), View.GetCurrentRotation());
        Click("undoButton");
        AssertRotation(new Quaternion(), View.GetCurrentRotation());
    }

    [Fact]
    public void Shape_TurnsTheViewToTheCurrentShapesOwnRotation()
    {
        Assert.False(Enabled("redoButton"));
        DrawSquare(60, 60, 80);                 // shape 1, drawn from the front
        Click("printButton");
        DrawSquare(200, 200, 80);               // shape 2, drawn turned 90 degrees about Y
        Assert.Equal(2, Model.GetIndex());
        Click("undoButton");                    // the view turns away, back to the front
        AssertRotation(new Quaternion(), View.GetCurrentRotation());

        Click("redoButton");
        AssertRotation(Turn(90, 0, 1, 0), View.GetCurrentRotation());

        Move("pageSelector", 1);                // shape 1 becomes current
        Assert.Equal(1, Model.GetIndex());
        Click("redoButton");
        AssertRotation(new Quaternion(), View.GetCurrentRotation());
    }

    [Fact]
    public void PanAndZoomSliders_SetTheViewAndShowIt()
    {
        Move("columnList", 0.6f);
        Move("rowList", -0.4f);
        Move("cellList", 1.5f);
        Assert.Equal(0.6f, View.GetPanOffset().X, 0.01);
        Assert.Equal(-0.4f, View.GetPanOffset().Y, 0.01);
        Assert.Equal(1.5, View.GetZoom(), 0.01);
        Assert.True(Enabled("columnList") && Enabled("rowList") && Enabled("cellList"));

        Click("loadButton");                    // a new model resets the view; the sliders follow
        Enabled("cellList");
        Assert.Equal(0f, Slider("columnList").GetScaledValue(), 0.01);
        Assert.Equal(0f, Slider("rowList").GetScaledValue(), 0.01);
        Assert.Equal(1f, Slider("cellList").GetScaledValue(), 0.01);
    }
}
