/*
 * Drives the main form's contour, mirror-shift and emboss controls. The Can* checks read state
 * from graphicsBridge and Preview to decide enablement, and they also push current values into
 * sliders and captions as a side effect. EditMap round-trips the emboss map through a temporary
 * 24-bit BMP. It writes samples in [-1, 1] as gray 0 to 255, minimizes the window while an
 * external editor runs, then reads the gray levels back into [-1, 1] and hands them to
 * SetEmbossMap. The emboss front and back sliders map positions 0 to 8 onto offsets in steps of
 * 0.0125 centred on zero.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

internal partial class MainForm
{
    protected bool CanChangeMirrorShift(PageTab tab)
    {
        // Refreshes the displayed value even when the slider ends up disabled.
        this.mirrorShift.SetScaledValue(Setup.graphicsBridge.GetMirrorShift());
        bool enabled = true;
        // The slider is disabled while a contour is being sketched, when there is no shape or no
        // current shape, without a mirror axis, or while the view is being dragged.
        enabled = enabled && !(Setup.Preview.GetDrawState() == 2);
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && this.mirrorAxis.GetValue() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        return enabled;
    }

    public void ModifyContour(PanelButton label)
    {
        // The active slider is cleared before the view, and the panels are refreshed last so that
        // they reflect both.
        this.ClearActiveSlider();
        Setup.Preview.ToggleOutlineMode();
        this.UpdateDisplay();
    }

    /// <summary>
    /// The button is enabled only with at least one shape, a current shape and no drag in progress.
    /// </summary>
    public bool CanModifyContour(PanelButton label)
    {
        bool enabled = true;
        enabled = enabled && Setup.graphicsBridge.GetShapeCount() != 0;
        enabled = enabled && Setup.graphicsBridge.GetCurrentShape() != 0;
        enabled = enabled && !Setup.Preview.IsInteracting();
        // The caption follows the contour state whether or not the button is enabled.
        if (Setup.Preview.GetDrawState() == 2)
        {
            // Draw state 2 is the contour-sketching state, so the same button then ends the
            // modification that ModifyContour started.
            this.modifyContourButton.SetMessageId(MenuStrings.CmdFinishModification);
        }
        else
        {
            this.modifyContourButton.SetMessageId(MenuStrings.CmdModifyContour);
        }

        return enabled;
    }

    protected unsafe void EditMap(PanelButton label)
    {
        Random random = new System.Random();
        // The random number 0 to 9999 is zero-padded to four digits (42 becomes "0042") to build a
        // temp file name.
        int number = random.Next() % 10000;
        string suffix = "" + number;
        while (suffix.Length < 4)
        {
            suffix = "0" + suffix;
        }

        string tempPath = Setup.InstallDirectory + "Temp\\temp" + suffix + ".bmp";
        try
        {
            // Any leftover file with the same name is removed first, and a failed delete is
            // ignored.
            File.Delete(tempPath);
        }
        catch
        {
        }

        int width = Setup.graphicsBridge.GetEmbossMapWidth();
        int height = Setup.graphicsBridge.GetEmbossMapHeight();
        // An emboss map with zero width or height has nothing to edit, so nothing happens.
        if (width * height == 0)
        {
            return;
        }

        Bitmap bitmap = new Bitmap(width, height);
        float[] map = new float[width * height];
        Setup.graphicsBridge.GetEmbossMap(map);
        System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
        // Pre-fills the locked pixel bytes with mid gray before each sample is written over them.
        for (int i = 0; i < width * height * 3; i++)
        {
            ((byte*) data.Scan0)[i] = 128;
        }

        for (int row = 0; row < height; row++)
        {
            for (int column = 0; column < width; column++)
            {
                // Maps a sample from [-1, 1] to a rounded gray level. For example, -1 gives 0, 0
                // gives 127.5 and rounds to 128, and 1 gives 255. Bitmap rows are written
                // bottom-up, so map row 0 lands on the image's last row.
                float value = map[((row * width) + column)];
                value++;
                value /= 2f;
                value *= 255f;
                int level = (int) (0.5 + value);
                if (level < 0)
                {
                    level = 0;
                }

                if (level > 255)
                {
                    level = 255;
                }

                ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 0] = (byte) level;
                ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 1] = (byte) level;
                ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 2] = (byte) level;
                // Samples at or above 1 or below -1 are painted with blue 0, green 128 and red 255
                // instead of gray, so out-of-range areas stand out in the editor.
                if (value >= 255f || value < 0f)
                {
                    ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 0] = 0;
                    ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 1] = 128;
                    ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 2] = 255;
                }
            }
        }

        bitmap.UnlockBits(data);
        try
        {
            bitmap.Save(tempPath, ImageFormat.Bmp);
        }
        catch
        {
            MessageBox.Show(MenuStrings.Get(MenuStrings.MsgWriteError));
            return;
        }

        bool startFailed = false;
        Process process = null;
        try
        {
            // Launches the configured paint program with the quoted path. If it throws, the file
            // is opened through the shell instead.
            process = Process.Start(Setup.PaintExecutablePath, '"' + tempPath + '"');
        }
        catch
        {
            startFailed = true;
            process = null;
        }

        try
        {
            if (startFailed)
            {
                // If this fallback also fails, the user is told, the temp file is removed and the
                // method stops with the map unchanged.
                process = Process.Start(tempPath);
            }
        }
        catch
        {
            MessageBox.Show(MenuStrings.Get(MenuStrings.MsgImageEditorError));
            bitmap = null;
            try
            {
                System.IO.File.Delete(tempPath);
            }
            catch
            {
            }

            this.UpdateDisplay();
            return;
        }

        // When no process object is returned, there is nothing to wait for and the file is read
        // back at once.
        if (process != null)
        {
            // WaitForExit blocks the UI thread until the editor closes. The window is minimized
            // meanwhile and comes back maximized.
            Setup.Window.WindowState = FormWindowState.Minimized;
            process.WaitForExit();
            Setup.Window.WindowState = FormWindowState.Maximized;
        }

        try
        {
            bitmap = new Bitmap(tempPath);
        }
        catch
        {
            MessageBox.Show(MenuStrings.Get(MenuStrings.MsgWriteError));
            return;
        }

        // An image resized in the editor cannot map back onto the emboss grid, so the edit is
        // discarded and the temp file deleted.
        if (bitmap.Width != width || bitmap.Height != height)
        {
            bitmap.Dispose();
            bitmap = null;
            try
            {
                File.Delete(tempPath);
            }
            catch
            {
            }

            return;
        }

        // Locking as Format24bppRgb converts whatever format the editor saved into the same byte
        // layout used for writing.
        data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
        for (int row = 0; row < height; row++)
        {
            for (int column = 0; column < width; column++)
            {
                // The row flip matches the write loop, so each pixel returns to the sample it came
                // from.
                int blue = ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 0];
                int green = ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 1];
                int red = ((byte*) data.Scan0)[((height - row - 1) * data.Stride) + (column * 3) + 2];
                // Averages the three channels and maps 0 to 255 back to [-1, 1]. For example, gray
                // 128 gives about 0.0039, and 255 gives 1.
                float value = (blue + green + red) / 3f;
                value /= 255f;
                value *= 2f;
                value--;
                map[(row * width) + column] = value;
            }
        }

        bitmap.UnlockBits(data);
        // The map is handed back with its element count, width times height.
        Setup.graphicsBridge.SetEmbossMap(width * height, map);
        bitmap.Dispose();
        bitmap = null;
        try
        {
            System.IO.File.Delete(tempPath);
        }
        catch
        {
        }

        this.UpdateDisplay();
    }

    protected bool CanEditMap(PanelButton label)
    {
        return false;
    }

    protected void OnEmbossFrontChanged(PageTab tab)
    {
        // The cursor change is skipped when Setup.Window is null, so the preview refresh can run
        // without a window.
        int sliderValue = this.embossFront.GetValue();
        Cursor previousCursor = null;
        if (Setup.Window != null)
        {
            previousCursor = Setup.Window.Cursor;
            Setup.Window.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }

        // Slider position 0 gives -0.05, 4 gives 0 and 8 gives 0.05.
        Setup.graphicsBridge.SetEmbossFront((sliderValue - 4) * 0.0125f);
        Setup.Preview.Refresh();
        if (Setup.Window != null)
        {
            Setup.Window.Cursor = previousCursor;
        }
    }

    protected bool CanChangeEmbossFront(PageTab tab)
    {
        // Inverts the slider mapping with rounding. For example, 0.03 gives 2.4 plus 4, which is
        // 6.4 and rounds to 6. The result is clamped to the slider range 0 to 8.
        float position = Setup.graphicsBridge.GetEmbossFront();
        position /= 0.0125f;
        position += 4;
        position = (int) (0.5f + position);
        if ((int) position < 0)
        {
            position = 0f;
        }

        if ((int) position > 8)
        {
            position = 8f;
        }

        this.embossFront.SetScaledValue(position);
        // The slider value is refreshed before the enable result is computed, whatever that result
        // is.
        return this.CanEditMap(null) && !Setup.graphicsBridge.IsBusy();
    }

    protected void OnEmbossBackChanged(PageTab tab)
    {
        int sliderValue = this.embossBack.GetValue();
        Cursor previousCursor = null;
        if (Setup.Window != null)
        {
            previousCursor = Setup.Window.Cursor;
            Setup.Window.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }

        // Uses the same mapping as the front slider: (position - 4) * 0.0125.
        Setup.graphicsBridge.SetEmbossBack((sliderValue - 4) * 0.0125f);
        Setup.Preview.Refresh();
        if (Setup.Window != null)
        {
            Setup.Window.Cursor = previousCursor;
        }
    }

    protected bool CanChangeEmbossBack(PageTab tab)
    {
        // Mirrors CanChangeEmbossFront for the back offset, using the same rounding and the same
        // clamp to 0 to 8.
        float position = Setup.graphicsBridge.GetEmbossBack();
        position /= 0.0125f;
        position += 4;
        position = (int) (0.5f + position);
        if ((int) position < 0)
        {
            position = 0f;
        }

        if ((int) position > 8)
        {
            position = 8f;
        }

        this.embossBack.SetScaledValue(position);
        return this.CanEditMap(null) && !Setup.graphicsBridge.IsBusy();
    }
}
