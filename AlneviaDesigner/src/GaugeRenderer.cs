using System;
using System.Drawing;

/// <summary>
/// Class which draws the slider controls of the interface in the designer.
/// </summary>
public class GaugeRenderer
{
    private Graphics graphics;

    /// <summary>
    /// Creates a renderer which draws onto <paramref name="graphics" />.
    /// </summary>
    /// <param name="graphics">Instance of <see cref="System.Drawing.Graphics" />, contains a drawing surface of the designer.</param>
    public GaugeRenderer(Graphics graphics)
    {
        this.graphics = graphics;
    }

    private void FillPixel(int x, int y, int red, int green, int blue)
    {
        FillRectangle(x, y, 1, 1, red, green, blue);
    }

    private void DrawLine(int x1, int y1, int x2, int y2, int red, int green, int blue)
    {
        // A zero-length line still gets one pixel filled, because Graphics.DrawLine may draw
        // nothing for identical end points.
        if (x1 == x2 && y1 == y2)
        {
            FillPixel(x1, y1, red, green, blue);
        }

        var color = Color.FromArgb(0xFF, red, green, blue);
        Pen pen = new Pen(color);
        graphics.DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
        pen.Dispose();
    }

    private void FillRectangle(int x, int y, int width, int height, int red, int green, int blue)
    {
        var color = Color.FromArgb(0xFF, red, green, blue);
        var brush = new SolidBrush(color);

        graphics.FillRectangle(brush, x, y, width, height);
        brush.Dispose();
    }

    private void DrawRoundedCorners(int x, int y, int width, int height, int red, int green, int blue)
    {
        FillPixel(x, y, red, green, blue);
        FillPixel(x, y + 1, red, green, blue);
        FillPixel(x + 1, y, red, green, blue);
        FillPixel(x + width - 1, y, red, green, blue);
        FillPixel(x + width - 2, y, red, green, blue);
        FillPixel(x + width - 1, y + 1, red, green, blue);
        FillPixel(x, y + height - 1, red, green, blue);
        FillPixel(x, y + height - 2, red, green, blue);
        FillPixel(x + 1, y + height - 1, red, green, blue);
        FillPixel(x + width - 1, y + height - 1, red, green, blue);
        FillPixel(x + width - 1, y + height - 2, red, green, blue);
        FillPixel(x + width - 2, y + height - 1, red, green, blue);
    }

    /// <summary>
    /// Draws three columns of growing height pointing left. When disabled, only a short stub of the
    /// middle column is drawn.
    /// </summary>
    private void DrawLeftArrow(int x, int y, int red, int green, int blue, bool enabled)
    {
        if (enabled)
        {
            DrawLine(x + 3, y + 3, x + 3, y + 4, red, green, blue);
        }
        if (enabled)
        {
            DrawLine(x + 4, y + 2, x + 4, y + 5, red, green, blue);
        }
        else
        {
            DrawLine(x + 4, y + 2 + 2, x + 4, y + 5 - 1, red, green, blue);
        }
        if (enabled)
        {
            DrawLine(x + 5, y + 1, x + 5, y + 6, red, green, blue);
        }
    }

    private void DrawRightArrow(int x, int y, int red, int green, int blue, bool enabled)
    {
        if (enabled)
        {
            // Mirror image of DrawLeftArrow within an 8-pixel-wide box: column c becomes 7-c.
            DrawLine(x + 7 - 3, y + 3, x + 7 - 3, y + 4, red, green, blue);
        }
        if (enabled)
        {
            DrawLine(x + 7 - 4, y + 2, x + 7 - 4, y + 5, red, green, blue);
        }
        else
        {
            DrawLine(x + 7 - 4, y + 2 + 2, x + 7 - 4, y + 5 - 1, red, green, blue);
        }
        if (enabled)
        {
            DrawLine(x + 7 - 5, y + 1, x + 7 - 5, y + 6, red, green, blue);
        }
    }

    /// <summary>
    /// Function, which calculates the horizontal fraction for value determination 
    /// in the visualization of sliders in the designer.
    /// </summary>
    /// <param name="width">Total horizontal width of the slider.</param>
    /// <param name="x">Horizontal pixel of the slider's slider button.</param>
    /// <param name="style">Integer encoding the slider style (0=standard, 1=scrollbar, 2=splitbar).</param>
    /// <returns>Horizontal fraction of the handle between 0 and 1.</returns>
    public float GetHorizontalFraction(int width, int x, int style)
    {
        bool isScrollbar = false;
        if (style == 1) {  isScrollbar = true; }
        // The same 12 pixels on the right are excluded here as in DrawSlider. A scrollbar also
        // loses its two 8-pixel arrow zones, and x is shifted past the left one. Example: width
        // 100 as a scrollbar gives a usable width of 72, and x 44 becomes 36/72 = 0.5.
        width -= 12;
        if (isScrollbar) { width -= 16; x -= 8; }

        if (x < 0) { return 0f; }
        // Checked before the division so that a width of 12 or less (28 or less for a scrollbar)
        // yields 0 instead of dividing by zero or a negative.
        if (width <= 0) { return 0f; }
        if (x >= width) { return 1f; }

        return (float)x / (float)width;
    }

    /// <summary>
    /// Function, which visualizes a slider in the designer.
    /// </summary>
    /// <param name="width">Total width of the slider.</param>
    /// <param name="height">Total height of the slider.</param>
    /// <param name="position">Slider position between 0 and 1 (horizontal or first position).</param>
    /// <param name="secondPosition">Slider position between 0 and 1 (vertical or second position).</param>
    /// <param name="style">Integer encoding the slider style. Meaning: 0=standard, 1=scrollbar, 2=splitbar.</param>
    /// <param name="buttonCount">Number of selectable buttons of the slider.</param>
    /// <param name="bright">Boolean, indicating, if the colors should be displayed bright.</param>
    /// <param name="locked">Boolean, indicating, if the irrevocable state of the slider is currently to be displayed.</param>
    /// <param name="active">Boolean, indicating, if the slider is active; otherwise it is drawn greyed out.</param>
    public void DrawSlider(int width, int height, float position, float secondPosition, int style, int buttonCount, bool bright, bool locked, bool active)
    {
        // An inactive slider is drawn with no steps, position 0, and neither bright nor locked, so
        // none of the caller's values show through the grey look.
        if (!active)
        {
            buttonCount = 0;
            position = 0f;
            secondPosition = 0f;
            bright = false;
            locked = false;
        }

        bool isScrollbar = false;
        if (style == 1) {  isScrollbar = true; }
        // Sizes under 36 by 8 draw nothing. The layout reserves 12 pixels on the right and, for a
        // scrollbar, 8 pixels for each arrow.
        if (width < 36 || height < 8) { return; } 

        //normal
        int fillTopRed = 128;
        int fillTopGreen = 64;
        int fillTopBlue = 240;

        //bright
        int fillBottomRed = 96;
        int fillBottomGreen = 64;
        int fillBottomBlue = 128;

        //markierung
        int trackTopRed = 128;
        int trackTopGreen = 128;
        int trackTopBlue = 128;

        int trackBottomRed = 176;
        int trackBottomGreen = 176;
        int trackBottomBlue = 176;

        if (bright)
        {
            fillBottomRed -= 64;
            fillBottomGreen -= 64;
            fillBottomBlue -= 64;

            trackTopRed -= 64;
            trackTopGreen -= 64;
            trackTopBlue -= 64;
        }

        if (isScrollbar == false)
        {
            // Rounded to the nearest pixel across width-13 pixels. Example: width 100 at position
            // 0.5 gives (87 * 0.5 + 0.5) = 44.
            int handleX = (int)((width - 12 - 1) * position + 0.5);
            // A split bar fills the whole width and marks its position with cross lines instead.
            if (style == 2) { handleX = (width - 12); }

            for (int i = 0; i < height; i++)
            {
                // A height of 1 would make this 0/0. The early return for heights under 8 keeps
                // that from happening.
                double t = (double)i / (double)(height - 1);
                int red = (int)(0.5 + (1 - t) * fillTopRed + t * fillBottomRed);
                int green = (int)(0.5 + (1 - t) * fillTopGreen + t * fillBottomGreen);
                int blue = (int)(0.5 + (1 - t) * fillTopBlue + t * fillBottomBlue);

                if (active == false)
                {
                    red = 40;
                    green = 40;
                    blue = 40;
                }
                DrawLine(0, i, handleX - 1, i, red, green, blue);
            }

            if (style != 2)
            {
                for (int i = 0; i < height; i++)
                {
                    double t = (double)i / (double)(height - 1);
                    int red = (int)(0.5 + (1 - t) * trackTopRed + t * trackBottomRed);
                    int green = (int)(0.5 + (1 - t) * trackTopGreen + t * trackBottomGreen);
                    int blue = (int)(0.5 + (1 - t) * trackTopBlue + t * trackBottomBlue);

                    if (active == false)
                    {
                        red = 40;
                        green = 40;
                        blue = 40;
                    }

                    // At position 1 the handle reaches the right end, and no track is left to
                    // draw.
                    if (handleX < width - 12 - 1) 
                    { DrawLine(handleX, i, width - 12 - 1, i, red, green, blue); }
                }

            }
            else
            {
                // Both split lines are inset by 4 pixels from the bar's edges, and each is placed
                // within the span of the other: position 1 puts it at the far end of the other line.
                int splitX = 4 + (int)((width - 12 - 1 - 8) * position + 0.5);
                int splitY = 4 + (int)((height - 8) * secondPosition + 0.5);

                DrawLine(splitX, 4, splitX, height - 4, trackTopRed, trackTopGreen, trackTopBlue);
                DrawLine(4, splitY, width - 12 - 1 - 4, splitY, trackTopRed, trackTopGreen, trackTopBlue);
            }



            //corners
            DrawRoundedCorners(0, 0, width - 12, height, 0, 0, 0);

        }
        else
        {
            //Scrollbar only
            //frame
            for (int i = 0; i < height; i++)
            {
                double t = (double)i / (double)(height - 1);
                int red = (int)(0.5 + (1 - t) * trackTopRed + t * trackBottomRed);
                int green = (int)(0.5 + (1 - t) * trackTopGreen + t * trackBottomGreen);
                int blue = (int)(0.5 + (1 - t) * trackTopBlue + t * trackBottomBlue);

                if (active == false)
                {
                    red = 40;
                    green = 40;
                    blue = 40;
                }

                DrawLine(8, i, width - 12 - 8 - 1, i, red, green, blue);
            }



            //handle bounds
            int handleStart = 8;
            int handleEnd = 8;

            //frameboxes
            int trackWidth = width - 12 - 1 - 16;
            if (buttonCount >= 1)
            {
                // Maps position onto one of buttonCount equal steps. Position 1 would produce
                // index buttonCount, so it is clamped to the last step.
                int buttonIndex = (int)(position * buttonCount);
                if (buttonIndex == buttonCount) { buttonIndex = buttonCount - 1; }

                // Example: trackWidth 71 with 4 steps and position 0.5 gives index 2, so the
                // handle spans 8+36 to 8+53.
                handleStart += (int)(0.5 + (float)(buttonIndex * trackWidth) / (float)buttonCount);
                handleEnd += (int)(0.5 + (float)((buttonIndex + 1) * trackWidth) / (float)buttonCount);
            }
            // Draws the dividers between steps, using the same rounded offsets as the handle
            // edges, so the handle lines up with them.
            for (int i = 1; i <= buttonCount - 1; i++)
            {
                int curposx = (int)(0.5 + (float)(i * trackWidth) / (float)buttonCount);

                for (int i2 = 0; i2 < height; i2++)
                {
                    FillPixel(8 + curposx, i2, trackTopRed, trackTopGreen, trackTopBlue);
                }
            }


            //handle
            for (int i = 0; i < height; i++)
            {
                double t = (double)i / (double)(height - 1);
                int red = (int)(0.5 + (1 - t) * fillTopRed + t * fillBottomRed);
                int green = (int)(0.5 + (1 - t) * fillTopGreen + t * fillBottomGreen);
                int blue = (int)(0.5 + (1 - t) * fillTopBlue + t * fillBottomBlue);

                // With no steps, both bounds stay at 8 and no handle is drawn.
                if (handleStart != handleEnd) { DrawLine(handleStart, i, handleEnd, i, red, green, blue); }
            }



            //arrows
            if (active)
            {
                // An arrow at an end position is drawn reduced to signal that no further step is
                // possible in that direction. Both arrows are vertically centred on an
                // 8-pixel-high box.
                DrawLeftArrow(0, (height - 8) / 2, 255, 255, 255, (position == 0f ? false : true));
                DrawRightArrow(width - 20, (height - 8) / 2, 255, 255, 255, (position == 1f ? false : true));
            }


        }



    }


}
