using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public class RotaryKnob : Control
{
  private Quaternion m_InitialRotation = new Quaternion();
  private int m_PressX = -1;
  private int m_PressY = -1;
  private bool m_RotationMode = true;
  private float m_StartValue = 0f;
  private bool m_FirstMove = true;
  private bool m_MouseOver = false;

  public RotaryKnob(bool _rotationMode)
  {
    m_RotationMode = _rotationMode;
    Width = Height = 132;

    MouseDown += new MouseEventHandler(OnMouseDown);
    MouseUp += new MouseEventHandler(OnMouseUp);
    MouseMove += new MouseEventHandler(OnMouseMove);
    MouseEnter += new EventHandler(OnMouseEnter);
    MouseLeave += new EventHandler(OnMouseLeave);
  }
  protected override void OnPaint(PaintEventArgs _e)
  {
    Color colorFill = Color.FromArgb(255, 160, 160, 160);
    if (m_MouseOver)
    {
      colorFill = Color.FromArgb(255, 128, 128, 128);
    }
    Brush brushFill = new SolidBrush(colorFill);
    _e.Graphics.FillRectangle (brushFill,0,0,Width,Height);

    Font font = new Font ("Arial", 8f, FontStyle.Regular, GraphicsUnit.Point);
    Brush brush = new SolidBrush(Color.Black);

    if (m_RotationMode)
    {
      _e.Graphics.DrawString(MenuStrings.Get(MenuStrings.CmdRotation), font, brush, new Point(1,0));
      _e.Graphics.DrawString(MenuStrings.Get(MenuStrings.HintRotationKeys), font, brush, new Point(1,12));
    }
    else
    {
      _e.Graphics.DrawString(MenuStrings.Get(MenuStrings.CmdSetValue), font, brush, new Point(2,0));
      _e.Graphics.DrawString(MenuStrings.Get(MenuStrings.HintSetValueKeys), font, brush, new Point(2,12));
    }
    brushFill.Dispose();
    font.Dispose();
    brush.Dispose();
  }
  protected void OnMouseDown(object sender, MouseEventArgs e)
  {
    if (e.Button != MouseButtons.Left) return;
    s_IsDragging = true;
    m_PressX = e.X;
    m_PressY = e.Y;

    m_InitialRotation.Assign (Setup.Preview.rotation);
    
    // Run a move at the press point so a click alone applies its zero-length delta; it must come
    // before m_FirstMove is reset.
    OnMouseMove (sender,e);

    // Reset after the synthetic move so the next real move recaptures the slider's start value.
    m_FirstMove = true;
  }
  protected void OnMouseUp(object sender, MouseEventArgs e)
  {
    if (e.Button != MouseButtons.Left) return;

    if (s_IsDragging == false) return;
    s_IsDragging = false;
  
    // cursor default
    Setup.Window.Cursor = Cursors.Default;

    m_FirstMove = true;
    m_StartValue = 0;

    Setup.Panels.UpdateDisplay();
  }
  protected void OnMouseMove(object sender, MouseEventArgs e)
  {
    if (s_IsDragging == false) return;

    if (Setup.graphicsBridge.GetShapeCount()==0) return;

    // While a contour is being sketched the drag is ignored, for both rotation and slider steps.
    if (Setup.Preview.GetDrawState()==2) return;

    // The delta is measured from the press point, never from the previous move, because
    // m_PressX/Y are set only in OnMouseDown; rotation is rebuilt from m_InitialRotation each
    // move.
    float deltaX = e.X - m_PressX;
    float deltaY = e.Y - m_PressY;
    if (m_RotationMode)
    {
      Setup.Window.Cursor = Cursors.SizeAll;
      
      // A drag the length of the diagonal (about 186.7 px on a 132 by 132 knob) gives 186.7 /
      // 186.7 * 720 / 4 = 180 degrees.
      float angle  = (float)(Math.Sqrt(deltaY * deltaY + deltaX * deltaX));
      
      angle /= (float)(Math.Sqrt(Width * Width + Height * Height));
      
      // here range is from 0 to one, as the longest drag is the diagonal
      angle *= 360f * 2f;
      angle /= 4f;
      
      // The axis swaps x and y so a horizontal drag turns about the vertical axis and a vertical
      // drag about the horizontal one.
      Vector3 v = new Vector3 (deltaY,deltaX,0);
      if (deltaX==0 && deltaY == 0)
      {
        v.Assign (1,0,0);
        angle = 0;  // cant rotate around zero vector
      }
      
      Quaternion q = new Quaternion (angle,v);
      
      Setup.Preview.rotation.Assign (q.Multiply(m_InitialRotation, true));
    }
    else
    {
      PageTab activeSlider = PageTab.ActiveSlider;

      float step = (float)(Math.Sqrt(deltaX * deltaX + deltaY * deltaY));
      step /= (float)(Math.Sqrt(Width * Width + Height * Height));
      // Only the horizontal sign decides the direction; a purely vertical drag always counts as
      // positive.
      if (deltaX < 0) step *= -1;

      if (activeSlider != null && !activeSlider.EnabledStateCallback(activeSlider)) activeSlider = null;  // not activated: don't use

      if (activeSlider != null)
      {
        Setup.Window.Cursor = Cursors.SizeWE;

        float range = activeSlider.GetMaximum() - activeSlider.GetMinimum();
        if (activeSlider.IntegerValues)
        {
          // Integer sliders ignore their real range: 16 / 4 gives 4 steps per diagonal, then
          // rounding and clamping keep it to one step either way.
          range = 16;
        }

        range /= 4;
        step *= range;

        if (activeSlider.IntegerValues)
        {
          // Rounds half away from zero, so -0.5 becomes -1 and 0.4 becomes 0.
          if (step < 0) step = -(int)(-step + .5);
          else
            step = (int)(step + .5);

          if (step < -1) step = -1;
          if (step > 1) step = 1;
        }

        double newValue = activeSlider.GetScaledValue();
        if (activeSlider.IntegerValues)
        {
          newValue = activeSlider.GetValue();
        }

        // After the first in-range move the check starts from the captured start value, as the
        // value written does.
        if (!m_FirstMove) newValue = m_StartValue;
        newValue += step;

        // The bound check uses the start value plus the delta, the same value that is written.
        if (newValue > activeSlider.GetMaximum() || newValue < activeSlider.GetMinimum())
        {
          // don't relativate when stop or start value reached
        }
        else
        {
          // The start value is captured on the first in-range move of a drag, so later moves stay
          // relative to that start.
          if (m_FirstMove)
          {
            if (activeSlider.IntegerValues)
            {
              m_StartValue = activeSlider.GetValue();
            }
            else
            {
              m_StartValue = activeSlider.GetScaledValue();
            }

            m_FirstMove = false;
          }

          activeSlider.SetScaledValue (m_StartValue + step);
          activeSlider.ValueChangedCallback (activeSlider);

          activeSlider.slider.Refresh();
        }
      }
    }
    Setup.Preview.Refresh();
    Setup.Panels.UpdateDisplay();
  }
  public void OnMouseEnter (object sender, EventArgs e)
  {
    m_MouseOver = true;
    Refresh();
  }
  public void OnMouseLeave (object sender, EventArgs e)
  {
    m_MouseOver = false;
    Refresh();
  }

  public static bool s_IsDragging = false;
}
