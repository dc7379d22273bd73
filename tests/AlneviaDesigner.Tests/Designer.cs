using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Joins the designer as ImageTools.Main does (Setup, Form5, the bridge over the native stand-in,
/// MainForm.Initialize), once for the whole run, and gives the tests the controls by the names
/// InitializeControls gives them. Each test starts from an empty model.
/// </summary>
public class Designer
{
    static Designer()
    {
        Setup.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        Setup.Window = new Form5();
        Setup.Window.DragDrop += new DragEventHandler(Setup.Window.Form5_DragDrop);
        Setup.Window.DragEnter += new DragEventHandler(Setup.Window.Form5_DragEnter);
        Setup.Window.AllowDrop = true;
        Setup.graphicsBridge.SetDirectory(Setup.InstallDirectory);
        Setup.Window.KeyDown += new KeyEventHandler(Setup.Window.Form5_KeyDown);
        Setup.Window.KeyPreview = true;
        Setup.Panels = new MainForm();
        Setup.Panels.Initialize();
        Setup.Window.ClientSize = new System.Drawing.Size(800, 600);
        Setup.Window.Show();
        Application.DoEvents();
    }

    public Designer()
    {
        Reset();
    }

    /// <summary>The "new" job: an empty model, nothing drawn, default view.</summary>
    public static void Reset()
    {
        MenuStrings.French = false;
        Click("newButton");
        Setup.Preview.SetDrawState(0);
        PageTab.ActiveSlider = null;
    }

    internal static MainForm Panels { get { return Setup.Panels; } }
    internal static GraphicsBridge Model { get { return Setup.graphicsBridge; } }
    internal static AlneviaPreviewControl View { get { return Setup.Preview; } }

    public static T Field<T>(string name)
    {
        return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Panels);
    }

    internal static PanelButton Button(string name) { return Field<PanelButton>(name); }
    internal static PageTab Slider(string name) { return Field<PageTab>(name); }

    /// <summary>Whether the panels show the button as enabled after a display update.</summary>
    public static bool Enabled(string name)
    {
        Panels.UpdateDisplay();
        return Field<PanelWidget>(name).IsEnabled;
    }

    /// <summary>A click on the button's label, the way PanelButton hooks it.</summary>
    public static void Click(string name)
    {
        PanelButton button = Button(name);
        typeof(PanelButton).GetMethod("OnLabelClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { button.Label, EventArgs.Empty });
    }

    /// <summary>Moves the slider's track to the value, which raises its Scroll as a drag does.</summary>
    public static void Move(string name, float value)
    {
        Slider(name).SetScaledValue(value);
    }

    public static void Mouse(string kind, MouseButtons button, int x, int y)
    {
        MethodInfo m = typeof(AlneviaPreviewControl).GetMethod("HandleMouse" + kind, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(object), typeof(MouseEventArgs) }, null);
        m.Invoke(View, new object[] { View, new MouseEventArgs(button, 1, x, y, 0) });
    }

    /// <summary>A left drag on the 3D view along a square: the outline becomes a shape.</summary>
    public static void DrawSquare(int left, int top, int size)
    {
        Mouse("Down", MouseButtons.Left, left, top);
        Mouse("Move", MouseButtons.Left, left + size, top);
        Mouse("Move", MouseButtons.Left, left + size, top + size);
        Mouse("Move", MouseButtons.Left, left, top + size);
        Mouse("Up", MouseButtons.Left, left, top);
    }

    public static void Key(Keys key)
    {
        Setup.Window.Form5_KeyDown(Setup.Window, new KeyEventArgs(key));
    }

    /// <summary>
    /// Runs the action and closes the message box it shows, giving back its text (null when none
    /// was shown).
    /// </summary>
    public static string Message(Action action)
    {
        string text = null;
        Timer timer = new Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form != Setup.Window && form.Visible)
                {
                    FieldInfo f = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    text = f != null ? (string)f.GetValue(form) : form.Text;
                    form.Close();
                    return;
                }
            }
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            timer.Stop();
        }
        return text;
    }

    internal static Quaternion Turn(float degrees, float x, float y, float z)
    {
        return new Quaternion(degrees, new Vector3(x, y, z));
    }

    internal static void AssertRotation(Quaternion expected, Quaternion actual)
    {
        string text = actual.W + " " + actual.X + " " + actual.Y + " " + actual.Z;
        Assert.True(Math.Abs(expected.W - actual.W) < 1e-3, text);
        Assert.True(Math.Abs(expected.X - actual.X) < 1e-3, text);
        Assert.True(Math.Abs(expected.Y - actual.Y) < 1e-3, text);
        Assert.True(Math.Abs(expected.Z - actual.Z) < 1e-3, text);
    }

    public static string TempFile(string name, string content)
    {
        string path = Path.Combine(Path.GetTempPath(), name);
        File.WriteAllText(path, content);
        return path;
    }
}
