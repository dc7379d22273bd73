using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

internal class PanelSlot : PanelWidget
{
  public const int ModeCompact = 0;
  public const int ModeExpanded = 1;
  public static int CurrentMode;
  protected int ConfiguredMode;
  public static PanelSlot s_CurrentPanel;

  public ArrayList Children = new ArrayList();
  public PanelSlot(int _orientation)
  {
    // The newest slot becomes the current panel and the parent of any slot built after it, until
    // PopSlot restores the previous one.
    ConfiguredMode = CurrentMode = _orientation;
    if (s_CurrentPanel!=null)
    {
      s_CurrentPanel.AddChild(this);
    }

    // store in stack
    SlotStack.Add(this);

    s_CurrentPanel = this;

    InitializeTrack();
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
      s_CurrentPanel = (PanelSlot)SlotStack[SlotStack.Count-1];
    }
    else
    {
      s_CurrentPanel = null;
    }
  }
  public void AddChild(PanelWidget _el)
  {
    Children.Add(_el);
    _el.Parent = this;
    PlaceChild (_el);
    Setup.Window.Controls.Add(_el.HostControl);
  }
  public void InitializeTrack()
  {
    CurrentMode = ConfiguredMode;
    if (CurrentMode == ModeCompact)
    {
      FixedOffset = 8;
    }
    else
    {
      // The expanded width is the buffer width minus 156 px, never below 300 px: an 800 px buffer
      // gives 644.
      int w = Setup.Window.Width - 156;
      if (w < 300) w = 300;
      PanelWidth = w;
    }

    ApplyBounds (null,0,0,0,0);
  }
  public override void ReinitializeTrack()
  {
    InitializeTrack();
    for (int i=0;i<Children.Count;i++)
    {
      PanelWidget el = (PanelWidget)Children[i];
      el.ReinitializeTrack();
      PlaceChild (el);
    }
  }

  /// <summary>
  /// Each child takes its height plus a 1 px gap; compact and expanded modes accumulate into
  /// separate static counters.
  /// </summary>
  public void PlaceChild (PanelWidget _placeElement)
  {
    if (CurrentMode == ModeCompact)
    {
      AccumulatedOffset += _placeElement.Height + 1;
    }
    else
    {
      s_InnerY_GUICalc += _placeElement.Height + 1;
    }
  }
  public override void OnPageUpdate() 
  {
    // CurrentMode is static, so each slot restores its own mode before its children update.
    CurrentMode = ConfiguredMode;

    for (int i=0;i<Children.Count;i++)
    {
      PanelWidget el = (PanelWidget)Children[i];
      el.OnPageUpdate();
    }
  }

  public static int FixedOffset = 0;
  public static int AccumulatedOffset = 0;
  public static int PanelWidth = 0;
  public static int s_InnerY_GUICalc = 0;
  public static ArrayList SlotStack = new ArrayList();
}
