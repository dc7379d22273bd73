using System;
using System.Windows.Forms;

//external libraries
using System.Diagnostics;
using System.Drawing;


internal partial class MainForm {
  protected void AddGroup(PanelButton sender)
  {
    Setup.graphicsBridge.AddGroup();
    Setup.Preview.SetDrawState(1);
    ClearActiveSlider();
    UpdateDisplay();
  }
  protected bool CanAddGroup(PanelButton sender)
  {
    bool enabled = true;
    enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
    enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
    enabled = enabled && !Setup.Preview.IsInteracting();
    return enabled;
  }
  protected void RemoveGroup(PanelButton sender)
  {
    Setup.graphicsBridge.RemoveGroup();
    Setup.Preview.SetDrawState(1);
    ClearActiveSlider();
    UpdateDisplay();
  }
  protected void OnResolutionChanged(PageTab sender)
  {
    // Slider position maps to resolution as value*10+10, e.g. position 3 gives 40. An unchanged
    // resolution returns early and skips the rebuild.
    int value = resolution.GetValue() * 10 + 10;
    if (Setup.graphicsBridge.GetResolution() == value) {
      return;
    }
    // The previous cursor is kept so that it can be put back after the slow rebuild; both steps
    // are skipped when there is no scene buffer.
    System.Windows.Forms.Cursor x = null;
    if (Setup.Window != null) {
      x = Setup.Window.Cursor;
      Setup.Window.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }
    Setup.graphicsBridge.SetResolution(value);
    Setup.Preview.Refresh();
    if (Setup.Window != null) {
      Setup.Window.Cursor = x;
    }
  }
  protected bool CanChangeResolution(PageTab sender)
  {
    // Pushes the current resolution back onto the slider with the inverse mapping, e.g. 40 gives
    // (40-10)/10 = 3. Integer division drops any remainder.
    resolution.SetScaledValue((Setup.graphicsBridge.GetResolution() - 10) / 10);
    bool enabled = true;
    enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
    enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
    enabled = enabled && !Setup.Preview.IsInteracting();
    return enabled;
  }
  protected void OnStyleChanged(PageTab sender)
  {
    Setup.Preview.SetLanguage(styleList.GetValue());
    UpdateDisplay();
  }
  /// <summary>
  /// Only syncs the list and its caption to the current language; it always returns false.
  /// </summary>
  protected bool CanChangeStyle(PageTab sender)
  {
    styleList.SetScaledValue(Setup.Preview.GetLanguage());
    if (styleList.GetValue() == 0) {
      styleList.SetCaption(MenuStrings.Get(MenuStrings.CmdClassic));
    }
    if (styleList.GetValue() == 1) {
      styleList.SetCaption(MenuStrings.Get(MenuStrings.CmdEnvmap));
    }
    if (styleList.GetValue() == 2) {
      styleList.SetCaption(MenuStrings.Get(MenuStrings.CmdCartoon));
    }
    if (styleList.GetValue() == 3) {
      styleList.SetCaption(MenuStrings.Get(MenuStrings.CmdTextured));
    }
    if (styleList.GetValue() == 4) {
      styleList.SetCaption(MenuStrings.Get(MenuStrings.CmdWireFrame));
    }
    return false;
  }
  protected void EditTexture(PanelButton sender) {
    this.CaptureTexture(true);
  }
  /// <summary>
  /// Shows a capture to the user: saves it as a JPEG and opens it in the chosen image editor when
  /// saveToFile is true, otherwise copies it to the clipboard. UpdateDisplay runs on every exit
  /// path.
  /// </summary>
  protected void CaptureTexture(bool saveToFile) {
    Merge(null);
    Setup.Preview.snapshotRequested = true;
    string imageFile = Setup.DocumentPath + "_front_alnevia.jpg"; //filename of temporal image for image editor
    // captureNeeded starts true when there is no stored screenshot or the document has no name
    // or path, so the question below is asked only when a stored image exists.
    bool captureNeeded = Setup.Preview.loadedBitmap == null || Setup.Preview.GetImagePath() == null || Setup.Preview.GetImagePath() == "" || Setup.Preview.imagePath == null || Setup.Preview.imagePath.Equals("");
    if (!captureNeeded) {
      DialogResult answer;
      //should we save in the file?
      if (saveToFile) {
        answer = MessageBox.Show(MenuStrings.Get(MenuStrings.MsgRegenerateImageWarning), "", System.Windows.Forms.MessageBoxButtons.YesNo);
      }
      else {
        answer = MessageBox.Show(MenuStrings.Get(MenuStrings.MsgRegenerateImage), "", System.Windows.Forms.MessageBoxButtons.YesNo);
      }
      if (answer == DialogResult.Yes) {
        captureNeeded = true;
      }
      else {
        // Answering No reuses the stored screenshot under the same temporary name as imageFile, so the
        // editor launch below opens this file.
        string storedImageFile = Setup.DocumentPath + "_front_alnevia.jpg"; //filename of temporal image for image editor
        Bitmap storedImage = Setup.Preview.loadedBitmap;
        if (saveToFile) {
          //save image in the jpg file
          Setup.SaveAsJpeg(storedImage, storedImageFile);
        }
        else {
          System.Windows.Forms.DataObject storedData = new System.Windows.Forms.DataObject();
          storedData.SetData(DataFormats.Bitmap, true, storedImage);
          System.Windows.Forms.Clipboard.SetDataObject(storedData, true);
        }
      }
    }

    if (captureNeeded) {
      Setup.Preview.snapshotBitmap = null;
      // Each Refresh gets one chance to fill snapshotBitmap, so the flag is set again before every
      // try; after 32 empty tries the user gets an error and nothing is saved or copied.
      int tries = 0;
      do
      {
        Setup.Preview.snapshotRequested = true;
        Setup.Preview.Refresh();
        if (Setup.Preview.snapshotBitmap != null) {
          break;
        }
        tries++;
      } while (tries < 32);
      if (Setup.Preview.snapshotBitmap == null) {
        MessageBox.Show(MenuStrings.Get(MenuStrings.MsgImageEditorError));
        UpdateDisplay();
        return;
      }
      //saving ok
      if (saveToFile) {
        //save image in the jpg file
        Setup.SaveAsJpeg(Setup.Preview.snapshotBitmap, imageFile);
      }
      else {
        System.Windows.Forms.DataObject capturedData = new System.Windows.Forms.DataObject();
        capturedData.SetData(DataFormats.Bitmap, true, Setup.Preview.snapshotBitmap);
        System.Windows.Forms.Clipboard.SetDataObject(capturedData, true);
      }
    }

    if (saveToFile) {
      // editorFailed is set only when the chosen editor fails to start; the file is then handed
      // to the shell, which opens it with the default program for .jpg.
      bool editorFailed = false;
      try {
        //try to load WM imageEditor (recommended!)
        System.Diagnostics.Process.Start(Setup.PaintExecutablePath, "\"" + imageFile + "\"");
      }
      catch {
        editorFailed = true;
      }
      //2) if WM fails, try standard image manager
      try {
        if (editorFailed) {
          System.Diagnostics.Process.Start(imageFile);
        }
      }
      catch {
        MessageBox.Show(MenuStrings.Get(MenuStrings.MsgImageEditorError));
        UpdateDisplay();
        return;
      }
      // Reached after either launch succeeds; a failure of the shell fallback returns early with
      // the error message instead.
      MessageBox.Show(MenuStrings.Get(MenuStrings.MsgDemoTextureWarning));
    }
    UpdateDisplay();
  }
  /// <summary>
  /// The file-name extraction below is not used in the result. The unit-count check is skipped
  /// while a capture is pending.
  /// </summary>
  protected bool CanEditTexture(PanelButton sender) {
    string editor = Setup.PaintExecutablePath;
    // Only lowercase ".exe" or uppercase ".EXE" are removed; mixed case stays.
    if (editor.EndsWith(".exe") || editor.EndsWith(".EXE")) {
      editor = editor.Substring(0, editor.Length - ".exe".Length); //remove ".exe"
    }
    //quit the path
    int separator = editor.LastIndexOf("\\");
    if (separator != -1) {
      // Keeps the text after the last separator; both "\" and "/" are handled, e.g.
      // "C:\Tools\paint" gives "paint".
      editor = editor.Substring(separator + 1, editor.Length - separator - 1);
    }
    separator = editor.LastIndexOf("/");
    if (separator != -1) {
      editor = editor.Substring(separator + 1, editor.Length - separator - 1);
    }
    //editor now contains the nam of executable or icon!
    bool enabled = true;
    enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
    enabled = enabled && !Setup.Preview.IsInteracting();
    if (!Setup.Preview.snapshotRequested) {
      enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
    }
    return enabled;
  }
  protected void ChooseImageEditor(PanelButton sender) {
    OpenFileDialog dialog = new OpenFileDialog();
    dialog.Title = MenuStrings.Get(MenuStrings.CmdSelectExecutable);
    dialog.Filter = MenuStrings.Get(MenuStrings.FilterExecutables);
    dialog.DefaultExt = "*.exe";
    dialog.FileName = "*.exe";
    dialog.RestoreDirectory = true;
    if (dialog.ShowDialog() != DialogResult.OK) {
      return;
    }
    string editor = dialog.FileName;
    Setup.PaintExecutablePath = editor;
    // The path is already set in Setup, so a missing key or a failed registry write only loses
    // persistence and is ignored.
    try {
      Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\AlneviaDesigner\\", true);
      if (key != null) {  
          key.SetValue("imageEditor", editor);
          key.Close();
      }
    }
    catch {   
    }
    UpdateDisplay();
  }
  protected bool CanChooseImageEditor(PanelButton sender) {
    string editor = Setup.PaintExecutablePath;
    if (editor.EndsWith(".exe") || editor.EndsWith(".EXE")) {
      editor = editor.Substring(0, editor.Length - ".exe".Length); //remove ".exe"
    }
    int separator = editor.LastIndexOf("\\");
    if (separator != -1) {
      editor = editor.Substring(separator + 1, editor.Length - separator - 1);
    }
    separator = editor.LastIndexOf("/");
    if (separator != -1) {
      editor = editor.Substring(separator + 1, editor.Length - separator - 1);
    }
    this.imageEditorButton.SetCustomText(MenuStrings.Get(MenuStrings.CmdEditor) + editor);
    return true;
  }
  protected void CopyTexture(PanelButton sender) {
    this.CaptureTexture(false);
    UpdateDisplay();
  }
}
