/*
 * Builds session files as tagged text in memory, writes each to a uniquely named temp file,
 * replays it through SessionReader, and checks the resulting Model and View state. The small
 * helpers each emit one tagged value. Cmd wraps them with a name and a signature string that has
 * one letter per argument: i int, f float, b bool, F float vector, Y byte vector. Because xUnit
 * makes a new instance for each test and disposes it afterwards, the view rotation saved in the
 * field is put back after every test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Xunit;

public class SessionReaderTests : Designer, IDisposable
{
    // Replaying a shape turns the view; each test gives the view back as it found it.
    private readonly Quaternion savedRotation = View.GetCurrentRotation();

    /// <summary>
    /// savedRotation was captured when this instance was built, which is before the test body
    /// turned the view.
    /// </summary>
    public void Dispose()
    {
        View.SetCurrentRotation(savedRotation);
    }

    private static string I(int v) { return "<INT>" + v + "</INT>"; }

    /// <summary>
    /// The "R" format with invariant culture writes a value that parses back to the same float
    /// under any locale, for example 0.25f as "0.25" and never "0,25".
    /// </summary>
    private static string F(float v) { return "<FLOAT>" + v.ToString("R", CultureInfo.InvariantCulture) + "</FLOAT>"; }

    /// <summary>
    /// Bools are written as the digits 1 and 0.
    /// </summary>
    private static string B(bool v) { return "<BOOL>" + (v ? 1 : 0) + "</BOOL>"; }

    /// <summary>
    /// A float vector starts with its element count, so FV(0.1f, 0.9f, 0.1f) begins with an INT of
    /// 3 followed by three FLOAT tags.
    /// </summary>
    private static string FV(params float[] vs)
    {
        StringBuilder s = new StringBuilder("<FLOAT_VECTOR>" + I(vs.Length));
        foreach (float v in vs) s.Append(F(v));
        return s.Append("</FLOAT_VECTOR>").ToString();
    }

    /// <summary>
    /// The count is in bytes, two hex digits each, so "0A0B" gives a count of 2.
    /// </summary>
    private static string BV(string hex) { return "<BYTE_VECTOR>" + I(hex.Length / 2) + "<BYTES>" + hex + "</BYTES></BYTE_VECTOR>"; }

    private static string Cmd(int id, string signature, params string[] args)
    {
        // Each command ends with a newline.
        return "<COMMAND><NAME>command" + id + "</NAME><SIGNATURE>" + signature + "</SIGNATURE>" + string.Concat(args) + "</COMMAND>\n";
    }

    private static string Shape(float w, float x, float y, float z)
    {
        // Argument order is point count, x vector, y vector, then the rotation as w, x, y, z. The
        // four points trace a square centred on the origin.
        return Cmd(5, "iFFffff", I(4), FV(-0.5f, 0.5f, 0.5f, -0.5f), FV(-0.5f, -0.5f, 0.5f, 0.5f), F(w), F(x), F(y), F(z));
    }

    /// <summary>Replays the commands from a session file; gives the text of the message shown, if any.</summary>
    private static string Replay(string body, bool close = true)
    {
        // When close is false the closing SESSION tag is left off, which simulates a file that
        // stops early.
        string path = TempFile("replay-" + Guid.NewGuid().ToString("N") + ".alnevia", "<SESSION>\n" + body + (close ? "</SESSION>\n" : ""));
        try
        {
            return Message(() => new SessionReader(path, false));
        }
        finally
        {
            // The file is deleted in finally, so it is removed even when the reader throws.
            File.Delete(path);
        }
    }

    [Fact]
    public unsafe void KnownCommandsReplayIntoTheModel()
    {
        string body = Shape(1f, 0f, 0f, 0f)
            + Cmd(1, "")
            + Cmd(5, "iFFffff", I(3), FV(0.1f, 0.9f, 0.1f), FV(0.2f, 0.2f, 0.8f), F(0.7071f), F(0f), F(0.7071f), F(0f))
            + Shape(0.5f, 0.5f, 0.5f, 0.5f)
            + Cmd(4, "i", I(1))
            + Cmd(11, "iii", I(10), I(20), I(30))
            + Cmd(12, "f", F(0.25f))
            + Cmd(13, "f", F(1.5f))
            + Cmd(17, "b", B(true))
            + Cmd(19, "i", I(2));
        // A null result means the replay showed no message.
        Assert.Null(Replay(body));

        // The reset dropped the first shape; the two later ones remain.
        Assert.Equal(2, Model.GetShapeCount());
        // command4 with argument 1 chose shape 1, the three-point one, so the outline and rotation
        // read below belong to it.
        Assert.Equal(1, Model.GetCurrentShape());
        int r, g, b;
        // GetColor writes through pointers, which is why this method is unsafe.
        Model.GetColor(&r, &g, &b);
        Assert.Equal(new[] { 10, 20, 30 }, new[] { r, g, b });
        Assert.Equal(0.25f, Model.GetTranslation());
        Assert.Equal(1.5f, Model.GetSize());
        Assert.True(Model.GetMirror());
        Assert.Equal(2, Model.GetMirrorAxis());

        // Shape 1 carries its own contour and rotation, in the order W X Y Z.
        Assert.Equal(3, Model.GetOutlinePointCount());
        float[] xs = new float[3], ys = new float[3];
        Model.GetOutline(xs, ys);
        Assert.Equal(new[] { 0.1f, 0.9f, 0.1f }, xs);
        Assert.Equal(new[] { 0.2f, 0.2f, 0.8f }, ys);
        float w, x, y, z;
        Model.GetRotation(&w, &x, &y, &z);
        Assert.Equal(new[] { 0.7071f, 0f, 0.7071f, 0f }, new[] { w, x, y, z });

        // The view took the rotation of the last shape added.
        Quaternion q = View.GetCurrentRotation();
        // The view takes the rotation of the last shape added, (0.5, 0.5, 0.5, 0.5), and not the
        // rotation of the current shape.
        Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0.5f }, new[] { q.W, q.X, q.Y, q.Z });
    }

    [Fact]
    public void UnknownCommandIsSkippedByItsSignatureAndReported()
    {
        // Command 99 is unknown and carries one argument of each kind, so the reader has to step
        // over every tagged value, using its signature letter, to reach commands 12 and 19.
        string body = Shape(1f, 0f, 0f, 0f)
            + Cmd(99, "ifbFY", I(7), F(2.5f), B(true), FV(1f, 2f, 3f), BV("0A0B"))
            + Cmd(12, "f", F(0.5f))
            + Cmd(19, "i", I(1));
        // The message shown is MenuStrings entry 80, and the commands after it are still applied.
        Assert.Equal(MenuStrings.Get(80), Replay(body));
        Assert.Equal(1, Model.GetShapeCount());
        Assert.Equal(0.5f, Model.GetTranslation());
        Assert.Equal(1, Model.GetMirrorAxis());
    }

    [Fact]
    public void FileThatBreaksOffKeepsWhatWasReplayed()
    {
        // The text breaks off inside a FLOAT tag and has no SESSION close.
        string body = Shape(1f, 0f, 0f, 0f)
            + Cmd(12, "f", F(0.75f))
            + "<COMMAND><NAME>command13</NAME><SIGNATURE>f</SIGNATURE><FLOAT>2.0</FL";
        Assert.Null(Replay(body, false));
        Assert.Equal(1, Model.GetShapeCount());
        Assert.Equal(0.75f, Model.GetTranslation());
        // Size is still 1 because the broken command13 that would set 2.0 was never applied.
        Assert.Equal(1f, Model.GetSize());
    }

    // Each byte is two uppercase hex digits, mapped from 0..255 onto -1..1.
    [Theory]
    [InlineData("00FF80", -1f, 1f, 0.0039216f)]
    public void ByteVectorHexIsDecodedIntoTheEmbossMap(string hex, params float[] expected)
    {
        // Bytes map as b / 255 * 2 - 1: 0x00 gives -1, 0xFF gives 1, and 0x80 (128) gives 256 /
        // 255 - 1, about 0.0039216.
        Assert.Null(Replay(Shape(1f, 0f, 0f, 0f) + Cmd(37, "iY", I(expected.Length), BV(hex))));
        float[] map = new float[Model.GetEmbossMapWidth() * Model.GetEmbossMapHeight()];
        Assert.True(map.Length > expected.Length);
        Model.GetEmbossMap(map);
        for (int i = 0; i < expected.Length; i++)
        {
            Assert.InRange(map[i], expected[i] - 1e-5f, expected[i] + 1e-5f);
        }
        // The first map cell after the decoded bytes keeps the value 0.
        Assert.Equal(0f, map[expected.Length]);
    }
}
