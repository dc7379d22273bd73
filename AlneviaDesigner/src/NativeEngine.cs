/// <summary>
/// Each member binds by EntryPoint to an export of the same name in libDemoAlneviaDesigner.dll, so
/// renaming a C# member is harmless but changing an EntryPoint string must match the native export
/// exactly. No declaration sets CharSet, CallingConvention or SetLastError, so all use the
/// defaults: ANSI strings, Winapi calling convention (stdcall on 32-bit Windows), and no captured
/// Win32 error code. The DLL is only loaded on the first call, so a missing file or export surfaces
/// then as DllNotFoundException or EntryPointNotFoundException, not at startup.
/// </summary>
internal class NativeEngine {
	/// <summary>
	/// The StringBuilder is handed to the export as a writable character buffer sized by its
	/// Capacity, not its Length, and the text is copied back into the builder when the call
	/// returns. The caller must therefore set Capacity before the call so that it covers whatever
	/// the export writes.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsLwiirNHBbj0AGAz3roO8wqw0rer64Fu9OpFBh4FbwE")]
	public static extern void SetDirectory(System.Text.StringBuilder buffer);

	/// <summary>
	/// Every bool return in this class is marshaled as a 4-byte Win32 BOOL. Any nonzero value from
	/// the export reads as true, and only zero reads as false.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsxy3_36aeAoHmjx6JroO8wqw01zGrbNw7v2jGz16OwE")]
	public static extern bool IsReady();

	/// <summary>
	/// The parameterless void exports here take no arguments and return nothing, so their effect
	/// can be observed only through later calls on other members.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIswl1K6y5544qk8zJED8IskMtcODxpk4DnGu65Br5uL8")]
	public static extern void ResetState();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs6KDO6a_b0BLNokDr6GwcoOf13fw6urx7t11o0f8iwE")]
	public static extern void Flush();

	/// <summary>
	/// The four floats are passed by value in the order w, x, y, z. P/Invoke binds arguments by
	/// position, not by name, so reordering these parameters would silently swap values on the
	/// native side.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375O6a_b2hGrBC6JiCi48rtCuOaiAhcaio0njf8B2p")]
	public static extern bool SetRotation(float w, float x, float y, float z);

	/// <summary>
	/// Each pointer must address writable float storage that stays fixed for the whole call, such
	/// as a stack local taken with &amp; inside an unsafe block. The export writes through these
	/// pointers directly, with no marshaling copy, and the calling project must allow unsafe code.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75O6a_b2hGrBC6JiCi48rtCuOaiAhBaio0njf8B2p")]
	public static extern unsafe bool GetRotation(float* w, float* x, float* y, float* z);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsG7ANqqniMhyrfMnEyEIskMtcOD4MluIt0mOC4nbmdO")]
	public static extern void RemoveGroup();

	/// <summary>
	/// A C# int is always 32 bits, so this return value has the same width in 32-bit and 64-bit
	/// processes.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75LKAzjMD4_j8ei0NBmI_19KFg3zrAlo4dicNreer")]
	public static extern int GetShapeCount();

	/// <summary>
	/// The int argument goes to the export as is, and no range check happens on the managed side.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375O6a_bNAcAyx2kNe8GA9Nd1Bznmgz7GgM0xNz6L4")]
	public static extern void SetCurrentShape(int value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75O6a_bNAcAyx2kNe8GA9ld1Bznmgz7GgM0xNz6L4")]
	public static extern int GetCurrentShape();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy755F6djkA_rLxIoKgJeB0tCuOaiAhBaiwLlijOp8c")]
	public static extern int GetPendingCount();

	/// <summary>
	/// Each bool argument is marshaled as a 4-byte BOOL, so true becomes 1 and false becomes 0.
	/// Each string is copied into a temporary null-terminated ANSI buffer that is freed after the
	/// call, so the export must not keep that pointer. A null string arrives as a null pointer.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIh_EpjAvt_zqG1COwFmvrfHe0c04bj8KqvfxJs0e")]
	public static extern void WriteText(string text, bool firstFlag, bool secondFlag, string extra);

	/// <summary>
	/// This has the same native signature as WriteText, so the same arguments can be passed to
	/// either; only the EntryPoint differs.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIh_Epjhvt_zqG1COwFmvrfH10c04bj8KqvfxJs0e")]
	public static extern void WriteTextAlternate(string text, bool firstFlag, bool secondFlag, string extra);

	/// <summary>
	/// The single bool is still sent as a 4-byte BOOL, so the native parameter must be 32 bits wide
	/// for the string and the flag to line up.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIhndbFc0tatKBpwv6O2qtCuOaiAhcBu_HbO9jxyA")]
	public static extern void WriteStatus(string text, bool secondFlag);

	/// <summary>
	/// Characters in the text with no ANSI mapping are best-fit converted or replaced during
	/// marshaling, so non-ANSI text may not reach the export unchanged.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIhnd4Fc0tatKBpwv6OzftCuOaiAhcBu_HzI9jxyA")]
	public static extern void WriteHint(string text);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIhsqhFc0tatKBpwv6b2ktCuOaiAhcBu_Adq9jxyA")]
	public static extern void WriteWarning(string text);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIhGK4Fc0tatKBpwv6idftCuOaiAhcBu_aoI9jxyA")]
	public static extern void WriteError(string text);

	/// <summary>
	/// The string, bool and string arguments are passed in that order. Both strings follow the same
	/// temporary-buffer lifetime as in WriteText.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIhby5544qk8oam9qIskMtcODc5ixznGu65Br5yej")]
	public static extern void WriteTextWithCaption(string text, bool flag, string extra);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIh766Fc0tatKBpwv6ojBtCuOaiAhcBu_Cl69jxyA")]
	public static extern void WriteInfo(string text);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIhbGnFc0tatKBpwv6AAotCuOaiAhcBu_Gdu9jxyA")]
	public static extern void Trim(string text);

	/// <summary>
	/// The parameter names here differ from WriteText's, but parameter names never reach native
	/// code; only the types and their order matter.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIhnmaDL0h3ck6hGF2aiwGk7KwD4Fu9OpFBx8vmH1")]
	public static extern void WriteTextInternal(string text, bool firstFlag, bool flag, string extra);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3yIh7raat5J7kJgiaqlhqtElMFj_eJCyK9t_2318A3")]
	public static extern void AddGroup();

	/// <summary>
	/// The enabled flag is marshaled as a 4-byte BOOL like the other bool parameters.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3wnAvKBg8gHAJzOiy0IskMtcODcnptKMG1t8yklAzm")]
	public static extern void SetEnabled(bool enabled);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75LKAzjMD4bk8kEBGIskMtcODuM7vH8k1Ok7tF5pO")]
	public static extern int GetDepth();

	/// <summary>
	/// A float[] is blittable, so the marshaler pins each array and passes a pointer to element 0
	/// instead of copying it. Native writes therefore land directly in the managed arrays. No
	/// length travels with the arrays, so each one must already be at least as long as what the
	/// export writes.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75CiznjF3h3ck6hGF0oDsq3MEg74Fu9OpFB0LAmcp")]
	public static extern void FillBuffer(float[] first, float[] second, float[] third, float[] fourth);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsewDCiznjF325fqeproO8wqw0Gesh_xpH2x38s727wE")]
	public static extern void RebuildBuffer();

	/// <summary>
	/// The count is passed separately from xs and ys, so the caller must keep it no larger than the
	/// shorter array. For example, a count of 4 with xs of length 4 and ys of length 3 would let
	/// the export read one float past the end of ys. The trailing four floats have the same w, x,
	/// y, z layout as SetRotation.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsLw3h66AjF_ilxpIcMh4n8GtCuOaiAhruz_0l4CwDaI")]
	public static extern void AddShapeFromOutline(int count, float[] xs, float[] ys, float w, float x, float y, float z);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsG7ANqqy0FMy7LC6JE62npksduaapnhtMpAis_I1uew")]
	public static extern void RemoveShape();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75LKAzjMD4bk87z0NBmI_19KFg3zrAlo4di_DwL5r")]
	public static extern int GetCurrentGroup();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375CizbjNAcAyx2kNe8GA9Nd167188z7GgM0xNz6L4")]
	public static extern void SetCurrentGroup(int value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75CizbjNAcAyx2kNe8GA9ld167188z7GgM0xNz6L4")]
	public static extern int GetGroupCount();

	/// <summary>
	/// Only the int value crosses the boundary here, and nothing in this class gives meaning to
	/// particular numbers.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75rrqwg9gc9NAyyKqyxF3ryBpIpaomzM1OyBwMfcG")]
	public static extern int GetOperator();

	/// <summary>
	/// Any int, including a negative one, is forwarded unchanged because no validation happens
	/// before the call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375rrqwg9gc9NAyyKqynF3ryBpIpaomzM1OyBwFfcG")]
	public static extern void SetOperator(int value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75eJqFj9uahCLldfxat143GO025aeCbqEgiLBNbNI")]
	public static extern int GetResolution();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375eJqFj9uahCLldfxat1j3GO025aeCbqEgiLBNbNI")]
	public static extern void SetResolution(int value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIswBAAK6aFc0tatKBsegB7jmtCuOaiAhe4v9oll9jxyA")]
	public static extern void ProcessPending();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsLcKNdm_avJh3ck6hGFNh360kFFwG4Fu9OpFBhJiNq1")]
	public static extern bool IsBusy();

	/// <summary>
	/// The four outputs follow the same pointer rules as GetRotation: each must address writable
	/// float storage that stays fixed for the duration of the call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75sKzHjMtahCLldfxat143Gr1O5ay6bqEgiLBNbNI")]
	public static extern unsafe void ComputeBounds(float* value0, float* value1, float* value2, float* value3);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs3wnAvvFD9gJmJzOiy0IskMtcODcnptKNc0N8CqlAzm")]
	public static extern void BeginOutlineRead();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75nFrHj9hrh6p2kNe8GA9ld1wqFA4kKt0inxNz6L4")]
	public static extern int GetOutlinePointCount();

	/// <summary>
	/// The xs and ys arrays are pinned and written in place, as in FillBuffer. Their length must be
	/// chosen by the caller before the call, because the signature carries none.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75nFrHj9hh3ck6hGF0oDCtMpEgd4Fu9OpFB0LAJaO")]
	public static extern void GetOutline(float[] xs, float[] ys);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsewDnFrHj9h25fqeproO8wqw0Gesva8mHfc38s727wE")]
	public static extern void EndOutlineRead();

	/// <summary>
	/// The count must not exceed the length of either array, the same rule as AddShapeFromOutline.
	/// A null array would pass a null pointer along with a nonzero count.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375nFrHj9hh3ck6hGF2oDCtMpEgd4Fu9OpFBxLAJaO")]
	public static extern void SetOutline(int count, float[] xs, float[] ys);

	/// <summary>
	/// The three outputs need writable int storage, such as int locals taken with &amp; inside an
	/// unsafe block.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75nFvFe0BLNokDrB1I9dK6n3fw6urx7MAHaf_v9wE")]
	public static extern unsafe void GetColor(int* red, int* green, int* blue);

	/// <summary>
	/// The components are passed by value as full 32-bit ints. The managed side applies no 0–255 or
	/// other range limit.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375nFvFe0BLNokDr71I9dK6n3fw6urx7nAHaf_v9wE")]
	public static extern void SetColor(int red, int green, int blue);

	/// <summary>
	/// The result is a 32-bit float, so a caller holding a double must cast it on the way in to the
	/// matching setter and may lose precision.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy7556zBerochyj4a63y8f8hf9EavnGijLAOhFLDoDo")]
	public static extern float GetTranslation();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs37556zBerochyj4a63y8f8hl9EavnGijLAOhFLDoDo")]
	public static extern void SetTranslation(float value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75Cbz6j0vt_zqG1CJI8lmeOdB0c04bj8KGMLagErO")]
	public static extern float GetSize();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375Cbz6j0vt_zqG1COI8lmeOdB0c04bj8KqMLagErO")]
	public static extern void SetSize(float value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75eIk8j9oFDyx2kNe8GA9ld1kbAe8G04iM0xNz6L4")]
	public static extern float GetStretching();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375eIk8j9oFDyx2kNe8GA9Nd1kbAe8G04iM0xNz6L4")]
	public static extern void SetStretching(float value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75pGoFaevt_zqG1CJI8axAapN0c04bj8KGMLnh0o9")]
	public static extern float GetXSwivel();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375pGoFaevt_zqG1COI8axAapN0c04bj8KqMLnh0o9")]
	public static extern void SetXSwivel(float value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75pGoFagvt_zqG1CJI8axAapC0c04bj8KGMLnh0o9")]
	public static extern float GetYSwivel();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375pGoFagvt_zqG1COI8axAapC0c04bj8KqMLnh0o9")]
	public static extern void SetYSwivel(float value);

	/// <summary>
	/// This is a BOOL return, read as true for any nonzero value like the other bool returns.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75CxAaaM1GlH22kNe8GA9ld16b69AffEupGxNz6L4")]
	public static extern bool GetMirror();

	/// <summary>
	/// The flag is sent as 4-byte BOOL 1 or 0.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375CxAaaM1GlH22kNe8GA9Nd16b69AffEupGxNz6L4")]
	public static extern void SetMirror(bool value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75MGEwjMmylf82kNe8GA9ld1NNxJ4f5nulpxNz6L4")]
	public static extern float GetMirrorShift();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375MGEwjMmylf82kNe8GA9Nd1NNxJ4f5nulpxNz6L4")]
	public static extern void SetMirrorShift(float value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75MGEwjMs_hBLldfxat143GLz_19y5sywgiLBNbNI")]
	public static extern int GetMirrorAxis();

	/// <summary>
	/// The int is forwarded without any check against the set of values the export accepts.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375MGEwjMs_hBLldfxat1j3GLz_19y5sywgiLBNbNI")]
	public static extern void SetMirrorAxis(int value);

	/// <summary>
	/// Six separate float pointers are written. They must be distinct, valid locations, because the
	/// export receives only addresses and no sizes.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75fF6BCHtk7ye2kNe8GA9ld15qh087AAvMzxNz6L4")]
	public static extern unsafe void DrawSprite(float* x1, float* y1, float* z1, float* x2, float* y2, float* z2);

	/// <summary>
	/// The result is returned as IntPtr, so the marshaler neither converts it nor frees it. A
	/// string return type would make the marshaler free the native pointer with CoTaskMemFree.
	/// Reading the text takes Marshal.PtrToStringAnsi or a similar call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75nKqHjmAc9NAyyKqyxF3iwxz3AMomzM1OyBwMfcA")]
	public static extern System.IntPtr GetVersionString();

	/// <summary>
	/// This uses the same IntPtr handling as GetVersionString: the pointer is returned raw, without
	/// conversion or release.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75_3dFemochyj2kNe8GA9ld1aMuHLI0k0MNxNz6L4")]
	public static extern System.IntPtr GetDescription();

	/// <summary>
	/// This has the same six-pointer layout as DrawSprite, and every pointer must address writable
	/// float storage for the call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy758Kv6xzArb1jmabqIskMtcODuM7tHxBxEHmzxjpx")]
	public static extern unsafe void Rebuild(float* x1, float* y1, float* z1, float* x2, float* y2, float* z2);

	/// <summary>
	/// Three floats and four ints go in by value in the declared order. The two int pointers
	/// receive outputs and must address writable int storage.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs37nAbGy0FMyzj8k3bFa4644p3LxGFqEFuMctn7my87")]
	public static extern unsafe void DrawGrid(float x, float y, float z, int first, int second, int third, int fourth, int* firstResult, int* secondResult);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75gddFewmGDH1FFFgIskMtcODuM7ovlcOAhejHtL6")]
	public static extern int GetEmbossMapWidth();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75gddFewmGDHzmNNgiAG_ph1g_zs5olnabo97qdAr")]
	public static extern int GetEmbossMapHeight();

	/// <summary>
	/// The values array is pinned and filled in place. Its length must be set beforehand, since the
	/// export is told no size.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75gddFewmGDHLldfxat143GCie55ByihlgiLBNbNI")]
	public static extern void GetEmbossMap(float[] values);

	/// <summary>
	/// The count is passed apart from the values array, so it must not exceed values.Length or the
	/// export reads beyond the array.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375gddFewmGDHLldfxat1j3GCie55ByihlgiLBNbNI")]
	public static extern void SetEmbossMap(int count, float[] values);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75gddFewJchCBwph08n644p3LxGuql0nsn0IJvnju")]
	public static extern float GetEmbossFront();

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsy75gddFewiGy3jmvFr4AG_ph1g_zs5olnaboc7qDBo")]
	public static extern float GetEmbossBack();

	/// <summary>
	/// The float is passed by value, with no clamping on the managed side.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375gddFewJchCBwph08n644p3LxGFql0nsn0IJvnju")]
	public static extern void SetEmbossFront(float value);

	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIs375gddFewiGy3jmvFr4AG_ph1g_ss5olnaboc7qDBo")]
	public static extern void SetEmbossBack(float value);

	/// <summary>
	/// This is a BOOL return like IsReady, so any nonzero native result reads as true.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_sartbkIsegqNiqGe1GeDqLldfxat10lnhK275p50hIgiLBNbNI")]
	public static extern bool IsValid();

}
