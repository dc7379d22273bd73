/// <summary>
/// Thin pass-through to NativeEngine. Every call that changes engine state also appends one "*" to
/// ChangeRecord, so GetChangeRecord() gives a count of changes since the last ResetState(). Reads,
/// text output and buffer fills leave ChangeRecord unchanged.
/// </summary>
internal class GraphicsBridge
{

    /// <summary>
    /// The command numbers of a session file: command N replays the setter named here. The
    /// numbering is not contiguous: 20 to 36 are not defined here, so do not assume a dense range
    /// when looping over them.
    /// </summary>
    public const int CommandResetState = 1;

    public const int CommandSetRotation = 2;

    public const int CommandRemoveGroup = 3;

    public const int CommandSetCurrentShape = 4;

    public const int CommandAddShapeFromOutline = 5;

    public const int CommandRemoveShape = 6;

    public const int CommandSetCurrentGroup = 7;

    public const int CommandSetOperator = 8;

    public const int CommandSetResolution = 9;

    public const int CommandSetOutline = 10;

    public const int CommandSetColor = 11;

    public const int CommandSetTranslation = 12;

    public const int CommandSetSize = 13;

    public const int CommandSetStretching = 14;

    public const int CommandSetXSwivel = 15;

    public const int CommandSetYSwivel = 16;

    public const int CommandSetMirror = 17;

    public const int CommandSetMirrorShift = 18;

    public const int CommandSetMirrorAxis = 19;

    public const int CommandSetEmbossMap = 37;

    public const int CommandSetEmbossFront = 38;

    public const int CommandSetEmbossBack = 39;

#pragma warning disable 1591
    /// <summary>
    /// The text is wrapped in a StringBuilder so it is marshalled as a writable character buffer
    /// rather than an immutable string. Anything the engine writes into that buffer is not returned
    /// to the caller.
    /// </summary>
    public void SetDirectory(string text)
    {
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(text);
        NativeEngine.SetDirectory(buffer);
    }

    public bool IsReady()
    {
        return NativeEngine.IsReady();
    }

    /// <summary>
    /// This clears both ChangeRecord and Annotation before telling the engine to reset, so the
    /// change record always starts empty after a reset. For example, SetRotation then
    /// SetCurrentShape leaves ChangeRecord as "**", and this call brings it back to "".
    /// </summary>
    public void ResetState()
    {
        ChangeRecord = "";
        Annotation = "";
        NativeEngine.ResetState();
    }

    public void Flush()
    {
        NativeEngine.Flush();
    }

    /// <summary>
    /// Appending "*" records an unsaved change. Setters follow the same pattern, so a new setter
    /// that should mark the scene dirty needs the same line.
    /// </summary>
    public void SetRotation(float w, float x, float y, float z)
    {
        ChangeRecord += "*";
        NativeEngine.SetRotation(w, x, y, z);
    }

    /// <summary>
    /// The caller must pass four valid, writable float addresses, usually taken from locals inside
    /// a fixed or unsafe block. The engine stores the current shape's rotation through them.
    /// </summary>
    public unsafe void GetRotation(float* w, float* x, float* y, float* z)
    {
        NativeEngine.GetRotation(w, x, y, z);
    }

    public void RemoveGroup()
    {
        ChangeRecord += "*";
        NativeEngine.RemoveGroup();
    }

    public int GetShapeCount()
    {
        return NativeEngine.GetShapeCount();
    }

    public void SetCurrentShape(int value)
    {
        ChangeRecord += "*";
        NativeEngine.SetCurrentShape(value);
    }

    public int GetCurrentShape()
    {
        return NativeEngine.GetCurrentShape();
    }

    public int GetPendingCount()
    {
        return NativeEngine.GetPendingCount();
    }

    public void WriteText(string text, bool primary, bool enabled, string caption)
    {
        NativeEngine.WriteText(text, primary, enabled, caption);
    }

    public void WriteTextAlternate(string text, bool primary, bool enabled, string caption)
    {
        NativeEngine.WriteTextAlternate(text, primary, enabled, caption);
    }

    public void WriteStatus(string text, bool enabled)
    {
        NativeEngine.WriteStatus(text, enabled);
    }

    public void WriteHint(string text)
    {
        NativeEngine.WriteHint(text);
    }

    public void WriteWarning(string text)
    {
        NativeEngine.WriteWarning(text);
    }

    public void WriteError(string text)
    {
        NativeEngine.WriteError(text);
    }

    public void WriteTextWithCaption(string text, bool enabled, string caption)
    {
        NativeEngine.WriteTextWithCaption(text, enabled, caption);
    }

    public void WriteInfo(string text)
    {
        NativeEngine.WriteInfo(text);
    }

    public void Trim(string text)
    {
        NativeEngine.Trim(text);
    }

    public void WriteTextInternal(string text, bool primary, bool enabled, string caption)
    {
        NativeEngine.WriteTextInternal(text, primary, enabled, caption);
    }

    public void AddGroup()
    {
        NativeEngine.AddGroup();
    }

    public void SetEnabled(bool enabled)
    {
        NativeEngine.SetEnabled(enabled);
    }

    public int GetDepth()
    {
        return NativeEngine.GetDepth();
    }

    public void FillBuffer(float[] xs, float[] ys, float[] zs, float[] weights)
    {
        NativeEngine.FillBuffer(xs, ys, zs, weights);
    }

    public void RebuildBuffer()
    {
        NativeEngine.RebuildBuffer();
    }

    public void AddShapeFromOutline(int count, float[] xs, float[] ys, float w, float x, float y, float z)
    {
        ChangeRecord += "*";
        NativeEngine.AddShapeFromOutline(count, xs, ys, w, x, y, z);
    }

    public void RemoveShape()
    {
        ChangeRecord += "*";
        NativeEngine.RemoveShape();
    }

    public int GetCurrentGroup()
    {
        return NativeEngine.GetCurrentGroup();
    }

    public void SetCurrentGroup(int value)
    {
        ChangeRecord += "*";
        NativeEngine.SetCurrentGroup(value);
    }

    public int GetGroupCount()
    {
        return NativeEngine.GetGroupCount();
    }

    public int GetOperator()
    {
        return NativeEngine.GetOperator();
    }

    public void SetOperator(int value)
    {
        ChangeRecord += "*";
        NativeEngine.SetOperator(value);
    }

    public int GetResolution()
    {
        return NativeEngine.GetResolution();
    }

    public void SetResolution(int value)
    {
        ChangeRecord += "*";
        NativeEngine.SetResolution(value);
    }

    /// <summary>
    /// This shows a wait cursor on the scene buffer while the engine runs its blocking
    /// ProcessPending, then puts back the cursor that was active before. The cursor is only swapped
    /// and restored when Window is non-null, so a missing buffer simply skips both steps.
    /// </summary>
    public void ProcessPending()
    {
        // Initialised to null so the restore step has a defined value. In practice it is only read
        // when Window was non-null, in which case it has already been assigned.
        System.Windows.Forms.Cursor previousCursor = null;
        if (Setup.Window != null)
        {
            previousCursor = Setup.Window.Cursor;
            Setup.Window.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }
        // Panels itself is dereferenced without a check, so Panels must exist before
        // this is called. Only statusLine may be null.
        if (Setup.Panels.statusLine != null)
        {
            Setup.Panels.statusLine.SetText(MenuStrings.MsgMergeWait);
        }
        NativeEngine.ProcessPending();
        if (Setup.Window != null)
        {
            Setup.Window.Cursor = previousCursor;
        }
    }

    public bool IsBusy()
    {
        return NativeEngine.IsBusy();
    }

    /// <summary>
    /// These are output parameters. The engine writes the bounds through the four pointers, so each
    /// must point at writable float storage for the length of the call.
    /// </summary>
    public unsafe void ComputeBounds(float* left, float* top, float* right, float* bottom)
    {
        NativeEngine.ComputeBounds(left, top, right, bottom);
    }

    public void BeginOutlineRead()
    {
        NativeEngine.BeginOutlineRead();
    }

    public int GetOutlinePointCount()
    {
        return NativeEngine.GetOutlinePointCount();
    }

    public void GetOutline(float[] xs, float[] ys)
    {
        NativeEngine.GetOutline(xs, ys);
    }

    public void EndOutlineRead()
    {
        NativeEngine.EndOutlineRead();
    }

    public void SetOutline(int count, float[] xs, float[] ys)
    {
        ChangeRecord += "*";
        NativeEngine.SetOutline(count, xs, ys);
    }

    /// <summary>
    /// The engine fills three ints through these pointers. Use SetColor to send values the other
    /// way; only that direction counts as a change.
    /// </summary>
    public unsafe void GetColor(int* red, int* green, int* blue)
    {
        NativeEngine.GetColor(red, green, blue);
    }

    public void SetColor(int red, int green, int blue)
    {
        ChangeRecord += "*";
        NativeEngine.SetColor(red, green, blue);
    }

    public float GetTranslation()
    {
        return NativeEngine.GetTranslation();
    }

    public void SetTranslation(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetTranslation(value);
    }

    public float GetSize()
    {
        return NativeEngine.GetSize();
    }

    public void SetSize(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetSize(value);
    }

    public float GetStretching()
    {
        return NativeEngine.GetStretching();
    }

    public void SetStretching(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetStretching(value);
    }

    public float GetXSwivel()
    {
        return NativeEngine.GetXSwivel();
    }

    public void SetXSwivel(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetXSwivel(value);
    }

    public float GetYSwivel()
    {
        return NativeEngine.GetYSwivel();
    }

    public void SetYSwivel(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetYSwivel(value);
    }

    public bool GetMirror()
    {
        return NativeEngine.GetMirror();
    }

    public void SetMirror(bool value)
    {
        ChangeRecord += "*";
        NativeEngine.SetMirror(value);
    }

    public float GetMirrorShift()
    {
        return NativeEngine.GetMirrorShift();
    }

    public void SetMirrorShift(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetMirrorShift(value);
    }

    public int GetMirrorAxis()
    {
        return NativeEngine.GetMirrorAxis();
    }

    public void SetMirrorAxis(int value)
    {
        ChangeRecord += "*";
        NativeEngine.SetMirrorAxis(value);
    }

    /// <summary>
    /// All six pointers are passed straight to the engine and must each be valid float addresses.
    /// </summary>
    public unsafe void DrawSprite(float* minX, float* minY, float* minZ, float* maxX, float* maxY, float* maxZ)
    {
        NativeEngine.DrawSprite(minX, minY, minZ, maxX, maxY, maxZ);
    }

    public string GetVersionString()
    {
        // The engine returns a pointer to an ANSI C string, which is copied into a managed string
        // here. PtrToStringAnsi returns null when the pointer is zero. The native memory is not
        // released on this side.
        return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(NativeEngine.GetVersionString());
    }

    public string GetDescription()
    {
        return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(NativeEngine.GetDescription());
    }

    public unsafe void Rebuild(float* minX, float* minY, float* minZ, float* maxX, float* maxY, float* maxZ)
    {
        NativeEngine.Rebuild(minX, minY, minZ, maxX, maxY, maxZ);
    }

    /// <summary>
    /// The grid position (x, y, z) and its dimensions go in by value. The engine writes the
    /// resulting coordinates through resultX and resultY.
    /// </summary>
    public unsafe void DrawGrid(float x, float y, float z, int columns, int rows, int width, int height, int* resultX, int* resultY)
    {
        NativeEngine.DrawGrid(x, y, z, columns, rows, width, height, resultX, resultY);
    }

    public int GetEmbossMapWidth()
    {
        return NativeEngine.GetEmbossMapWidth();
    }

    public int GetEmbossMapHeight()
    {
        return NativeEngine.GetEmbossMapHeight();
    }

    public void GetEmbossMap(float[] values)
    {
        NativeEngine.GetEmbossMap(values);
    }

    public void SetEmbossMap(int count, float[] values)
    {
        // count must not exceed values.Length. Otherwise values[index] throws
        // IndexOutOfRangeException.
        byte[] pixels = new byte[count];
        for (int index = 0; index < count; index++)
        {
            // Maps a value in [-1, 1] to a byte in [0, 255], with rounding. For example, -1 gives
            // 0, 0 gives 128 (127.5 + 0.5 is truncated to 128), and 1 gives 255. Inputs outside
            // [-1, 1] are clamped by the two checks that follow.
            int level = (int)(255f * (values[index] + 1f) / 2f + 0.5);
            if (level < 0)
            {
                level = 0;
            }
            if (level > 255)
            {
                level = 255;
            }
            pixels[index] = (byte)level;
        }
        ChangeRecord += "*";
        NativeEngine.SetEmbossMap(count, values);
    }

    public float GetEmbossFront()
    {
        return NativeEngine.GetEmbossFront();
    }

    public float GetEmbossBack()
    {
        return NativeEngine.GetEmbossBack();
    }

    public void SetEmbossFront(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetEmbossFront(value);
    }

    public void SetEmbossBack(float value)
    {
        ChangeRecord += "*";
        NativeEngine.SetEmbossBack(value);
    }

    public bool IsValid()
    {
        return NativeEngine.IsValid();
    }

    protected string FormatInt(int value)
    {
        return "";
    }

    protected string FormatFloat(float value)
    {
        return "";
    }

    protected string FormatBool(bool value)
    {
        return "";
    }

    protected string FormatFloats(int count, float[] values)
    {
        return "";
    }

    protected string FormatBytes(int count, byte[] values)
    {
        return "";
    }

    protected string FormatLabel(int code, string text)
    {
        return "";
    }

    /// <summary>
    /// Returns the change record: one "*" for each state-changing call since the last ResetState().
    /// An empty string means nothing has changed.
    /// </summary>
    public string GetChangeRecord()
    {
        return this.ChangeRecord;
    }

#pragma warning restore 1591

    /// <summary>
    /// The change record described above. It is appended to by the setters and cleared only by
    /// ResetState().
    /// </summary>
    protected string ChangeRecord = "";

    /// <summary>
    /// Cleared by ResetState() together with ChangeRecord.
    /// </summary>
    protected string Annotation = "";

}
