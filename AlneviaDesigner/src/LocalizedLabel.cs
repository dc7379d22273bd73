/*
 * Wraps a WinForms Label as a panel widget whose text comes either from MenuStrings by numeric id
 * or from a literal string. Both constructors style the label, size it through ApplyBounds and add
 * the widget to PanelSlot.CurrentSlot at construction time. A textId of 0 marks literal text, and
 * any other value lets SetEnabled reload the string from MenuStrings when the widget is shown
 * enabled. UpdateDisplay and UpdateLayout route back into SetEnabled and ApplyBounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

class LocalizedLabel : PanelWidget
{
    public Label DisplayLabel;
    /// <summary>
    /// Zero means the text is literal, and nonzero ids are re-read from MenuStrings on enable.
    /// </summary>
    private int textId;
    
    /// <summary>
    /// Only SetEnabled reads this colour, and the constructors set the same value directly, so a
    /// change shows after the next SetEnabled call.
    /// </summary>
    public Color AccentColor = Color.FromArgb(255,128,0,255);

    public LocalizedLabel(int id)
    {
        textId = id;
        string text = MenuStrings.Get(textId);
        
        DisplayLabel = new Label();
        HostControl = DisplayLabel;
		
        DisplayLabel.FlatStyle = FlatStyle.System;
        DisplayLabel.Font = new Font("Arial",8,FontStyle.Regular,GraphicsUnit.Point);
        DisplayLabel.Text = text;
        DisplayLabel.ForeColor = Color.FromArgb(255,128,0,255);
        DisplayLabel.BackColor = Color.Black;
		
        ApplyBounds();
        PanelSlot.CurrentSlot.AddChild(this);
    }

    public LocalizedLabel(string text)
    {
        textId = 0;

        DisplayLabel = new Label();
        HostControl = DisplayLabel;
		
        DisplayLabel.FlatStyle = FlatStyle.System;
        DisplayLabel.Font = new Font("Arial",8,FontStyle.Regular,GraphicsUnit.Point);
        DisplayLabel.Text = text;
        DisplayLabel.ForeColor = Color.FromArgb(255,128,0,255);
        DisplayLabel.BackColor = Color.Black;
		
        ApplyBounds();
        PanelSlot.CurrentSlot.AddChild(this);
    }

    public void ApplyBounds()
    {
        // The description, license and status labels are left out and keep their bounds unchanged
        // here, while every other label gets a 148 by 14 box at 0,0.
        if (this != Setup.Panels.descriptionLabel && this != Setup.Panels.licenseLabel && this != Setup.Panels.statusLine)
        {
            int left = 0;
            int top = 0;
            int width = 148;
            int height = 14;
            ApplyBounds(DisplayLabel,left,top,width,height);
        }
    }

    public override void UpdateDisplay()
    {
        SetEnabled(IsEnabled);
    }

    public override void UpdateLayout()
    {
        ApplyBounds();
    }

    public override void SetEnabled(bool enabled)
    {
        IsEnabled = enabled;

        // The test goes through IsChainEnabled rather than the IsEnabled flag alone, and while it
        // fails any non-empty text is replaced by "...".
        if(!IsChainEnabled())
        {
            DisplayLabel.ForeColor = Color.FromArgb(255,48,48,48);

            if(!DisplayLabel.Text.Equals("")) DisplayLabel.Text = "...";
            else DisplayLabel.Text = "";
			
            return;
        }

        DisplayLabel.ForeColor = AccentColor;

        if(textId != 0)
        {
            string text = MenuStrings.Get(textId);
            DisplayLabel.Text = text;
        }
    }

    public void SetText(string text)
    {
        // Clearing the id stops SetEnabled from overwriting this literal text with a MenuStrings
        // lookup.
        textId = 0;
        DisplayLabel.Text = text;
    }

    public void SetText(int textId)
    {
        this.textId = textId;
        string text = MenuStrings.Get(textId);
        DisplayLabel.Text = text;
    }

    public string GetText()
    {
        return DisplayLabel.Text;
    }
}
