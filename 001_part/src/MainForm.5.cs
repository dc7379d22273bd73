using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;

internal partial class MainForm
{

  protected bool CanCopy(MenuButton item)
  {
    bool Result = true;
    // View mode 2 disables copy, image loading, pasting, editing and rotation.
    Result = Result && !(Globals.CameraCache.GetViewMode() == 2);
    Result = Result && !Globals.CameraCache.IsEditing;
    // With IgnoreSelection set, copy is allowed even when nothing is selected.
    if (!Globals.CameraCache.IgnoreSelection)
    {
      Result = Result && Globals.Selection.GetCount() != 0;
    }
    return Result;
  }
  protected void LoadImage(MenuButton item)
  {
    OpenFileDialog _fileDialog = new OpenFileDialog();
    _fileDialog.Title = MenuStrings.GetString(2);
    _fileDialog.Filter = MenuStrings.GetString(135);
    _fileDialog.DefaultExt = "*.*";
    _fileDialog.FileName = "*.*";
    _fileDialog.RestoreDirectory = true;
    bool exit = false;
    if (!exit && _fileDialog.ShowDialog() != DialogResult.OK) return;
    string path = _fileDialog.FileName;
    // Extension checks are case-sensitive, so only all-lowercase or all-uppercase forms match. An
    // empty file name gives no message.
    if (path != null && !path.EndsWith(".jpg") && !path.EndsWith(".jpeg") && !path.EndsWith(".bmp") &&
        !path.EndsWith(".png") && !path.EndsWith(".gif") && !path.EndsWith(".JPG") && !path.EndsWith(".JPEG") &&
        !path.EndsWith(".BMP") && !path.EndsWith(".PNG") && !path.EndsWith(".GIF") && !path.Equals("")) MessageBox.Show(MenuStrings.GetString(80));
    if (path.EndsWith(".jpg") || path.EndsWith(".jpeg") || path.EndsWith(".bmp") || path.EndsWith(".png") ||
        path.EndsWith(".gif") || path.EndsWith(".JPG") || path.EndsWith(".JPEG") || path.EndsWith(".BMP") ||
        path.EndsWith(".PNG") || path.EndsWith(".GIF")) MessageBox.Show(MenuStrings.GetString(119));
  }
  protected bool CanLoadImage(MenuButton item)
  {
    bool Result = true;
    Result = Result && !(Globals.CameraCache.GetViewMode() == 2);
    Result = Result && !Globals.CameraCache.IsEditing;
    return Result;
  }

  protected void PasteImage(MenuButton item)
  {
    bool NotLoaded = false;
    if (Clipboard.GetDataObject() != null)
    {
      IDataObject data = Clipboard.GetDataObject();
      if (data.GetDataPresent(DataFormats.Bitmap))
      {
        Image Image = (Image)data.GetData(DataFormats.Bitmap, true);
        // Every paste writes the same file under the log directory's Temp folder, replacing the
        // previous one.
        Image.Save(Globals.LogDirectory + "Temp\\clipboard.bmp", ImageFormat.Bmp);
        MessageBox.Show(MenuStrings.GetString(119));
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
    if (NotLoaded) MessageBox.Show(MenuStrings.GetString(133));
    // The page is refreshed even when nothing was pasted.
    OnPageUpdate();
  }

  protected bool CanPasteImage(MenuButton item)
  {
    bool Result = true;
    Result = Result && !(Globals.CameraCache.GetViewMode() == 2);
    Result = Result && !Globals.CameraCache.IsEditing;
    return Result;
  }

  protected void ToggleEditMode(MenuButton item)
  {

    // The canvas is reset before the flag flips, so no pending canvas state carries across the
    // mode change.
    ResetCanvasState(null);

    Globals.CameraCache.IsEditing = !Globals.CameraCache.IsEditing;
    // The current state is reapplied so the new IsEditing value takes effect at once.
    Globals.CameraCache.ApplyState(Globals.CameraCache.CurrentState);

    OnPageUpdate();

  }

  protected bool CanToggleEditMode(MenuButton item)
  {

    // This enable check also refreshes the save button caption, so the caption follows the edit
    // state each time the checks run.
    if (Globals.CameraCache.IsEditing) saveButton.SetCustomText(MenuStrings.GetString(110));
    else saveButton.SetCustomText(MenuStrings.GetString(88));

    bool Result = true;
    Result = Result && !(Globals.CameraCache.GetViewMode() == 2);
    // A selection is needed only to enter edit mode; leaving it is allowed with nothing selected.
    if (!Globals.CameraCache.IsEditing)
    {
      Result = Result && Globals.Selection.GetCount() != 0;
    }

    return Result;

  }

  protected void SetGridMode(PageTab tab)
  {

    Globals.CameraCache.GridMode = gridMode.GetScaledValue();

    OnPageUpdate();

  }

  protected bool CanSetGridMode(PageTab tab)
  {

    // The control is reloaded from the cache on every check, so it always shows the stored value;
    // it is enabled only while editing.
    gridMode.SetScaledValue(Globals.CameraCache.GridMode);
    return Globals.CameraCache.IsEditing;

  }

  protected void SetSnapMode(PageTab tab)
  {

    Globals.CameraCache.SnapMode = snapTab.GetScaledValue();

    OnPageUpdate();

  }

  protected bool CanSetSnapMode(PageTab tab)
  {

    snapTab.SetScaledValue(Globals.CameraCache.SnapMode);
    return Globals.CameraCache.IsEditing;

  }

  protected void SetDetailLevel(PageTab tab)
  {

    Globals.CameraCache.DetailLevel = detailTab.GetScaledValue();

    OnPageUpdate();

  }

  protected bool CanSetDetailLevel(PageTab tab)
  {

    detailTab.SetScaledValue(Globals.CameraCache.DetailLevel);
    return Globals.CameraCache.IsEditing;

  }

  protected void ToggleAxes(MenuButton item)
  {

    Globals.CameraCache.ShowAxes = !Globals.CameraCache.ShowAxes;

    OnPageUpdate();

  }

  protected bool CanToggleAxes(MenuButton item)
  {

    if (Globals.CameraCache.ShowAxes) axesButton.SetCustomText(MenuStrings.GetString(109)); else axesButton.SetCustomText(MenuStrings.GetString(92));
    return Globals.CameraCache.IsEditing;

  }

  public void RotateY(MenuButton item)
  {

    Quaternion rotation = new Quaternion(90f, new Vector3(0f, 1f, 0f));
    // The rotation is set outright, not added to the current one. A second press while already at
    // +90 degrees about Y switches to the inverse, so repeated presses alternate between +90 and
    // -90.
    if (rotation.IsEqual(Globals.CameraCache.GetRotation())) rotation.set(rotation.Inverted());
    Globals.CameraCache.SetRotation(rotation);
    Globals.CameraCache.SetViewMode(1);

    OnPageUpdate();

  }

  public bool CanRotateY(MenuButton item)
  {
    bool Result = true;
    Result = Result && !(Globals.CameraCache.GetViewMode() == 2);
    Result = Result && Globals.Selection.GetCount() != 0;
    return Result;
  }

  public void RotateX(MenuButton item)
  {

    Quaternion rotation = new Quaternion(90f, new Vector3(1f, 0f, 0f));
    if (rotation.IsEqual(Globals.CameraCache.GetRotation())) rotation.set(rotation.Inverted());
    Globals.CameraCache.SetRotation(rotation);
    // Unlike RotateY, this keeps view mode 3 if it is active; any other mode is forced to 1.
    if (Globals.CameraCache.GetViewMode() != 3) Globals.CameraCache.SetViewMode(1);

    OnPageUpdate();

  }

  public bool CanRotateX(MenuButton item)
  {
    bool Result = true;
    Result = Result && !(Globals.CameraCache.GetViewMode() == 2);
    Result = Result && Globals.Selection.GetCount() != 0;
    return Result;
  }

}
