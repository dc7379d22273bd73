using System;
using Xunit;

public class PageTabTests : Designer
{
    /// <summary>
    /// Runs the body on one of the form's sliders with its value callback detached, so the form
    /// does not copy the model back into the slider, and gives the slider back to the form after.
    /// </summary>
    private static void WithSlider(string name, Action<PageTab> body)
    {
        PageTab tab = Slider(name);
        PageTab.ValueChangedHandler callback = tab.ValueChangedCallback;
        float maximum = tab.GetMaximum();
        tab.ValueChangedCallback = null;
        try
        {
            body(tab);
        }
        finally
        {
            tab.ValueChangedCallback = callback;
            tab.SetMaximum(maximum);
            Panels.UpdateDisplay();
        }
    }

    // The mirror axis slider runs 0..3: four equal bins over the 0..1023 track, the top clamped.
    [Theory]
    [InlineData(0, 0)]
    [InlineData(512, 2)]
    [InlineData(1023, 3)]
    public void IntegerValueIsTheBinOfTheTrackPosition(int track, int expected)
    {
        WithSlider("mirrorAxis", tab =>
        {
            tab.slider.CurrentValue = track;
            Assert.Equal(expected, tab.GetValue());
        });
    }

    [Theory]
    [InlineData("translation", 0.75f, 0.75f)]
    [InlineData("translation", 2f, 1.5f)]
    [InlineData("zoom", 1f, 1f)]
    [InlineData("zoom", 0f, 0.1f)]
    [InlineData("mirrorAxis", 2f, 2f)]
    public void ScaledValueComesBackWithinHalfATrackStep(string name, float value, float expected)
    {
        WithSlider(name, tab =>
        {
            tab.SetScaledValue(value);
            float halfStep = Math.Abs(tab.GetMaximum() - tab.GetMinimum()) / 1023f / 2f;
            Assert.InRange(tab.GetScaledValue(), expected - halfStep - 1e-5f, expected + halfStep + 1e-5f);
            // The track follows the direction of the range: the minimum end is track 0.
            float fraction = (expected - tab.GetMinimum()) / (tab.GetMaximum() - tab.GetMinimum());
            Assert.InRange(tab.slider.Value, (int)Math.Floor(fraction * 1023f) - 1, (int)Math.Ceiling(fraction * 1023f) + 1);
            if (tab.IntegerValues)
            {
                Assert.Equal((int)expected, tab.GetValue());
            }
        });
    }

    [Fact]
    public void SetMaximumRescalesTheIntegerBins()
    {
        WithSlider("currentShape", tab =>
        {
            tab.SetMaximum(4f);
            Assert.Equal(4f, tab.GetMaximum());
            Assert.Equal(5, tab.slider.StepCount);
            tab.slider.CurrentValue = 1023;
            Assert.Equal(4, tab.GetValue());
            tab.slider.CurrentValue = 614;
            Assert.Equal(3, tab.GetValue());
            tab.slider.CurrentValue = 613;
            Assert.Equal(2, tab.GetValue());

            tab.SetMaximum(0f);
            Assert.Equal(1, tab.slider.StepCount);
            Assert.Equal(0, tab.GetValue());
        });
    }
}
