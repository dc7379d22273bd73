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
    ResetLayout();
    UpdateDisplay();
  }
  protected bool CanAddGroup(PanelButton sender)
  {
    bool w = true;
    w = w && !(Setup.Preview.GetDrawState() == 2);
    w = w && Setup.graphicsBridge.GetShapeCount() != 0;
    w = w && !Setup.Preview.IsInteracting();
    return w;
  }
  protected void RemoveGroup(PanelButton sender)
  {
    Setup.graphicsBridge.RemoveGroup();
    Setup.Preview.SetDrawState(1);
    ResetLayout();
    UpdateDisplay();
  }
  protected void OnResolutionChanged(PageTab sender)
  {
    // Slider position maps to resolution as value*10+10, e.g. position 3 gives 40. An unchanged
    // resolution returns early and skips the rebuild.
    int w = resolution.GetValue() * 10 + 10;
    if (Setup.graphicsBridge.GetResolution() == w) {
      return;
    }
    // The previous cursor is kept so that it can be put back after the slow rebuild; both steps
    // are skipped when there is no scene buffer.
    System.Windows.Forms.Cursor x = null;
    if (Setup.Window != null) {
      x = Setup.Window.Cursor;
      Setup.Window.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }
    Setup.graphicsBridge.SetResolution(w);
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
    bool w = true;
    w = w && !(Setup.Preview.GetDrawState() == 2);
    w = w && Setup.graphicsBridge.GetShapeCount() != 0;
    w = w && !Setup.Preview.IsInteracting();
    return w;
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
      styleList.SetCaption(MenuStrings.Get(20));
    }
    if (styleList.GetValue() == 1) {
      styleList.SetCaption(MenuStrings.Get(49));
    }
    if (styleList.GetValue() == 2) {
      styleList.SetCaption(MenuStrings.Get(122));
    }
    if (styleList.GetValue() == 3) {
      styleList.SetCaption(MenuStrings.Get(21));
    }
    if (styleList.GetValue() == 4) {
      styleList.SetCaption(MenuStrings.Get(123));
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
    string w = Setup.DocumentPath + "_front_alnevia.jpg"; //filename of temporal image for image editor
    // x means a fresh capture is needed. It starts true when there is no stored screenshot or the
    // document has no name or path, so the question below is asked only when a stored image
    // exists.
    bool x = Setup.Preview.loadedBitmap == null || Setup.Preview.GetImagePath() == null || Setup.Preview.GetImagePath() == "" || Setup.Preview.imagePath == null || Setup.Preview.imagePath.Equals("");
    if (!x) {
      DialogResult y;
      //should we save in the file?
      if (saveToFile) {
        y = MessageBox.Show(MenuStrings.Get(134), "", System.Windows.Forms.MessageBoxButtons.YesNo);
      }
      else {
        y = MessageBox.Show(MenuStrings.Get(113), "", System.Windows.Forms.MessageBoxButtons.YesNo);
      }
      if (y == DialogResult.Yes) {
        x = true;
      }
      else {
        // Answering No reuses the stored screenshot under the same temporary name as w, so the
        // editor launch below opens this file.
        string z = Setup.DocumentPath + "_front_alnevia.jpg"; //filename of temporal image for image editor
        Bitmap aa = Setup.Preview.loadedBitmap;
        if (saveToFile) {
          //save image in the jpg file
          Setup.SaveAsJpeg(aa, z);
        }
        else {
          System.Windows.Forms.DataObject ab = new System.Windows.Forms.DataObject();
          ab.SetData(DataFormats.Bitmap, true, aa);
          System.Windows.Forms.Clipboard.SetDataObject(ab, true);
        }
      }
    }

    if (x) {
      Setup.Preview.snapshotBitmap = null;
      // Each Refresh gets one chance to fill snapshotBitmap, so the flag is set again before every
      // try; after 32 empty tries the user gets an error and nothing is saved or copied.
      int ac = 0;
      do
      {
        Setup.Preview.snapshotRequested = true;
        Setup.Preview.Refresh();
        if (Setup.Preview.snapshotBitmap != null) {
          break;
        }
        ac++;
      } while (ac < 32);
      if (Setup.Preview.snapshotBitmap == null) {
        MessageBox.Show(MenuStrings.Get(111));
        UpdateDisplay();
        return;
      }
      //saving ok
      if (saveToFile) {
        //save image in the jpg file
        Setup.SaveAsJpeg(Setup.Preview.snapshotBitmap, w);
      }
      else {
        System.Windows.Forms.DataObject ad = new System.Windows.Forms.DataObject();
        ad.SetData(DataFormats.Bitmap, true, Setup.Preview.snapshotBitmap);
        System.Windows.Forms.Clipboard.SetDataObject(ad, true);
      }
    }

    if (saveToFile) {
      // ae is set only when the chosen editor fails to start; the file is then handed to the
      // shell, which opens it with the default program for .jpg.
      bool ae = false;
      try {
        //try to load WM imageEditor (recommended!)
        System.Diagnostics.Process.Start(Setup.PaintExecutablePath, "\"" + w + "\"");
      }
      catch {
        ae = true;
      }
      //2) if WM fails, try standard image manager
      try {
        if (ae) {
          System.Diagnostics.Process.Start(w);
        }
      }
      catch {
        MessageBox.Show(MenuStrings.Get(111));
        UpdateDisplay();
        return;
      }
      // Reached after either launch succeeds; a failure of the shell fallback returns early with
      // the error message instead.
      MessageBox.Show(MenuStrings.Get(119));
    }
    UpdateDisplay();
  }
  /// <summary>
  /// The file-name extraction below is not used in the result. The unit-count check is skipped
  /// while a capture is pending.
  /// </summary>
  protected bool CanEditTexture(PanelButton sender) {
    string w = Setup.PaintExecutablePath;
    // Only lowercase ".exe" or uppercase ".EXE" are removed; mixed case stays.
    if (w.EndsWith(".exe") || w.EndsWith(".EXE")) {
      w = w.Substring(0, w.Length - ".exe".Length); //remove ".exe"
    }
    //quit the path
    int x = w.LastIndexOf("\\");
    if (x != -1) {
      // Keeps the text after the last separator; both "\" and "/" are handled, e.g.
      // "C:\Tools\paint" gives "paint".
      w = w.Substring(x + 1, w.Length - x - 1);
    }
    x = w.LastIndexOf("/");
    if (x != -1) {
      w = w.Substring(x + 1, w.Length - x - 1);
    }
    //w now contains the nam of executable or icon!
    bool y = true;
    y = y && !(Setup.Preview.GetDrawState() == 2);
    y = y && !Setup.Preview.IsInteracting();
    if (!Setup.Preview.snapshotRequested) {
      y = y && Setup.graphicsBridge.GetShapeCount() != 0;
    }
    return y;
  }
  protected void ChooseImageEditor(PanelButton sender) {
    OpenFileDialog w = new OpenFileDialog();
    w.Title = MenuStrings.Get(114);
    w.Filter = MenuStrings.Get(117);
    w.DefaultExt = "*.exe";
    w.FileName = "*.exe";
    w.RestoreDirectory = true;
    if (w.ShowDialog() != DialogResult.OK) {
      return;
    }
    string x = w.FileName;
    Setup.PaintExecutablePath = x;
    // The path is already set in Setup, so a missing key or a failed registry write only loses
    // persistence and is ignored.
    try {
      Microsoft.Win32.RegistryKey y = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\AlneviaDesigner\\", true);
      if (y != null) {  
          y.SetValue("imageEditor", x);
          y.Close();
      }
    }
    catch {   
    }
    UpdateDisplay();
  }
  protected bool CanChooseImageEditor(PanelButton sender) {
    string w = Setup.PaintExecutablePath;
    if (w.EndsWith(".exe") || w.EndsWith(".EXE")) {
      w = w.Substring(0, w.Length - ".exe".Length); //remove ".exe"
    }
    int x = w.LastIndexOf("\\");
    if (x != -1) {
      w = w.Substring(x + 1, w.Length - x - 1);
    }
    x = w.LastIndexOf("/");
    if (x != -1) {
      w = w.Substring(x + 1, w.Length - x - 1);
    }
    this.imageEditorButton.SetCustomText(MenuStrings.Get(108) + w);
    return true;
  }
  protected void CopyTexture(PanelButton sender) {
    this.CaptureTexture(false);
    UpdateDisplay();
  }
}
