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
        Assert.False(Enabled("xViewButton"));
        DrawSquare(100, 100, 120);
        Assert.True(Enabled("xViewButton"));

        Click("xViewButton");
        AssertRotation(Turn(90, 0, 1, 0), View.GetCurrentRotation());
        Click("xViewButton");
        AssertRotation(Turn(-90, 0, 1, 0), View.GetCurrentRotation());
    }

    [Fact]
    public void Y_TurnsTheView90DegreesAboutX_ASecondPressTheOtherWay()
    {
        Assert.False(Enabled("yViewButton"));
        DrawSquare(100, 100, 120);

        Click("yViewButton");
        AssertRotation(Turn(90, 1, 0, 0), View.GetCurrentRotation());
        Click("yViewButton");
        AssertRotation(Turn(-90, 1, 0, 0), View.GetCurrentRotation());
    }

    [Fact]
    public void Z_FlipsTheViewToTheBackAndToTheFront()
    {
        Assert.False(Enabled("zViewButton"));
        DrawSquare(100, 100, 120);

        Click("zViewButton");
        AssertRotation(Turn(180, 0, 1, 0), View.GetCurrentRotation());
        Click("zViewButton");
        AssertRotation(new Quaternion(), View.GetCurrentRotation());
    }

    [Fact]
    public void Shape_TurnsTheViewToTheCurrentShapesOwnRotation()
    {
        Assert.False(Enabled("shapeViewButton"));
        DrawSquare(60, 60, 80);                 // shape 1, drawn from the front
        Click("xViewButton");
        DrawSquare(200, 200, 80);               // shape 2, drawn turned 90 degrees about Y
        Assert.Equal(2, Model.GetCurrentShape());
        Click("zViewButton");                    // the view turns away, back to the front
        AssertRotation(new Quaternion(), View.GetCurrentRotation());

        Click("shapeViewButton");
        AssertRotation(Turn(90, 0, 1, 0), View.GetCurrentRotation());

        Move("currentShape", 1);                // shape 1 becomes current
        Assert.Equal(1, Model.GetCurrentShape());
        Click("shapeViewButton");
        AssertRotation(new Quaternion(), View.GetCurrentRotation());
    }

    [Fact]
    public void PanAndZoomSliders_SetTheViewAndShowIt()
    {
        Move("leftRight", 0.6f);
        Move("topBottom", -0.4f);
        Move("zoom", 1.5f);
        Assert.Equal(0.6f, View.GetPanOffset().X, 0.01);
        Assert.Equal(-0.4f, View.GetPanOffset().Y, 0.01);
        Assert.Equal(1.5, View.GetZoom(), 0.01);
        Assert.True(Enabled("leftRight") && Enabled("topBottom") && Enabled("zoom"));

        Click("newButton");                    // a new model resets the view; the sliders follow
        Enabled("zoom");
        Assert.Equal(0f, Slider("leftRight").GetScaledValue(), 0.01);
        Assert.Equal(0f, Slider("topBottom").GetScaledValue(), 0.01);
        Assert.Equal(1f, Slider("zoom").GetScaledValue(), 0.01);
    }
}
