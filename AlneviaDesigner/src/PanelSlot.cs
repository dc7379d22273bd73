using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

internal class PanelSlot : PanelWidget
{
  public const int LeftColumn = 0;
  public const int RightColumn = 1;
  public static int CurrentColumn;
  protected int Column;
  public static PanelSlot CurrentSlot;

  public ArrayList Children = new ArrayList();
  public PanelSlot(int column)
  {
    // The newest slot becomes the current panel and the parent of any slot built after it, until
    // PopSlot restores the previous one.
    Column = CurrentColumn = column;
    if (CurrentSlot!=null)
    {
      CurrentSlot.AddChild(this);
    }

    // store in stack
    SlotStack.Add(this);

    CurrentSlot = this;

    InitializeLayout();
  }
  /// <summary>
  /// An empty stack is a no-op; popping the last slot leaves no current panel.
  /// </summary>
  public void PopSlot()
  {
    if (SlotStack.Count==0) return;
    
    SlotStack.RemoveAt(SlotStack.Count-1);

    if (SlotStack.Count>=1)
    {
      CurrentSlot = (PanelSlot)SlotStack[SlotStack.Count-1];
    }
    else
    {
      CurrentSlot = null;
    }
  }
  public void AddChild(PanelWidget widget)
  {
    Children.Add(widget);
    widget.Parent = this;
    PlaceChild (widget);
    Setup.Window.Controls.Add(widget.HostControl);
  }
  public void InitializeLayout()
  {
    CurrentColumn = Column;
    if (CurrentColumn == LeftColumn)
    {
      LeftColumnX = 8;
    }
    else
    {
      // The right column starts 156 px short of the window width, never left of 300 px: an 800 px
      // window gives 644.
      int w = Setup.Window.Width - 156;
      if (w < 300) w = 300;
      RightColumnX = w;
    }

    ApplyBounds (null,0,0,0,0);
  }
  public override void UpdateLayout()
  {
    InitializeLayout();
    for (int i=0;i<Children.Count;i++)
    {
      PanelWidget el = (PanelWidget)Children[i];
      el.UpdateLayout();
      PlaceChild (el);
    }
  }

  /// <summary>
  /// Each child takes its height plus a 1 px gap; the left and right columns accumulate into
  /// separate static counters.
  /// </summary>
  public void PlaceChild (PanelWidget widget)
  {
    if (CurrentColumn == LeftColumn)
    {
      LeftColumnY += widget.Height + 1;
    }
    else
    {
      RightColumnY += widget.Height + 1;
    }
  }
  public override void UpdateDisplay() 
  {
    // CurrentColumn is static, so each slot restores its own column before its children update.
    CurrentColumn = Column;

    for (int i=0;i<Children.Count;i++)
    {
      PanelWidget el = (PanelWidget)Children[i];
      el.UpdateDisplay();
    }
  }

  public static int LeftColumnX = 0;
  public static int LeftColumnY = 0;
  public static int RightColumnX = 0;
  public static int RightColumnY = 0;
  public static ArrayList SlotStack = new ArrayList();
}
