using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public class RotaryKnob : Control
{
  private Quaternion m_InitialRotation = new Quaternion();
  private int m_RMouseLastX = -1;
  private int m_RMouseLastY = -1;
  private bool m_RotationMode = true;
  private float m_InitialRelativationTime = 0f;
  private bool m_FirstRelativation = true;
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
    s_BRotMouse = true;
    m_RMouseLastX = e.X;
    m_RMouseLastY = e.Y;

    m_InitialRotation.set (Setup.Preview.rotation);
    
    // Run a move at the press point so a click alone applies its zero-length delta; it must come
    // before m_FirstRelativation is reset.
    OnMouseMove (sender,e);

    // Reset after the synthetic move so the next real move recaptures the page's start value.
    m_FirstRelativation = true;
  }
  protected void OnMouseUp(object sender, MouseEventArgs e)
  {
    if (e.Button != MouseButtons.Left) return;

    if (s_BRotMouse == false) return;
    s_BRotMouse = false;
  
    // cursor default
    Setup.Window.Cursor = Cursors.Default;

    m_FirstRelativation = true;
    m_InitialRelativationTime = 0;

    Setup.Panels.UpdateDisplay();
  }
  protected void OnMouseMove(object sender, MouseEventArgs e)
  {
    if (s_BRotMouse == false) return;

    if (Setup.graphicsBridge.GetShapeCount()==0) return;

    // With a parameter count of 2 the drag is ignored, for both rotation and page stepping.
    if (Setup.Preview.GetDrawState()==2) return;

    // The delta is measured from the press point, never from the previous move, because
    // m_RMouseLastX/Y are set only in OnMouseDown; rotation is rebuilt from m_InitialRotation each
    // move.
    float dx = e.X;
    float dy = e.Y;
    float relToOldMouseX = dx - m_RMouseLastX;
    float relToOldMouseY = dy - m_RMouseLastY;
    if (m_RotationMode)
    {
      Setup.Window.Cursor = Cursors.SizeAll;
      
      // A drag the length of the diagonal (about 186.7 px on a 132 by 132 knob) gives 186.7 /
      // 186.7 * 720 / 4 = 180 degrees.
      float angle  = (float)(Math.Sqrt(relToOldMouseY * relToOldMouseY + relToOldMouseX * relToOldMouseX));
      
      angle /= (float)(Math.Sqrt(Width * Width + Height * Height));
      
      // here range is from 0 to one, as the biggest rect is the diagonal
      angle *= 360f * 2f;
      angle /= 4f;
      
      // The axis swaps x and y so a horizontal drag turns about the vertical axis and a vertical
      // drag about the horizontal one.
      Vector3 v = new Vector3 (relToOldMouseY,relToOldMouseX,0);
      if (relToOldMouseX==0 && relToOldMouseY == 0)
      {
        v.Assign (1,0,0);
        angle = 0;  // cant rotate around zero vector
      }
      
      Quaternion q = new Quaternion (angle,v);
      
      Setup.Preview.rotation.set (q.getMultiply(m_InitialRotation, true));
    }
    else
    {
      PageTab freeRun = PageTab.ActiveSlider;

      float rect = (float)(Math.Sqrt(relToOldMouseX * relToOldMouseX + relToOldMouseY * relToOldMouseY));
      rect /= (float)(Math.Sqrt(Width * Width + Height * Height));
      // Only the horizontal sign decides the direction; a purely vertical drag always counts as
      // positive.
      if (relToOldMouseX < 0) rect *= -1;

      if (freeRun != null && !freeRun.EnabledStateCallback(freeRun)) freeRun = null;  // not activated: don't use

      if (freeRun != null)
      {
        Setup.Window.Cursor = Cursors.SizeWE;

        float invRange = freeRun.GetMaximum() - freeRun.GetMinimum();
        if (freeRun.IntegerValues)
        {
          // Integer pages ignore their real range: 16 / 4 gives 4 steps per diagonal, then
          // rounding and clamping keep it to one step either way.
          invRange = 16;
        }

        invRange /= 4;
        rect *= invRange;

        if (freeRun.IntegerValues)
        {
          // Rounds half away from zero, so -0.5 becomes -1 and 0.4 becomes 0.
          if (rect < 0) rect = -(int)(-rect + .5);
          else
            rect = (int)(rect + .5);

          if (rect < -1) rect = -1;
          if (rect > 1) rect = 1;
        }

        double newValueDouble = freeRun.GetScaledValue();
        if (freeRun.IntegerValues)
        {
          newValueDouble = freeRun.GetValue();
        }

        // After the first in-range move the check starts from the captured start value, as the
        // value written does.
        if (!m_FirstRelativation) newValueDouble = m_InitialRelativationTime;
        newValueDouble += rect;

        // The bound check uses the start value plus the delta, the same value that is written.
        if (newValueDouble > freeRun.GetMaximum() || newValueDouble < freeRun.GetMinimum())
        {
          // don't relativate when stop or start value reached
        }
        else
        {
          // The start value is captured on the first in-range move of a drag, so later moves stay
          // relative to that start.
          if (m_FirstRelativation)
          {
            if (freeRun.IntegerValues)
            {
              m_InitialRelativationTime = freeRun.GetValue();
            }
            else
            {
              m_InitialRelativationTime = freeRun.GetScaledValue();
            }

            m_FirstRelativation = false;
          }

          freeRun.SetScaledValue (m_InitialRelativationTime + rect);
          freeRun.ValueChangedCallback (freeRun);

          freeRun.slider.Refresh();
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

  public static bool s_BRotMouse = false;
}
