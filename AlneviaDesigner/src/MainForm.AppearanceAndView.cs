/*
 * Handles the preview commands for textures, anaglyph mode and two fixed views. Each action method
 * has a matching Can* method that decides whether it is enabled. Both read the shared
 * Setup.Preview state: draw state 2 disables most commands, and anaglyphEnabled decides which
 * sliders and the box toggle are active. Several Can* methods also set button labels or slider
 * positions from Preview, so they refresh the UI as they report. The action methods write to
 * Setup.Preview and then call UpdateDisplay.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;

internal partial class MainForm
{

  /// <summary>
  /// Returns false when draw state is 2 or anaglyph mode is on. Otherwise it also needs at least
  /// one shape in the graphics bridge, unless a snapshot is requested. For example, state 1,
  /// anaglyph off, no snapshot and 0 shapes gives false.
  /// </summary>
  protected bool CanCopyTexture(PanelButton item)
  {
    bool Result = true;
    Result = Result && !(Setup.Preview.GetDrawState() == 2);
    Result = Result && !Setup.Preview.anaglyphEnabled;
    // With snapshotRequested set, copy is allowed even when nothing is selected.
    if (!Setup.Preview.snapshotRequested)
    {
      Result = Result && Setup.graphicsBridge.GetShapeCount() != 0;
    }
    return Result;
  }
  /// <summary>
  /// Cancelling the dialog returns with no message. The chosen file is only checked by name and is
  /// never read here.
  /// </summary>
  protected void LoadTexture(PanelButton item)
  {
    OpenFileDialog _fileDialog = new OpenFileDialog();
    _fileDialog.Title = MenuStrings.Get(MenuStrings.CmdLoad);
    _fileDialog.Filter = MenuStrings.Get(MenuStrings.FilterImages);
    _fileDialog.DefaultExt = "*.*";
    _fileDialog.FileName = "*.*";
    _fileDialog.RestoreDirectory = true;
    bool exit = false;
    if (!exit && _fileDialog.ShowDialog() != DialogResult.OK) return;
    string path = _fileDialog.FileName;
    // Extensions match only in all-lower or all-upper case, so "photo.Png" matches neither list
    // and shows the read error. An empty path shows nothing.
    if (path != null && !path.EndsWith(".jpg") && !path.EndsWith(".jpeg") && !path.EndsWith(".bmp") &&
        !path.EndsWith(".png") && !path.EndsWith(".gif") && !path.EndsWith(".JPG") && !path.EndsWith(".JPEG") &&
        !path.EndsWith(".BMP") && !path.EndsWith(".PNG") && !path.EndsWith(".GIF") && !path.Equals("")) MessageBox.Show(MenuStrings.Get(MenuStrings.MsgReadError));
    if (path.EndsWith(".jpg") || path.EndsWith(".jpeg") || path.EndsWith(".bmp") || path.EndsWith(".png") ||
        path.EndsWith(".gif") || path.EndsWith(".JPG") || path.EndsWith(".JPEG") || path.EndsWith(".BMP") ||
        path.EndsWith(".PNG") || path.EndsWith(".GIF")) MessageBox.Show(MenuStrings.Get(MenuStrings.MsgDemoTextureWarning));
  }
  protected bool CanLoadTexture(PanelButton item)
  {
    bool Result = true;
    Result = Result && !(Setup.Preview.GetDrawState() == 2);
    Result = Result && !Setup.Preview.anaglyphEnabled;
    return Result;
  }

  /// <summary>
  /// If the clipboard holds a bitmap, it is saved over the same temp file each time and the warning
  /// is shown. A missing data object or a missing bitmap format shows the no-image message instead.
  /// The display is refreshed in every case.
  /// </summary>
  protected void PasteTexture(PanelButton item)
  {
    bool NotLoaded = false;
    if (Clipboard.GetDataObject() != null)
    {
      IDataObject data = Clipboard.GetDataObject();
      if (data.GetDataPresent(DataFormats.Bitmap))
      {
        Image Image = (Image)data.GetData(DataFormats.Bitmap, true);
        // The path is joined by plain concatenation, so InstallDirectory must end with a separator
        // and the Temp folder must already exist for Save to succeed.
        Image.Save(Setup.InstallDirectory + "Temp\\clipboard.bmp", ImageFormat.Bmp);
        Image.Dispose();
        MessageBox.Show(MenuStrings.Get(MenuStrings.MsgDemoTextureWarning));
      }
      else
      {
        NotLoaded = true;
      }
    }
    else
    {
      NotLoaded = true;
    }
    if (NotLoaded) MessageBox.Show(MenuStrings.Get(MenuStrings.MsgClipboardNoImage));
    UpdateDisplay();
  }

  protected bool CanPasteTexture(PanelButton item)
  {
    bool Result = true;
    Result = Result && !(Setup.Preview.GetDrawState() == 2);
    Result = Result && !Setup.Preview.anaglyphEnabled;
    return Result;
  }

  protected void ToggleAnaglyph(PanelButton item)
  {

    // Merge runs before the flag flips, so it sees the old anaglyph state.
    Merge(null);

    Setup.Preview.anaglyphEnabled = !Setup.Preview.anaglyphEnabled;
    // The current state is reapplied so the new anaglyphEnabled value takes effect at once.
    Setup.Preview.SetDrawState(Setup.Preview.GetDrawState());

    UpdateDisplay();

  }

  protected bool CanToggleAnaglyph(PanelButton item)
  {

    if (Setup.Preview.anaglyphEnabled) anaglyphButton.SetCustomText(MenuStrings.Get(MenuStrings.CmdFinishAnaglyphic));
    else anaglyphButton.SetCustomText(MenuStrings.Get(MenuStrings.CmdAnaglyphic));

    // While anaglyph mode is on, the shape count is not checked, so the mode can be left even with
    // no shapes unless draw state is 2.
    bool Result = true;
    Result = Result && !(Setup.Preview.GetDrawState() == 2);
    if (!Setup.Preview.anaglyphEnabled)
    {
      Result = Result && Setup.graphicsBridge.GetShapeCount() != 0;
    }

    return Result;

  }

  /// <summary>
  /// Copies the slider value into Preview. The matching Can* method copies it back to the slider
  /// each time it is asked and enables the slider only in anaglyph mode.
  /// </summary>
  protected void OnAnaglyphFocusChanged(PageTab tab)
  {

    Setup.Preview.anaglyphFocus = anaglyphFocus.GetScaledValue();

    UpdateDisplay();

  }

  protected bool CanChangeAnaglyphFocus(PageTab tab)
  {

    anaglyphFocus.SetScaledValue(Setup.Preview.anaglyphFocus);
    return Setup.Preview.anaglyphEnabled;

  }

  protected void OnAnaglyphOffsetChanged(PageTab tab)
  {

    Setup.Preview.anaglyphOffset = anaglyphOffset.GetScaledValue();

    UpdateDisplay();

  }

  protected bool CanChangeAnaglyphOffset(PageTab tab)
  {

    anaglyphOffset.SetScaledValue(Setup.Preview.anaglyphOffset);
    return Setup.Preview.anaglyphEnabled;

  }

  protected void OnApertureChanged(PageTab tab)
  {

    Setup.Preview.aperture = aperture.GetScaledValue();

    UpdateDisplay();

  }

  protected bool CanChangeAperture(PageTab tab)
  {

    aperture.SetScaledValue(Setup.Preview.aperture);
    return Setup.Preview.anaglyphEnabled;

  }

  protected void ToggleBox(PanelButton item)
  {

    Setup.Preview.drawBox = !Setup.Preview.drawBox;

    UpdateDisplay();

  }

  /// <summary>
  /// Sets the label from drawBox and enables the command only in anaglyph mode.
  /// </summary>
  protected bool CanToggleBox(PanelButton item)
  {

    if (Setup.Preview.drawBox) drawBoxButton.SetCustomText(MenuStrings.Get(MenuStrings.CmdRemoveBox)); else drawBoxButton.SetCustomText(MenuStrings.Get(MenuStrings.CmdDrawBox));
    return Setup.Preview.anaglyphEnabled;

  }

  public void ShowXView(PanelButton item)
  {

    // This is a 90° turn about Y. If the view already has exactly this rotation, the inverse is
    // used, so repeated clicks switch between the two opposite sides.
    Quaternion rotation = new Quaternion(90f, new Vector3(0f, 1f, 0f));
    if (rotation.IsEqual(Setup.Preview.GetCurrentRotation())) rotation.Assign(rotation.Inverse());
    Setup.Preview.SetCurrentRotation(rotation);
    // Draw state 1 is set whatever the previous state was.
    Setup.Preview.SetDrawState(1);

    UpdateDisplay();

  }

  public bool CanShowXView(PanelButton item)
  {
    bool Result = true;
    Result = Result && !(Setup.Preview.GetDrawState() == 2);
    Result = Result && Setup.graphicsBridge.GetShapeCount() != 0;
    return Result;
  }

  public void ShowYView(PanelButton item)
  {

    Quaternion rotation = new Quaternion(90f, new Vector3(1f, 0f, 0f));
    if (rotation.IsEqual(Setup.Preview.GetCurrentRotation())) rotation.Assign(rotation.Inverse());
    Setup.Preview.SetCurrentRotation(rotation);
    // Unlike ShowXView, this keeps state 3 if it is active; any other state is set to 1.
    if (Setup.Preview.GetDrawState() != 3) Setup.Preview.SetDrawState(1);

    UpdateDisplay();

  }

  public bool CanShowYView(PanelButton item)
  {
    bool Result = true;
    Result = Result && !(Setup.Preview.GetDrawState() == 2);
    Result = Result && Setup.graphicsBridge.GetShapeCount() != 0;
    return Result;
  }

}
