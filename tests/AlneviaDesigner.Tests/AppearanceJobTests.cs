/*
 * Drives the appearance controls through the Designer base's helpers (Click, Move, Enabled,
 * Message, DrawSquare) against the shared View and Panels. It checks captions, enabled states and
 * the view fields they change. Slider labels come from SliderControl's private labelText by
 * reflection. Tests that change shared state put it back in finally blocks, so later tests start
 * from the same view.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The appearance group: style list, the texture buttons, anaglyphic with its sliders, draw box.
/// </summary>
public class AppearanceJobTests : Designer
{
    private static string SliderLabel(string name)
    {
        // GetField returns null if labelText is renamed, and the GetValue call then throws
        // NullReferenceException.
        FieldInfo f = typeof(SliderControl).GetField("labelText", BindingFlags.Instance | BindingFlags.NonPublic);
        return (string)f.GetValue(Slider(name).slider);
    }

    private static string Caption(string name)
    {
        // Captions are set during the display update, so updating first makes the caption match
        // the last click.
        Panels.UpdateDisplay();
        return Button(name).Label.Text;
    }

    private static void LeaveAnaglyphic()
    {
        // Restores every anaglyph field these tests change, including drawBox, which
        // DrawBox_TogglesTheBoxWhileAnaglyphic clears.
        View.anaglyphEnabled = false;
        View.drawBox = true;
        View.anaglyphOffset = 2.5f;
        View.anaglyphFocus = 0.0375f;
        View.aperture = 1f;
        Panels.UpdateDisplay();
    }

    [Fact]
    public void StyleList_IsDisabledAndNamesTheViewsStyle()
    {
        string[] names = { "classic", "envmap", "cartoon", "textured", "wire frame" };
        try
        {
            for (int style = 0; style < names.Length; style++)
            {
                // The list index is the style number, so style 3 must read "textured" and the list
                // must stay disabled for each style.
                View.SetLanguage(style);
                Assert.False(Enabled("styleList"));
                Assert.Equal(names[style], SliderLabel("styleList"));
            }
        }
        finally
        {
            View.SetLanguage(0);
        }
    }

    [Fact]
    public void EditTexture_SavesASnapshotAndOpensItInTheEditor()
    {
        string editor = Setup.PaintExecutablePath;
        string baseName = Path.Combine(Path.GetTempPath(), "alnevia_edit_texture");
        string file = baseName + "_front_alnevia.jpg";
        // The file is deleted first so that the later File.Exists assertion proves this run wrote
        // it.
        File.Delete(file);
        // The button is disabled with no shape drawn, so the square must come before the click.
        Assert.False(Enabled("editTextureButton"));
        DrawSquare(100, 100, 120);
        try
        {
            // /bin/true exits at once with success, so the click runs its launch path without
            // opening an editor.
            Setup.PaintExecutablePath = "/bin/true";
            Setup.DocumentPath = baseName;
            View.snapshotBitmap = null;

            string text = Message(() => Click("editTextureButton"));

            Assert.Equal(MenuStrings.Get(119), text);
            Assert.NotNull(View.snapshotBitmap);
            // The snapshot is 512 × 512 pixels regardless of the control's size.
            Assert.Equal(512, View.snapshotBitmap.Width);
            Assert.Equal(512, View.snapshotBitmap.Height);
            Assert.True(File.Exists(file));
        }
        finally
        {
            Setup.PaintExecutablePath = editor;
            File.Delete(file);
        }
    }

    [Fact]
    public void CopyTexture_PutsTheSnapshotOnTheClipboard()
    {
        // Text replaces any image on the clipboard, so the ContainsImage assertion after the click
        // can only pass because the copy put one there.
        Clipboard.SetText("no image");
        Assert.False(Clipboard.ContainsImage());
        DrawSquare(100, 100, 120);
        View.snapshotBitmap = null;

        Click("copyTextureButton");

        Assert.NotNull(View.snapshotBitmap);
        Assert.True(Clipboard.ContainsImage());
    }

    [Fact]
    public void PasteTexture_WithoutAnImageOnTheClipboard_SaysSo()
    {
        Clipboard.SetText("no image");

        string text = Message(() => Click("pasteTextureButton"));

        Assert.Equal(MenuStrings.Get(133), text);
    }

    [Fact]
    public void Anaglyphic_TogglesTheStereoViewAndEnablesItsSliders()
    {
        DrawSquare(100, 100, 120);
        // The three stereo sliders are offered only while anaglyphic.
        Assert.False(Enabled("anaglyphOffset") || Enabled("anaglyphFocus") || Enabled("aperture"));
        try
        {
            Click("anaglyphButton");
            Assert.True(View.anaglyphEnabled);
            Assert.Equal("finish anaglyphic", Caption("anaglyphButton"));
            Assert.True(Enabled("anaglyphOffset") && Enabled("anaglyphFocus") && Enabled("aperture"));
            // while anaglyphic, the texture can be neither loaded, copied nor pasted
            Assert.False(Enabled("loadTextureButton") || Enabled("copyTextureButton") || Enabled("pasteTextureButton"));

            Move("anaglyphOffset", 1.5f);
            Move("anaglyphFocus", 0.05f);
            Move("aperture", 0.6f);
            Assert.Equal(1.5, View.anaglyphOffset, 0.02);
            Assert.Equal(0.05, View.anaglyphFocus, 0.001);
            Assert.Equal(0.6, View.aperture, 0.01);

            Click("anaglyphButton");
            Assert.False(View.anaglyphEnabled);
            Assert.Equal("anaglyphic", Caption("anaglyphButton"));
            Assert.False(Enabled("anaglyphOffset") || Enabled("anaglyphFocus") || Enabled("aperture"));
        }
        finally
        {
            // Runs even when an assertion fails, so stereo is never left on for the next test.
            LeaveAnaglyphic();
        }
    }

    [Fact]
    public void DrawBox_TogglesTheBoxWhileAnaglyphic()
    {
        DrawSquare(100, 100, 120);
        // The box button is offered only while anaglyphic.
        Assert.False(Enabled("drawBoxButton"));
        try
        {
            Click("anaglyphButton");
            Assert.True(Enabled("drawBoxButton"));
            // Entering anaglyphic finds drawBox true, and each click flips both the flag and the
            // caption.
            Assert.True(View.drawBox);
            Assert.Equal("remove box", Caption("drawBoxButton"));

            Click("drawBoxButton");
            Assert.False(View.drawBox);
            Assert.Equal("draw box", Caption("drawBoxButton"));

            Click("drawBoxButton");
            Assert.True(View.drawBox);
            Assert.Equal("remove box", Caption("drawBoxButton"));
        }
        finally
        {
            LeaveAnaglyphic();
        }
    }
}
