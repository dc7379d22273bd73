/*
 * Draws a horizontal slider with a label, a formatted number and an optional button, and turns
 * left-button presses and drags into an integer Value clamped to Minimum..Maximum. Painting hands
 * the track to GaugeRenderer with a track width of Width - 24, and the move handler asks the same
 * renderer to map the pointer x back to a fraction. A press sets IsMouseDown and the static
 * IsGrabbing, which every instance shares, and moves act only between that press and its release.
 * In Mode 1 a press changes the value once, by a direct pick or a single step, instead of
 * following the drag. Release refreshes Setup.Panels and raises Scroll again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class SliderControl : Control
{
    /// <summary>
    /// Raised by the Value setter on each real change and again on each left-button release, so
    /// listeners get a final notification even when the drag left the value unchanged.
    /// </summary>
    public event EventHandler Scroll;

    /// <summary>
    /// Number shown at the right when Mode is 0; OnPaint truncates it in place to two decimals on
    /// every paint, so 3.14159 is stored back as 3.14.
    /// </summary>
    public float DisplayedValue = 0f;
    /// <summary>
    /// 0 shows the number and puts the label at x 2; any other mode shows a fixed placeholder and
    /// indents the label to x 10, and mode 1 also switches mouse input to one-shot picks and steps.
    /// </summary>
    public int Mode = 0;
    /// <summary>
    /// Number of discrete positions for Mode 1 stepping; the step code runs only when this is above
    /// 1, since it divides by StepCount - 1.
    /// </summary>
    public int StepCount = 1;
    public bool IsDimmed = false;
    public bool ShowButton = false;
    /// <summary>
    /// When false, OnPaint draws no text or button and all three mouse handlers return early.
    /// </summary>
    public bool IsActive = true;

    /// <summary>
    /// Setting the value clamps it to [Minimum, Maximum], repaints, and raises Scroll. Nothing
    /// happens when the clamped value equals CurrentValue, so repeated drags past an end raise
    /// Scroll only once.
    /// </summary>
    public int Value
    {
        get
        {
            return CurrentValue;
        }

        set
        {
            if (Math.Min(Math.Max(value, Minimum), Maximum) != CurrentValue)
            {
                CurrentValue = value;

                if (CurrentValue < Minimum)
                    CurrentValue = Minimum;

                if (CurrentValue > Maximum)
                    CurrentValue = Maximum;

                Invalidate();

                if(Scroll != null)
                    Scroll(this, new EventArgs());
            }
        }
    }

    private string labelText = "";

    /// <summary>
    /// Public and written directly by the Value setter; assigning it here skips clamping,
    /// repainting and Scroll.
    /// </summary>
    public int CurrentValue = 0;
    public int Minimum = 0;
    public int Maximum = 100;

    public int UserData = 0;

    /// <summary>
    /// Set by a left press and cleared on release; HandleMouseMove does nothing while it is false.
    /// </summary>
    protected bool IsMouseDown = false;
    /// <summary>
    /// Set once a press has been fully acted on (button click or Mode 1 pick), which makes later
    /// move events of that press no-ops.
    /// </summary>
    protected bool IsHandled = false;
    /// <summary>
    /// Static, so it is shared by every slider: true from any instance's press until that
    /// instance's release.
    /// </summary>
    public static bool IsGrabbing = false;

    public SliderControl()
    {
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(HandleMouseDown);
        this.MouseUp += new System.Windows.Forms.MouseEventHandler(HandleMouseUp);
        this.MouseMove += new System.Windows.Forms.MouseEventHandler(HandleMouseMove);
    }

    /// <summary>
    /// Passing null throws, since Equals is called on text; repaints only when the text actually
    /// changes.
    /// </summary>
    public void SetLabelText(string text)
    {
        bool isSame = text.Equals(labelText);
        labelText = text;

        if(isSame == false)
            Invalidate();
    }

    public void ShowNumber(int number)
    {
        string text = MenuStrings.Get(number);

        SetLabelText(text);
    }

    /// <summary>
    /// True for the first eight pixels from the left edge, where a Mode 1 press steps down.
    /// </summary>
    protected bool IsOnDecrement(int x)
    {
        return      (x >= 0)
                    && (x < 8);
    }

    /// <summary>
    /// Simplifies to x in [Width - 44, Width - 36); for Width 100 that is x 56 through 63, where a
    /// Mode 1 press steps up.
    /// </summary>
    protected bool IsOnThumb(int x)
    {
        int trackWidth = (this.Width - 16) - 8;
        int offset = (x - trackWidth) + 20;

        return      (offset >= 0)
                    && (offset < 8);
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        System.Drawing.Color backColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
        System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(backColor);

        e.Graphics.FillRectangle(backBrush, 0, 0, this.Width, this.Height);
        backBrush.Dispose();

        GaugeRenderer renderer = new GaugeRenderer(e.Graphics);

        // Guarded so an empty range draws at fraction 0 instead of dividing by zero; Min 0, Max
        // 100, CurrentValue 25 gives 0.25.
        float fraction = Maximum - Minimum;

        if (fraction != 0)
        {
            fraction = (CurrentValue - Minimum) / fraction;
        }

        renderer.DrawSlider((this.Width - 16)- 8, this.Height, fraction, 0f, Mode, StepCount, IsDimmed, ShowButton, IsActive);

        System.Drawing.Brush textBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);
        System.Drawing.Font font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);

        if(IsActive)
        {
            if (Mode == 0)
            {
                e.Graphics.DrawString
                (
                    labelText,
                    font,
                    textBrush,
                    new System.Drawing.Point(2, 1)
                );
            }
            else
            {
                e.Graphics.DrawString
                (
                    labelText,
                    font,
                    textBrush,
                    new System.Drawing.Point(10, 1)
                );
            }
        }

        // Truncates toward zero to two decimals: 2.999 becomes 299.9, then 299, then 2.99.
        DisplayedValue *= 100;
        DisplayedValue = (int)(DisplayedValue) / 100.0f;

        textBrush.Dispose();
        textBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);

        if (IsDimmed)
        {
            textBrush.Dispose();
            textBrush = new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray);
        }

        // Concatenation formats with the current culture, hence the comma replacement below.
        string valueText = "" + DisplayedValue;

        valueText = valueText.Replace(',','.');

        // Pads to two decimals: 3 becomes "3.0" then "3.00", 2.5 becomes "2.50", and 2.25 is left
        // as is.
        if(("" + DisplayedValue) == ("" + (int)(DisplayedValue)))
            valueText += ".0";

        if(("" + (DisplayedValue * 10)) == ("" + (int)(DisplayedValue * 10)))
            valueText += "0";

        if(Mode != 0)
            valueText = "[ d ]";

        if(IsActive)
        {
            e.Graphics.DrawString
            (
                valueText,
                font,
                textBrush,
                new System.Drawing.Point(this.Width - 16 - 16, 1)
            );
        }
        textBrush.Dispose();
        font.Dispose();

        if
        (
            (ShowButton)
         && (IsActive)
        )
        {
            // Draws the button vertically centred in the right-most eight pixels.
            DrawThumb
            (
                e.Graphics, this.Width - 8, (this.Height - 8) / 2, 127, 0, 255
            );
        }
    }

    private void DrawPixel
    (
        System.Drawing.Graphics graphics,
        int x, int y,
        int red, int green,
        int blue
    )
    {
        FillRect
        (
            graphics,
            x, y,
            1, 1,
            red, green,
            blue
        );
    }

    private void DrawLine
    (
        System.Drawing.Graphics graphics,
        int x1, int y1,
        int x2, int y2,
        int red, int green,
        int blue
    )
    {
        // A zero-length segment is filled as a single pixel directly; the line draw below still
        // runs afterwards.
        if
        (
            (x1 == x2)
         && (y1 == y2)
        )
        {
            DrawPixel
            (
                graphics,
                x1, y1,
                red, green,
                blue
            );
        }

        System.Drawing.Color color =
        System.Drawing.Color.FromArgb(255, red, green, blue);
        System.Drawing.Pen pen = new System.Drawing.Pen(color);

        graphics.DrawLine
        (
            pen,
            new System.Drawing.Point(x1, y1),
            new System.Drawing.Point(x2, y2)
        );
        pen.Dispose();
    }

    private void FillRect
    (
        System.Drawing.Graphics graphics,
        int x1, int y1,
        int width, int height,
        int red, int green,
        int blue
    )
    {
        System.Drawing.Color color =
        System.Drawing.Color.FromArgb(255, red, green, blue);
        System.Drawing.Brush brush = new System.Drawing.SolidBrush(color);

        graphics.FillRectangle
        (
            brush,
            x1, y1,
            width, height
        );
        brush.Dispose();
    }

    /// <summary>
    /// Button shape: an 8x7 coloured block with a black row under it and black-clipped corners,
    /// plus a black left-pointing arrow formed by the row-3 shaft and the pixels at (3,1), (2,2),
    /// (2,4) and (3,5).
    /// </summary>
    protected void DrawThumb
    (
        System.Drawing.Graphics graphics,
        int x, int y,
        int red, int green,
        int blue
    )
    {
        FillRect
        (
            graphics,
            x, y,
            8, 7,
            red, green,
            blue
        );

        DrawLine
        (
            graphics,
            x, y + 7,
            x + 7, y + 7,
            0, 0, 0
        );

        RoundCorners
        (
            graphics,
            x, y,
            8, 7,
            0, 0, 0
        );

        DrawLine
        (
            graphics,
            x + 1, y + 3,
            x + 6, y + 3,
            0, 0, 0
        );

        DrawPixel
        (
            graphics,
            x + 3, y + 1,
            0, 0, 0
        );

        DrawPixel
        (
            graphics,
            x + 2, y + 2,
            0, 0, 0
        );

        DrawPixel
        (
            graphics,
            x + 2, y + 4,
            0, 0, 0
        );

        DrawPixel
        (
            graphics,
            x + 3, y + 5,
            0, 0, 0
        );
    }

    /// <summary>
    /// Paints three pixels at each corner: the corner itself and its horizontal and vertical
    /// neighbours.
    /// </summary>
    private void RoundCorners
    (
        System.Drawing.Graphics graphics,
        int x, int y,
        int width, int height,
        int red, int green,
        int blue
    )
    {
        DrawPixel
        (
            graphics,
            x, y,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x, y + 1,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + 1, y,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + width - 1, y,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + width - 2, y,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + width - 1, y + 1,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x, y + height - 1,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x, y + height - 2,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + 1, y + height - 1,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + width - 1, y + height - 1,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + width - 1, y + height - 2,
            red, green,
            blue
        );

        DrawPixel
        (
            graphics,
            x + width - 2, y + height - 1,
            red, green,
            blue
        );
    }

    /// <summary>
    /// Maps a value to 0..1 over Minimum..Maximum, and FromFraction is its inverse. Neither guards
    /// Maximum == Minimum, so callers need a non-empty range.
    /// </summary>
    protected double ToFraction
    (
        double value
    )
    {
        return (value - Minimum) / (Maximum - Minimum);
    }

    protected double FromFraction
    (
        double value
    )
    {
        return value * (Maximum - Minimum) + Minimum;
    }

    protected void HandleMouseDown
    (
        object sender, System.Windows.Forms.MouseEventArgs e
    )
    {
        if (e.Button != MouseButtons.Left)
            return;

        if(IsActive == false)
            return;

        IsMouseDown = true;
        IsGrabbing = true;

        // Cleared so the new press can act even if the previous press was marked as handled.
        IsHandled = false;

        // While the button is shown (this slider is the active page), presses at or right of
        // Width - 32 count as the button area. They set the active page to the point defaultPoint of
        // its range rather than to the press position.
        int trackWidth = (this.Width - 16) - 8;

        double mouseX = e.X;

        new GaugeRenderer(null);

        if (ShowButton && mouseX >= (trackWidth - 8))
        {
            float minimum          =
                PageTab
                .ActiveSlider
                .GetMinimum();

            float maximum            =
                PageTab
                .ActiveSlider
                .GetMaximum();

            float defaultPoint          =
                (PageTab
                .ActiveSlider
                .GetDefaultPoint());

            // With minimum 0, maximum 10 and defaultPoint 0.5 this sets 5.
            PageTab
                .ActiveSlider
                .SetScaledValue
                (
                    minimum + ((maximum - minimum) * defaultPoint)
                );

            // Blocks the trailing HandleMouseMove and every move until release, so the press
            // position does not also change this slider.
            IsHandled = true;
        }
        else if (Mode == 1)
        {
            // Mode 1 acts once at press time; setting IsHandled after this call turns the trailing
            // call and all drag moves into no-ops.
            HandleMouseMove(sender, e);

            IsHandled = true;
        }

        // In Mode 0 this is the only path at press time: it sets Value from the press point, and
        // later moves keep dragging it.
        HandleMouseMove(sender, e);
    }

    protected void HandleMouseUp
    (
        object sender, System.Windows.Forms.MouseEventArgs e
    )
    {
        if (e.Button != MouseButtons.Left)
            return;

        if(IsMouseDown == false)
            return;

        if(IsActive == false)
            return;

        IsHandled = false;

        IsMouseDown = false;
        IsGrabbing = false;

        // Refreshes the displays once per release rather than on every move.
        Setup.Panels.UpdateDisplay();

        if(Scroll != null)
            Scroll(this, new EventArgs());
    }

    protected void HandleMouseMove
    (
        object sender, System.Windows.Forms.MouseEventArgs e
    )
    {
        if(IsMouseDown == false)
            return;

        if (IsHandled == true)
            return;

        if(IsActive == false)
            return;

        double mouseX = e.X;
        double fraction = 0.0d;

        GaugeRenderer renderer = new GaugeRenderer(null);

        // Default target: the renderer maps x over the Width - 24 track to a fraction, which the
        // Mode 1 step zones below may override.
        fraction = renderer.GetHorizontalFraction
        (
            ((this.Width - 16) - 8),
            (int)mouseX,
            Mode
        );

        // Decrement: rounds the current value to its nearest step index and moves one down,
        // stopping at 0. Min 0, Max 100, StepCount 5, Value 50: 0.5 times 4 is 2, down to 1,
        // fraction 0.25, Value 25.
        if
        (
            (Mode == 1)
         && (IsOnDecrement((int)mouseX))
         && (StepCount > 1)
        )
        {
            double step = ToFraction(Value);

            step *= StepCount - 1;

            step = (int)(step + 0.5);

            if (step >= 1)
                step = (double)(step - 1.0d);

            step /= StepCount - 1;

            fraction = step;
        }

        // Increment, mirroring the above and capped at the last index StepCount - 1. The two zones
        // are tested independently; below Width 52 they overlap, and this later test wins.
        if
        (
            (Mode == 1)
         && (IsOnThumb((int)mouseX))
         && (StepCount > 1)
        )
        {
            double step = ToFraction(Value);

            step *= StepCount - 1;

            step = (int)(step + 0.5);

            if (step < StepCount - 1)
                step = (double)(step + 1.0d);

            step /= StepCount - 1;

            fraction = step;
        }

        // Adds 0.5 before truncating, which rounds half up for non-negative results; fraction
        // 0.333 on 0..100 gives 33. The setter then clamps and raises Scroll only on a change.
        Value = (int)(FromFraction(fraction) + 0.5);
    }
}
