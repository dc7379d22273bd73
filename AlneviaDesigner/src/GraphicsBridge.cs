/// <summary>
/// Thin pass-through to NativeEngine. Every call that changes engine state also appends one "*" to
/// Marker, so GetText() gives a count of changes since the last ResetState(). Reads, text output
/// and buffer fills leave Marker unchanged.
/// </summary>
internal class GraphicsBridge
{

    /// <summary>
    /// Input event codes handed to the engine. The numbering is not contiguous: 20 to 36 are not
    /// defined here, so do not assume a dense range when looping over them.
    /// </summary>
    public const int Mode1 = 1;

    public const int Mode2 = 2;

    public const int Mode3 = 3;

    public const int Mode4 = 4;

    public const int Mode5 = 5;

    public const int Mode6 = 6;

    public const int Mode7 = 7;

    public const int Mode8 = 8;

    public const int Mode9 = 9;

    public const int Mode10 = 10;

    public const int Mode11 = 11;

    public const int Mode12 = 12;

    public const int Mode13 = 13;

    public const int Mode14 = 14;

    public const int Mode15 = 15;

    public const int Mode16 = 16;

    public const int Mode17 = 17;

    public const int Mode18 = 18;

    public const int Mode19 = 19;

    public const int Mode37 = 37;

    public const int Mode38 = 38;

    public const int Mode39 = 39;

#pragma warning disable 1591
    /// <summary>
    /// The text is wrapped in a StringBuilder so it is marshalled as a writable character buffer
    /// rather than an immutable string. Anything the engine writes into that buffer is not returned
    /// to the caller.
    /// </summary>
    public void SubmitText(string text)
    {
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(text);
        NativeEngine.SubmitText(buffer);
        return;
    }

    public bool IsReady()
    {
        return NativeEngine.IsReady();
    }

    /// <summary>
    /// This clears both Marker and Annotation before telling the engine to reset, so the change
    /// record always starts empty after a reset. For example, SetColor then SetIndex leaves Marker
    /// as "**", and this call brings it back to "".
    /// </summary>
    public void ResetState()
    {
        Marker = "";
        Annotation = "";
        NativeEngine.ResetState();
        return;
    }

    public void Flush()
    {
        NativeEngine.Flush();
        return;
    }

    /// <summary>
    /// Appending "*" records an unsaved change. Setters follow the same pattern, so a new setter
    /// that should mark the scene dirty needs the same line.
    /// </summary>
    public void SetColor(float red, float green, float blue, float alpha)
    {
        Marker += "*";
        NativeEngine.SetColor(red, green, blue, alpha);
        return;
    }

    /// <summary>
    /// The caller must pass four valid, writable float addresses, usually taken from locals inside
    /// a fixed or unsafe block. The engine stores the current RGBA components through them.
    /// </summary>
    public unsafe void GetColor(float* red, float* green, float* blue, float* alpha)
    {
        NativeEngine.GetColor(red, green, blue, alpha);
        return;
    }

    public void MarkBoundary()
    {
        Marker += "*";
        NativeEngine.MarkBoundary();
        return;
    }

    public int GetCount()
    {
        return NativeEngine.GetCount();
    }

    public void SetIndex(int value)
    {
        Marker += "*";
        NativeEngine.SetIndex(value);
        return;
    }

    public int GetIndex()
    {
        return NativeEngine.GetIndex();
    }

    public int GetStatus()
    {
        return NativeEngine.GetStatus();
    }

    public void WriteText(string text, bool primary, bool enabled, string caption)
    {
        NativeEngine.WriteText(text, primary, enabled, caption);
        return;
    }

    public void WriteTextAlternate(string text, bool primary, bool enabled, string caption)
    {
        NativeEngine.WriteTextAlternate(text, primary, enabled, caption);
        return;
    }

    public void WriteStatus(string text, bool enabled)
    {
        NativeEngine.WriteStatus(text, enabled);
        return;
    }

    public void WriteHint(string text)
    {
        NativeEngine.WriteHint(text);
        return;
    }

    public void WriteWarning(string text)
    {
        NativeEngine.WriteWarning(text);
        return;
    }

    public void WriteError(string text)
    {
        NativeEngine.WriteError(text);
        return;
    }

    public void WriteTextWithCaption(string text, bool enabled, string caption)
    {
        NativeEngine.WriteTextWithCaption(text, enabled, caption);
        return;
    }

    public void WriteInfo(string text)
    {
        NativeEngine.WriteInfo(text);
        return;
    }

    public void Trim(string text)
    {
        NativeEngine.Trim(text);
        return;
    }

    public void WriteTextInternal(string text, bool primary, bool enabled, string caption)
    {
        NativeEngine.WriteTextInternal(text, primary, enabled, caption);
        return;
    }

    public void Reset()
    {
        NativeEngine.Reset();
        return;
    }

    public void SetEnabled(bool enabled)
    {
        NativeEngine.SetEnabled(enabled);
        return;
    }

    public int GetDepth()
    {
        return NativeEngine.GetDepth();
    }

    public void FillBuffer(float[] xs, float[] ys, float[] zs, float[] weights)
    {
        NativeEngine.FillBuffer(xs, ys, zs, weights);
        return;
    }

    public void RebuildBuffer()
    {
        NativeEngine.RebuildBuffer();
        return;
    }

    public void DrawQuad(int index, float[] xs, float[] ys, float left, float top, float right, float bottom)
    {
        Marker += "*";
        NativeEngine.DrawQuad(index, xs, ys, left, top, right, bottom);
        return;
    }

    public void MarkSegment()
    {
        Marker += "*";
        NativeEngine.MarkSegment();
        return;
    }

    public int GetScale()
    {
        return NativeEngine.GetScale();
    }

    public void SetScale(int value)
    {
        Marker += "*";
        NativeEngine.SetScale(value);
        return;
    }

    public int GetScaleSetting()
    {
        return NativeEngine.GetScaleSetting();
    }

    public int GetStride()
    {
        return NativeEngine.GetStride();
    }

    public void SetStride(int value)
    {
        Marker += "*";
        NativeEngine.SetStride(value);
        return;
    }

    public int GetOffset()
    {
        return NativeEngine.GetOffset();
    }

    public void SetOffset(int value)
    {
        Marker += "*";
        NativeEngine.SetOffset(value);
        return;
    }

    /// <summary>
    /// This shows a wait cursor on the scene buffer while the engine runs its blocking
    /// ProcessPending, then puts back the cursor that was active before. The cursor is only swapped
    /// and restored when SceneBuffer is non-null, so a missing buffer simply skips both steps.
    /// </summary>
    public void ProcessPending()
    {
        // Initialised to null so the restore step has a defined value. In practice it is only read
        // when SceneBuffer was non-null, in which case it has already been assigned.
        System.Windows.Forms.Cursor previousCursor = null;
        if (Setup.SceneBuffer != null)
        {
            previousCursor = Setup.SceneBuffer.Cursor;
            Setup.SceneBuffer.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }
        // ActiveScene itself is dereferenced without a check, so ActiveScene must exist before
        // this is called. Only statusLine may be null.
        if (Setup.ActiveScene.statusLine != null)
        {
            Setup.ActiveScene.statusLine.SetText(96);
        }
        NativeEngine.ProcessPending();
        if (Setup.SceneBuffer != null)
        {
            Setup.SceneBuffer.Cursor = previousCursor;
        }
        return;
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
        return;
    }

    public void RestoreEnabled()
    {
        NativeEngine.RestoreEnabled();
        return;
    }

    public int GetLimit()
    {
        return NativeEngine.GetLimit();
    }

    public void SetRange(float[] minimum, float[] maximum)
    {
        NativeEngine.SetRange(minimum, maximum);
        return;
    }

    public void Reinitialize()
    {
        NativeEngine.Reinitialize();
        return;
    }

    public void ApplyRange(int index, float[] lower, float[] upper)
    {
        Marker += "*";
        NativeEngine.ApplyRange(index, lower, upper);
        return;
    }

    /// <summary>
    /// The engine fills three ints through these pointers. Use WriteTriple to send values the other
    /// way; only that direction counts as a change.
    /// </summary>
    public unsafe void ReadTriple(int* first, int* second, int* third)
    {
        NativeEngine.ReadTriple(first, second, third);
        return;
    }

    public void WriteTriple(int first, int second, int third)
    {
        Marker += "*";
        NativeEngine.WriteTriple(first, second, third);
        return;
    }

    public float GetWeight()
    {
        return NativeEngine.GetWeight();
    }

    public void SetWeight(float value)
    {
        Marker += "*";
        NativeEngine.SetWeight(value);
        return;
    }

    public float GetAlpha()
    {
        return NativeEngine.GetAlpha();
    }

    public void SetAlpha(float value)
    {
        Marker += "*";
        NativeEngine.SetAlpha(value);
        return;
    }

    public float GetBeta()
    {
        return NativeEngine.GetBeta();
    }

    public void SetBeta(float value)
    {
        Marker += "*";
        NativeEngine.SetBeta(value);
        return;
    }

    public float GetGamma()
    {
        return NativeEngine.GetGamma();
    }

    public void SetGamma(float value)
    {
        Marker += "*";
        NativeEngine.SetGamma(value);
        return;
    }

    public float GetDelta()
    {
        return NativeEngine.GetDelta();
    }

    public void SetDelta(float value)
    {
        Marker += "*";
        NativeEngine.SetDelta(value);
        return;
    }

    public bool GetFlag()
    {
        return NativeEngine.GetFlag();
    }

    public void SetFlag(bool value)
    {
        Marker += "*";
        NativeEngine.SetFlag(value);
        return;
    }

    public float GetRatio()
    {
        return NativeEngine.GetRatio();
    }

    public void SetRatio(float value)
    {
        Marker += "*";
        NativeEngine.SetRatio(value);
        return;
    }

    public int GetLevel()
    {
        return NativeEngine.GetLevel();
    }

    public void SetLevel(int value)
    {
        Marker += "*";
        NativeEngine.SetLevel(value);
        return;
    }

    /// <summary>
    /// All six pointers are passed straight to the engine and must each be valid float addresses.
    /// </summary>
    public unsafe void DrawSprite(float* minX, float* minY, float* minZ, float* maxX, float* maxY, float* maxZ)
    {
        NativeEngine.DrawSprite(minX, minY, minZ, maxX, maxY, maxZ);
        return;
    }

    public string GetVersionString()
    {
        // The engine returns a pointer to an ANSI C string, which is copied into a managed string
        // here. PtrToStringAnsi returns null when the pointer is zero. The native memory is not
        // released on this side.
        return (System.Runtime.InteropServices.Marshal.PtrToStringAnsi(NativeEngine.GetVersionString()));
    }

    public string GetDescription()
    {
        return (System.Runtime.InteropServices.Marshal.PtrToStringAnsi(NativeEngine.GetDescription()));
    }

    public unsafe void Rebuild(float* minX, float* minY, float* minZ, float* maxX, float* maxY, float* maxZ)
    {
        NativeEngine.Rebuild(minX, minY, minZ, maxX, maxY, maxZ);
        return;
    }

    /// <summary>
    /// The grid position (x, y, z) and its dimensions go in by value. The engine writes the
    /// resulting coordinates through resultX and resultY.
    /// </summary>
    public unsafe void DrawGrid(float x, float y, float z, int columns, int rows, int width, int height, int* resultX, int* resultY)
    {
        NativeEngine.DrawGrid(x, y, z, columns, rows, width, height, resultX, resultY);
        return;
    }

    public int GetVertexCount()
    {
        return NativeEngine.GetVertexCount();
    }

    public int GetPixelCount()
    {
        return NativeEngine.GetPixelCount();
    }

    public void SetVertices(float[] values)
    {
        NativeEngine.SetVertices(values);
        return;
    }

    public void UploadPixels(int count, float[] values)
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
        Marker += "*";
        NativeEngine.UploadPixels(count, values);
        return;
    }

    public float GetExposure()
    {
        return NativeEngine.GetExposure();
    }

    public float GetOrigin()
    {
        return NativeEngine.GetOrigin();
    }

    public void SetExposure(float value)
    {
        Marker += "*";
        NativeEngine.SetExposure(value);
        return;
    }

    public void SetOrigin(float value)
    {
        Marker += "*";
        NativeEngine.SetOrigin(value);
        return;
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
    public string GetText()
    {
        return this.Marker;
    }

#pragma warning restore 1591

    /// <summary>
    /// The change record described above. It is appended to by the setters and cleared only by
    /// ResetState().
    /// </summary>
    protected string Marker = "";

    /// <summary>
    /// Cleared by ResetState() together with Marker.
    /// </summary>
    protected string Annotation = "";

}
