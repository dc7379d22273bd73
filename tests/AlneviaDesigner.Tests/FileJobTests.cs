/*
 * Drives the file panel of the running designer: each test starts from the empty model Reset
 * leaves, clicks buttons by field name, drops files on Form5 through OpenDroppedFile, and reads
 * back shape counts, the window title and slider labels. Design files are written as a SESSION of
 * command5 entries built by Square, each in a fresh temp folder, so that loading one replays its
 * outlines as shapes. Clicks that raise a dialog are wrapped in Message, which closes the dialog
 * and returns its text; this is how the save, export and quit prompts are checked.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Xunit;

/// <summary>The file panel: new, load, save, export, editor, language, help and about.</summary>
public class FileJobTests : Designer
{
    /// <summary>
    /// Text of the dialog that save, save as and export raise, compared against what Message
    /// returns.
    /// </summary>
    const string Notice = "Sorry, this feature is not available in this version.";

    private static string Folder()
    {
        // A GUID per call gives every written design or image its own folder, so names such as
        // "box.alnevia" never clash between tests or runs.
        string dir = Path.Combine(Path.GetTempPath(), "alnevia-file-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>One command5 (AddShapeFromOutline): a square outline of four points with the rotation 1 0 0 0.</summary>
    private static string Square(float left, float bottom, float size)
    {
        // Corners go counter-clockwise from the bottom-left: for left -0.8, bottom -0.8 and size
        // 0.5 they are (-0.8,-0.8), (-0.3,-0.8), (-0.3,-0.3) and (-0.8,-0.3).
        float[] xs = { left, left + size, left + size, left };
        float[] ys = { bottom, bottom, bottom + size, bottom + size };
        string xv = "<FLOAT_VECTOR><INT>4</INT>", yv = "<FLOAT_VECTOR><INT>4</INT>";
        for (int i = 0; i < 4; i++)
        {
            // Invariant culture keeps the decimal point a dot, so -0.8 is written "-0.8" and not
            // "-0,8" under a comma locale.
            xv += "<FLOAT>" + xs[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + "</FLOAT>";
            yv += "<FLOAT>" + ys[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + "</FLOAT>";
        }
        // The point count 4 comes before the two vectors, each of which carries its own count; the
        // four trailing floats are the rotation.
        return "<COMMAND><NAME>command5</NAME><SIGNATURE>iFFffff</SIGNATURE><INT>4</INT>" + xv + "</FLOAT_VECTOR>" + yv
            + "</FLOAT_VECTOR><FLOAT>1</FLOAT><FLOAT>0</FLOAT><FLOAT>0</FLOAT><FLOAT>0</FLOAT></COMMAND>";
    }

    private static string WriteDesign(string name)
    {
        string path = Path.Combine(Folder(), name + ".alnevia");
        // Two separate squares, so a load yields exactly two shapes, with the second one current.
        File.WriteAllText(path, "<SESSION>" + Square(-0.8f, -0.8f, 0.5f) + Square(0.2f, 0.2f, 0.5f) + "</SESSION>");
        return path;
    }

    private static string SliderText(string name)
    {
        // UpdateDisplay refreshes the labels first, so the text read matches the present model and
        // language.
        Panels.UpdateDisplay();
        // labelText is private to SliderControl and is reached through the PageTab's slider field.
        return (string)typeof(SliderControl).GetField("labelText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Slider(name).slider);
    }

    [Fact]
    public void New_empties_the_model_and_names_the_document_noName()
    {
        // The load gives two shapes and the drag adds a third, so the check for 3 proves there is
        // something for new to clear.
        Setup.Window.OpenDroppedFile(WriteDesign("before"));
        DrawSquare(60, 60, 120);
        Assert.Equal(3, Model.GetShapeCount());

        Click("newButton");

        Assert.Equal(0, Model.GetShapeCount());
        // With no shapes, the current index drops to 0 and the title falls back to noName.
        Assert.Equal(0, Model.GetCurrentShape());
        Assert.Equal("noName.alnevia - Alnevia Designer", Setup.Window.Text);
    }

    [Fact]
    public void Load_of_an_alnevia_file_replays_its_shapes_and_names_the_title()
    {
        DrawSquare(60, 60, 120);

        // A load replaces the model rather than adding to it, so the drawn shape is gone and only
        // the file's two shapes remain.
        Setup.Window.OpenDroppedFile(WriteDesign("box"));

        Assert.Equal(2, Model.GetShapeCount());
        // The last replayed shape is current, giving index 2 of 2, which the currentShape slider
        // also reports.
        Assert.Equal(2, Model.GetCurrentShape());
        // The current shape's outline holds the four points of its square.
        Assert.Equal(4, Model.GetOutlinePointCount());
        Assert.Equal("box.alnevia - Alnevia Designer", Setup.Window.Text);
        Assert.Equal("current shape 2/2", SliderText("currentShape"));
    }

    [Fact]
    public void Load_of_an_image_shows_it_as_backdrop()
    {
        string path = Path.Combine(Folder(), "backdrop.png");
        using (Bitmap bitmap = new Bitmap(8, 8))
        {
            bitmap.Save(path, ImageFormat.Png);
        }

        // A .png file goes to the view as a backdrop instead of being replayed, and the view then
        // reports mode 3.
        Setup.Window.OpenDroppedFile(path);

        Assert.Equal(path, View.GetImagePath());
        Assert.Equal(3, View.GetViewMode());
    }

    [Fact]
    public void Save_save_as_and_export_show_the_demo_notice_once_allowed()
    {
        // On an empty model nothing can be saved or exported.
        Assert.False(Enabled("saveButton"));
        Assert.False(Enabled("saveAsButton"));
        Assert.False(Enabled("exportButton"));

        DrawSquare(60, 60, 120);
        // A design that was drawn but never loaded has no file name, so plain save stays off while
        // save as and export turn on.
        Assert.False(Enabled("saveButton"));
        Assert.True(Enabled("saveAsButton"));
        Assert.True(Enabled("exportButton"));
        // Message closes the dialog so that the click can return, and it hands back the dialog's
        // text.
        Assert.Equal(Notice, Message(() => Click("saveAsButton")));
        Assert.Equal(Notice, Message(() => Click("exportButton")));

        // Loading a named file gives save a target, which enables it.
        Setup.Window.OpenDroppedFile(WriteDesign("named"));
        Assert.True(Enabled("saveButton"));
        Assert.Equal(Notice, Message(() => Click("saveButton")));
    }

    [Fact]
    public void Export_slider_names_the_format()
    {
        // The slider starts at position 0; positions 3 and 10 show the labels as stored.
        Assert.Equal("VRML 1 (.wrl)", SliderText("exportFormat"));

        Move("exportFormat", 3);
        Assert.Equal("OFF (.off)", SliderText("exportFormat"));

        Move("exportFormat", 10);
        Assert.Equal("Sketckup", SliderText("exportFormat"));
    }

    [Fact]
    public void Editor_caption_names_the_chosen_program()
    {
        // PaintExecutablePath is static on Setup and shared by every test, so the old value is put
        // back in finally.
        string before = Setup.PaintExecutablePath;
        try
        {
            Setup.PaintExecutablePath = @"C:\Tools\kolourpaint.exe";
            Assert.True(Enabled("imageEditorButton"));
            // The caption is "editor: " followed by the file name without its folder or extension,
            // and this holds for both backslash and slash paths.
            Assert.Equal("editor: kolourpaint", Button("imageEditorButton").Label.Text);

            Setup.PaintExecutablePath = "/usr/bin/gimp";
            // Changing the path does not relabel the button by itself; UpdateDisplay does.
            Panels.UpdateDisplay();
            Assert.Equal("editor: gimp", Button("imageEditorButton").Label.Text);
        }
        finally
        {
            Setup.PaintExecutablePath = before;
        }
    }

    [Fact]
    public void Language_switches_every_text_and_the_title()
    {
        try
        {
            // One click switches every label, the slider text and the title to French.
            Click("languageButton");
            Assert.True(MenuStrings.French);
            Assert.Equal("sansNom.alnevia - Alnevia Designer", Setup.Window.Text);
            Assert.Equal("nouveau", Button("newButton").Label.Text);
            Assert.Equal("langage : français", Button("languageButton").Label.Text);
            Assert.Equal("forme en cours 0/0", SliderText("currentShape"));

            // A second click switches them back to English.
            Click("languageButton");
            Assert.False(MenuStrings.French);
            Assert.Equal("noName.alnevia - Alnevia Designer", Setup.Window.Text);
            Assert.Equal("new", Button("newButton").Label.Text);
            Assert.Equal("language: english", Button("languageButton").Label.Text);
        }
        finally
        {
            // Restores English even when an assertion fails before the second click.
            MenuStrings.French = false;
        }
    }

    [Fact]
    public void Help_and_about_hand_over_their_pages_and_quit_is_offered()
    {
        // Help and about need these pages under the install directory, which the static
        // constructor set to the test binaries' folder.
        Assert.True(File.Exists(Setup.InstallDirectory + "Doc/helpAlnevia.html"));
        Assert.True(File.Exists(Setup.InstallDirectory + "Doc/informationAlnevia.html"));
        Assert.True(Enabled("helpPageButton"));
        Assert.True(Enabled("aboutPageButton"));
        Assert.True(Enabled("quitButton"));

        // These clicks only have to run without throwing; nothing is checked after them.
        Click("helpPageButton");
        Click("aboutPageButton");

        // With a drawn shape, quit asks first; closing the question keeps the designer open.
        DrawSquare(60, 60, 120);
        // With unsaved work, quit asks this question; Message closes it without an answer.
        Assert.Equal("Do you want to save before leaving?", Message(() => Click("quitButton")));
        // Closing the question leaves the window up and the shape still in the model.
        Assert.True(Setup.Window.Visible);
        Assert.Equal(1, Model.GetShapeCount());
    }
}
