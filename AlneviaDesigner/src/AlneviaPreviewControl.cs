/*
 * Renders an interactive OpenGL preview inside a Windows Forms control and turns mouse strokes
 * into shapes that are handed to Setup.graphicsBridge. Camera state (a rotation quaternion, zoom
 * and pan offset) and texture-readiness flags live in fields. The public setters, ResetView and
 * SetImagePath change those fields, and the next glDraw reads them, rebuilding any texture whose
 * flag is false. glDraw runs one of two passes. The full pass draws RenderScene output, optional
 * red and blue anaglyph passes, a small inset view and pixel marks; during a left drag, after two
 * frames, a lighter pass draws only DrawPreviewModel. Releasing the left button resamples the
 * collected outline to roughly 64 points and submits it, while ToggleOutlineMode moves into and
 * out of a sketching state whose points go to SetOutline. A pending snapshot makes glDraw render
 * 512 by 512 with a default camera, copy the pixels into snapshotBitmap, spread colour into
 * near-black pixels, and then repaint normally.
 */
using CsGL.OpenGL;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class AlneviaPreviewControl : CsGL.OpenGL.OpenGLControl {
    public const int RenderModeMono = 0;
    public const int RenderModeLeft = 1;
    public const int RenderModeRight = 2;
    public const int ToolNone = 0;
    public const int ToolPan = 1;
    public const int ToolZoom = 2;
    public const int ToolRotate = 3;
    public const int ToolSelect = 4;
    /// <summary>
    /// Values held in drawState. StateNone is forced whenever the bridge holds no shapes,
    /// StateSketching is the state ToggleOutlineMode enters, and StateReady is set after an outline
    /// is submitted. StateDone and StateReady are both 1, so a test against one also matches the
    /// other.
    /// </summary>
    private const int StateDone = 1;
    private const int StateSketching = 2;
    private const int StateReady = 1;
    private const int StateNone = 0;
    /// <summary>
    /// Texture sizes written by LoadTexturePixels, which sets every width and height pair to 512
    /// before it reads any pixels.
    /// </summary>
    private int overlayWidth;
    private int overlayHeight;
    private int markerWidth;
    private int markerHeight;
    private int envMapWidth;
    private int envMapHeight;
    private int logoWidth;
    private int logoHeight;
    private int cartoonWidth;
    private int cartoonHeight;

    [DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_jaOk7iwwjGt4GkzNcxFEcFhNiisLF4sChd5EwpEaA01dsCjN1v")]
    public static extern void NativeSetViewState(int drawState, bool anaglyphEnabled, bool snapshotRequested, int viewMode, float panX, float panY, float panZ, float zoom);

    /// <summary>
    /// The three results come back through the float pointers, so a caller needs an unsafe block
    /// and the addresses of locals; the bool return is separate from those outputs.
    /// </summary>
    [DllImport("libDemoAlneviaDesigner.dll", EntryPoint = "_E7KEqNtKxneHGCu3Kf01HEkFfysqt2n9fEDgn5nAEF1Iv0HOwd")]
    public static extern unsafe bool NativeUnproject(float originX, float originY, float originZ, float scale, float directionX, float directionY, float directionZ, int x, int y, float rotationW, float rotationX, float rotationY, float rotationZ, int width, int height, bool anaglyph, float* resultX, float* resultY, float* resultZ);

    /// <summary>
    /// Camera orientation. glDraw saves it, swaps in a fresh Quaternion during a snapshot and
    /// restores it afterwards. Both glDraw and ResetView force it to identity whenever the bridge
    /// has no shapes, and a left-button release passes its four components along with each new
    /// outline.
    /// </summary>
    public Quaternion rotation = new Quaternion();
    private float zoom = 1f;
    private Vector3 panOffset = new Vector3();
    /// <summary>
    /// Current sketching state, one of the State constants. It changes only through SetDrawState,
    /// and glDraw reads it to decide whether to draw the pick marker and the inset view.
    /// </summary>
    private int drawState = 0;
    /// <summary>
    /// Set from outside to request a capture. The next glDraw consumes it: it fills snapshotBitmap,
    /// clears the flag and repaints once more.
    /// </summary>
    public bool snapshotRequested = false;
    public bool anaglyphEnabled = false;
    public float anaglyphOffset = 2.5f;
    public float anaglyphFocus = 0.0375f;
    public float aperture = 1f;
    public bool drawBox = true;
    private bool isDrawing = false;
    public bool isPanning = false;
    /// <summary>
    /// While this is false, glDraw builds the env map, logo and cartoon textures and then sets it,
    /// so those three are loaded on the first paint.
    /// </summary>
    private bool texturesPrepared = false;
    /// <summary>
    /// SetImagePath clears both flags, and so does ResetView when reloadTextures is true. The next
    /// glDraw then reloads the marker texture and the overlay texture, the overlay with the current
    /// pan and zoom applied.
    /// </summary>
    public bool overlayPrepared = false;
    public bool markerPrepared = false;
    /// <summary>
    /// The 512 by 512 image shared by the overlay and marker loaders. While it is non-null both
    /// loaders reuse it instead of reading the file, which is why SetImagePath sets it to null.
    /// </summary>
    public Bitmap loadedBitmap = null;
    public string imagePath = null;
    private int viewMode = 2;
    public bool needsRedraw = true;
    /// <summary>
    /// Outline points in control pixel coordinates, stored as Vector3 with z set to 0. They are
    /// cleared when a freehand stroke starts, after a stroke is submitted, and when
    /// ToggleOutlineMode leaves sketching.
    /// </summary>
    private ArrayList outlinePoints = new ArrayList();
    private int highlightIndex = -1;
    /// <summary>
    /// Id of the compiled ground-grid display list; -1 means no list exists yet.
    /// </summary>
    private int gridDisplayList = -1;
    /// <summary>
    /// Normal-mode clear colour. The inset uses it as its fill, and the horizon uses it as the
    /// colour at the top edge of its band.
    /// </summary>
    private float backgroundR = 0.95f;
    private float backgroundG = 0.95f;
    private float backgroundB = 1f;
    /// <summary>
    /// Horizon band colour, used at its lower edge and for the strip below it.
    /// </summary>
    private float horizonR = 0.8f;
    private float horizonG = 0.8f;
    private float horizonB = 0.9f;
    /// <summary>
    /// The light colour is the top of beveled grid tiles; the dark colour is their border and the
    /// whole of each flat tile.
    /// </summary>
    private float tileLightR = 0.8f;
    private float tileLightG = 0.8f;
    private float tileLightB = 0.8f;
    private float tileDarkR = 0.7f;
    private float tileDarkG = 0.7f;
    private float tileDarkB = 0.7f;
    /// <summary>
    /// Drag start values, recorded when the right button goes down: the press position and a copy
    /// of the rotation at that moment.
    /// </summary>
    private Quaternion dragStartRotation = new Quaternion();
    private float dragStartX = 0f;
    private float dragStartY = 0f;
    /// <summary>
    /// Last pointer position from a button event, in control pixels with y counted down from the
    /// top. ToggleOutlineMode sets mouseX to -1, which keeps the inset view hidden until mouseX is
    /// set again.
    /// </summary>
    public int mouseX = 0;
    public int mouseY = 0;
    /// <summary>
    /// Centre of the pick marker, with the origin at the top left; -1 in either coordinate hides
    /// the marker. Both are reset on a sketching press and in ToggleOutlineMode.
    /// </summary>
    public int pickX = -1;
    public int pickY = -1;
    private int lastOutlineIndex = -1;
    /// <summary>
    /// Counts full-pass frames since the last left press. glDraw keeps drawing the full scene while
    /// this is below 2, even during a drag.
    /// </summary>
    private int interactionFrameCount = 0;
    public Bitmap snapshotBitmap = null;
    /// <summary>
    /// RGBA upload buffers. Each is allocated as 1024 * 1024 bytes on first use, which equals 512 *
    /// 512 * 4, exactly one 512 by 512 RGBA image.
    /// </summary>
    private byte[] overlayPixels = null;
    private byte[] markerPixels = null;
    private byte[] envMapPixels = null;
    private byte[] logoPixels = null;
    private byte[] cartoonPixels = null;
    /// <summary>
    /// File names are read from Setup when the control is constructed, then prefixed with
    /// Setup.InstallDirectory at load time.
    /// </summary>
    private string envMapFileName = Setup.EnvMapFileName;
    private string logoFileName = Setup.LogoFileName;
    private string cartoonFileName = Setup.CartoonFileName;
    /// <summary>
    /// Texture names are held in one-element arrays because glGenTextures fills an array. Each
    /// stays null until its Prepare method runs, so calling a Bind method before that throws
    /// NullReferenceException.
    /// </summary>
    private uint[] overlayTexture = null;
    private uint[] markerTexture = null;
    private uint[] envMapTexture = null;
    private uint[] cartoonTexture = null;
    private uint[] logoTexture = null;

    public AlneviaPreviewControl() {
        MouseDown += new MouseEventHandler(HandleMouseDown);
        MouseUp += new MouseEventHandler(HandleMouseUp);
        MouseMove += new MouseEventHandler(HandleMouseMove);
    }

    /// <summary>
    /// Nulling loadedBitmap is what forces the new file to be read, since both loaders reuse a
    /// non-null cache. Clearing the two flags makes the next glDraw rebuild the marker and overlay
    /// textures from it.
    /// </summary>
    public void SetImagePath(string path) {
        imagePath = path;
        loadedBitmap = null;
        overlayPrepared = false;
        markerPrepared = false;
        needsRedraw = true;
    }

    public string GetImagePath() {
        return imagePath;
    }

    /// <summary>
    /// True while the left button (drawing) or the right button (panning) is held down.
    /// </summary>
    public bool IsInteracting() {
        return isDrawing || isPanning;
    }

    /// <summary>
    /// Equal values return early; otherwise the code is stored and nothing else happens, not even a
    /// redraw request.
    /// </summary>
    public void SetViewMode(int mode) {
        if (viewMode == mode) {
            return;
        }
        viewMode = mode;
    }

    public int GetViewMode() {
        return viewMode;
    }

    /// <summary>
    /// Components are compared exactly, so a value that differs only by float rounding counts as a
    /// change. The field keeps its own Quaternion object, and Assign updates that object from
    /// value.
    /// </summary>
    public void SetCurrentRotation(Quaternion value) {
        if (value.W == rotation.W && value.X == rotation.X && value.Y == rotation.Y && value.Z == rotation.Z) {
            return;
        }
        rotation.Assign(value);
    }

    /// <summary>
    /// Returns a new Quaternion filled by Assign, so the caller gets an object separate from the
    /// field.
    /// </summary>
    public Quaternion GetCurrentRotation() {
        Quaternion w = new Quaternion();
        w.Assign(rotation);
        return w;
    }

    public void SetZoom(float value) {
        if (zoom == value) {
            return;
        }
        zoom = value;
    }

    /// <summary>
    /// Zoom is stored as a float and widened to double on return.
    /// </summary>
    public double GetZoom() {
        return zoom;
    }

    /// <summary>
    /// Same exact-compare-then-Assign pattern as SetCurrentRotation, applied to the pan offset.
    /// </summary>
    public void SetPanOffset(Vector3 value) {
        if (value.X == panOffset.X && value.Y == panOffset.Y && value.Z == panOffset.Z) {
            return;
        }
        panOffset.Assign(value);
    }

    public Vector3 GetPanOffset() {
        Vector3 w = new Vector3();
        w.Assign(panOffset);
        return w;
    }

    public int GetDrawState() {
        return drawState;
    }

    /// <summary>
    /// Even when resetCamera is false, the rotation goes back to identity if the bridge has no
    /// shapes. reloadTextures only marks the overlay and marker textures for rebuild; the env map,
    /// logo and cartoon textures are left as they are. needsRedraw is always set and the panels are
    /// always asked to refresh.
    /// </summary>
    public void ResetView(bool resetCamera, bool reloadTextures, bool clearOutline) {
        if (Setup.graphicsBridge.GetShapeCount() == 0) {
            rotation.SetIdentity();
        }
        if (resetCamera) {
            zoom = 1f;
            panOffset.Assign(0f, 0f, 0f);
            rotation.SetIdentity();
        }
        if (reloadTextures) {
            overlayPrepared = false;
            markerPrepared = false;
        }
        needsRedraw = true;
        if (clearOutline) {
            outlinePoints.Clear();
        }
        Setup.Panels.RefreshView();
    }

    /// <summary>
    /// Paints one frame. It chooses between the full pass and the light drag pass, and in snapshot
    /// mode it also captures and post-processes a 512 by 512 image before calling itself once more
    /// for a normal frame.
    /// </summary>
    public override unsafe void glDraw() {
        GL.glHint(CsGL.OpenGL.OpenGL.GL_PERSPECTIVE_CORRECTION_HINT, CsGL.OpenGL.OpenGL.GL_NICEST);
        GL.glHint(CsGL.OpenGL.OpenGL.GL_POLYGON_SMOOTH_HINT, CsGL.OpenGL.OpenGL.GL_NICEST);
        // The camera is saved so a snapshot can render with a default Quaternion, zero pan and
        // zoom 1. The saved values are written back before the pixels are read, whichever branch
        // ran.
        Quaternion savedRotation = new Quaternion();
        savedRotation.Assign(rotation);
        float savedZoom = zoom;
        Vector3 savedPan = new Vector3();
        savedPan.Assign(panOffset);
        if (snapshotRequested) {
            rotation.Assign(new Quaternion());
            panOffset.Assign(new Vector3());
            zoom = 1f;
        }
        // Textures are prepared in a fixed order: env map, logo and cartoon, then marker before
        // overlay. So when both image flags are false, the marker load reads the file into
        // loadedBitmap and the overlay load reuses that bitmap.
        if (!texturesPrepared) {
            PrepareEnvMapTexture();
            PrepareLogoTexture();
            PrepareCartoonTexture();
            texturesPrepared = true;
        }
        if (!markerPrepared) {
            PrepareMarkerTexture();
            markerPrepared = true;
        }
        if (!overlayPrepared) {
            PrepareOverlayTexture();
            overlayPrepared = true;
        }
        // With no shapes the camera is straightened and the state drops to StateNone, which also
        // hides the pick marker and the inset view for this frame.
        if (Setup.graphicsBridge.GetShapeCount() == 0) {
            rotation.SetIdentity();
            SetDrawState(StateNone);
        }
        // In snapshot mode the colour buffer is cleared before the viewport shrinks, because
        // glClear ignores the viewport and so clears the whole window. The image is then rendered
        // into the bottom-left 512 by 512 pixels, which glReadPixels reads later.
        if (!snapshotRequested) {
            GL.glViewport(0, 0, Width, Height);
        }
        else {
            GL.glClear(CsGL.OpenGL.OpenGL.GL_COLOR_BUFFER_BIT);
            GL.glViewport(0, 0, 512, 512);
        }
        // Takes the full pass when the left button is up, while sketching, or for the first two
        // frames after a left press. For example, after a freehand press frames 0 and 1 are full,
        // and from frame 2 onward the else branch draws only the preview model.
        if (!isDrawing || drawState == StateSketching || interactionFrameCount < 2) {
            // Clear colour is the background colour in normal mode, dark gray 0.1 in anaglyph
            // mode, and black for a snapshot. That black is what the later fill step treats as
            // empty, since it looks for pixels with every channel at or below 10.
            if (!anaglyphEnabled && !snapshotRequested) {
                GL.glClearColor(backgroundR, backgroundG, backgroundB, 0f);
            }
            else if (anaglyphEnabled) {
                GL.glClearColor(0.1f, 0.1f, 0.1f, 0f);
            }
            else {
                GL.glClearColor(0f, 0f, 0f, 0f);
            }
            GL.glClear(CsGL.OpenGL.OpenGL.GL_COLOR_BUFFER_BIT | CsGL.OpenGL.OpenGL.GL_DEPTH_BUFFER_BIT);
            // The first RenderScene writes only the red channel. Depth is then cleared so the
            // second view is not hidden by the first view's depth values, and the second view,
            // with its third argument true, writes only blue. The mask is reset afterwards so that
            // later clears and drawing reach every channel.
            if (anaglyphEnabled) {
                GL.glColorMask(1, 0, 0, 0);
                RenderScene(true, false, false);
                GL.glClear(CsGL.OpenGL.OpenGL.GL_DEPTH_BUFFER_BIT);
                GL.glColorMask(0, 0, 1, 0);
                RenderScene(true, false, true);
                GL.glColorMask(1, 1, 1, 1);
            }
            else {
                RenderScene(true, false, false);
            }
            if (drawState == StateSketching) {
                DrawPickMarker(pickX, pickY);
            }
            // Pointer tests for the two inset positions, with y measured upward from the bottom
            // edge as Height - 1 - mouseY. With Width 800 and Height 600, the first is true for x
            // from 648 to 792 and y from 24 to 168; the second for x from 24 to 168 and y from 448
            // to 592.
            bool hideTopRight = mouseX >= Width - 128 - 16 - 8 && Height - 1 - mouseY >= 24 && mouseX <= Width - 128 - 16 - 8 + 128 + 16 && !(Height - 1 - mouseY > 168);
            bool hideBottomLeft = mouseX >= 24 && Height - 1 - mouseY >= Height - 128 - 16 - 8 && mouseX <= 168 && !(Height - 1 - mouseY > Height - 128 - 16 - 8 + 128 + 16);
            if (hideTopRight) {
                if (hideBottomLeft) {
                    hideTopRight = hideBottomLeft = true;
                }
            }
            // In a window narrower or shorter than 384 pixels no inset is drawn at all.
            if (Width < 384 || Height < 384) {
                hideTopRight = hideBottomLeft = true;
            }
            // While a RotaryKnob is being dragged, the first inset position is shown wherever the
            // pointer is and the second is suppressed.
            if (RotaryKnob.s_IsDragging) {
                hideTopRight = false;
                hideBottomLeft = true;
            }
            // An inset is drawn only in normal mode with at least one shape, a draw state other
            // than StateNone and mouseX not -1. The first position is used unless the pointer
            // covers it, then the second unless that one is covered as well.
            if (!anaglyphEnabled && !snapshotRequested) {
                if (Setup.graphicsBridge.GetShapeCount() != 0 && drawState != StateNone && !hideTopRight && mouseX != -1) {
                    // DrawInsetFrame paints a 144-pixel black square 8 pixels in from the right
                    // and bottom edges, then leaves the viewport on its inner 128-pixel square
                    // (144 - 2 * 8). RenderScene draws there with its first argument false and its
                    // second true only while sketching.
                    DrawInsetFrame(Width - 128 - 16 - 8, 8, 144, 144);
                    if (!anaglyphEnabled) {
                        RenderScene(false, drawState == StateSketching, false);
                    }
                    // DrawCornerMark counts y from the top, and a raster y of k lands in row k -
                    // 1. So Height - 143 hits row Height - 144, the inner square's top row, whose
                    // bottom-up rows run from 16 to 143. The left mark starts at the inner left
                    // column, Width - 144, and the right mark ends at Width - 20 + 3 = Width - 17,
                    // the inner square's last column.
                    DrawCornerMark(Width - 128 - 16 - 8 + 8, Height - 1 - 128 - 16 - 16 - 8 + 2 + 8 + 16, true);
                    DrawCornerMark(Width - 128 - 16 - 8 + 8 + 124, Height - 1 - 128 - 16 - 16 - 8 + 2 + 8 + 16, false);
                }
                else if (Setup.graphicsBridge.GetShapeCount() != 0 && drawState != StateNone && !hideBottomLeft && mouseX != -1) {
                    DrawInsetFrame(8, Height - 128 - 16 - 8, 144, 144);
                    if (!anaglyphEnabled) {
                        RenderScene(false, drawState == StateSketching, false);
                    }
                    // Here y works out to Height - 1 - (Height - 24) - 8 + 2 = 17, which lands in
                    // row 16, the inner square's top row. Columns 16 and 140 + 3 = 143 are that
                    // square's first and last columns.
                    DrawCornerMark(16, Height - 1 - (Height - 128 - 16 - 8 + 128) - 8 + 2, true);
                    DrawCornerMark(140, Height - 1 - (Height - 128 - 16 - 8 + 128) - 8 + 2, false);
                }
            }
            if (!snapshotRequested) {
                // y 1 lands in the window's top row, so these marks sit at the top-left corner
                // and, spanning Width - 4 to Width - 1, at the top-right corner. They are left out
                // of snapshots.
                DrawCornerMark(0, 1, true);
                DrawCornerMark(Width - 4, 1, false);
            }
            interactionFrameCount++;
        }
        else {
            // Light pass used during a freehand drag: a fixed orthographic box from -1 to 1 with
            // depth -4 to 4, the model pushed 3 units along z, and the rotation applied as an axis
            // and angle taken from the quaternion.
            GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
            GL.glLoadIdentity();
            GL.glOrtho(-1d, 1d, -1d, 1d, -4d, 4d);
            GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
            GL.glLoadIdentity();
            GL.glTranslatef(0.0f, 0.0f, 3.0f);
            Vector3 rotAxis = new Vector3();
            float angle = rotation.GetAngle(rotAxis);
            GL.glRotated(angle, rotAxis.X, rotAxis.Y, rotAxis.Z);
            if (!anaglyphEnabled && !snapshotRequested) {
                DrawPreviewModel();
            }
        }
        // The camera is restored before the snapshot read-back, so snapshotBitmap is the only
        // lasting result of the default-camera render.
        rotation.Assign(savedRotation);
        panOffset.Assign(savedPan);
        zoom = savedZoom;
        if (snapshotRequested) {
            // 786432 bytes is 512 * 512 * 3, one RGB byte triple per pixel of the 512 by 512
            // snapshot region.
            byte[] data = new byte[786432];
            CsGL.OpenGL.GL.glReadPixels(0, 0, 512, 512, CsGL.OpenGL.OpenGL.GL_RGB, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, data);
            snapshotBitmap = new Bitmap(512, 512);
            System.Drawing.Imaging.BitmapData resultBits = snapshotBitmap.LockBits(new System.Drawing.Rectangle(0, 0, 512, 512), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            byte* ptr = ((byte*)resultBits.Scan0.ToPointer());
            // OpenGL returns rows bottom-up and the bitmap stores them top-down, so bitmap row y
            // takes GL row 511 - y. Channels are written in reverse order to match the blue,
            // green, red byte order of Format24bppRgb. The running pointer assumes a row stride of
            // exactly 1536 bytes, which holds because 512 * 3 is a multiple of 4.
            for (int y = 0; y < 512; y++) {
                for (int x = 0; x < 512; x++) {
                    *ptr = data[(511 - y) * (3 * 512) + x * 3 + 2];
                    ptr++;
                    *ptr = data[(511 - y) * (3 * 512) + x * 3 + 1];
                    ptr++;
                    *ptr = data[(511 - y) * (3 * 512) + x * 3 + 0];
                    ptr++;
                }
            }
            // Four passes grow non-dark colour into near-black pixels. Even passes scan rows and
            // columns forward and look at the neighbour at +1; odd passes scan backward from 510
            // and look at -1. Indices run from 1 to 510, so every neighbour stays inside 0 to 511.
            for (int i = 0; i < 4; i++) {
                int jOffset = 1;
                if (i % 2 == 1) {
                    jOffset = -1;
                }
                for (int j = 1; j < 511; j++) {
                    int jActual = j;
                    if (jOffset == -1) {
                        jActual = 511 - j;
                    }
                    for (int a = 1; a < 511; a++) {
                        int aActual = a;
                        if (jOffset == -1) {
                            aActual = 511 - a;
                        }
                        byte* p = ((byte*)resultBits.Scan0.ToPointer());
                        byte r = 0;
                        byte g = 0;
                        byte b = 0;
                        // These bytes are in blue, green, red memory order, but the dark test uses
                        // the same threshold for every channel, so the order does not change the
                        // result.
                        r = p[(jActual) * (3 * 512) + aActual * 3];
                        g = p[(jActual) * (3 * 512) + aActual * 3 + 1];
                        b = p[(jActual) * (3 * 512) + aActual * 3 + 2];
                        // A pixel counts as empty when all three bytes are 10 or less. It is then
                        // checked against its horizontal, vertical and diagonal neighbours in that
                        // order, and each non-dark neighbour overwrites it, so the diagonal wins
                        // when all three qualify.
                        if (r <= 10 && g <= 10 && b <= 10) {
                            int iNext = aActual;
                            int jNext = jActual;
                            byte rNext = 0;
                            byte gNext = 0;
                            byte bNext = 0;
                            // Each neighbour lies ahead in the scan direction and has not been
                            // visited in this pass, so within a single pass colour spreads by one
                            // pixel only. Over four passes that is at most two pixels in each
                            // direction.
                            iNext = aActual + jOffset;
                            jNext = jActual;
                            rNext = p[(jNext) * (3 * 512) + iNext * 3];
                            gNext = p[(jNext) * (3 * 512) + iNext * 3 + 1];
                            bNext = p[(jNext) * (3 * 512) + iNext * 3 + 2];
                            if (rNext > 10 || gNext > 10 || bNext > 10) {
                                p[(jActual) * (3 * 512) + aActual * 3] = p[(jNext) * (3 * 512) + iNext * 3];
                                p[(jActual) * (3 * 512) + aActual * 3 + 1] = p[(jNext) * (3 * 512) + iNext * 3 + 1];
                                p[(jActual) * (3 * 512) + aActual * 3 + 2] = p[(jNext) * (3 * 512) + iNext * 3 + 2];
                            }
                            iNext = aActual;
                            jNext = jActual + jOffset;
                            rNext = p[(jNext) * (3 * 512) + iNext * 3];
                            gNext = p[(jNext) * (3 * 512) + iNext * 3 + 1];
                            bNext = p[(jNext) * (3 * 512) + iNext * 3 + 2];
                            if (rNext > 10 || gNext > 10 || bNext > 10) {
                                p[(jActual) * (3 * 512) + aActual * 3] = p[(jNext) * (3 * 512) + iNext * 3];
                                p[(jActual) * (3 * 512) + aActual * 3 + 1] = p[(jNext) * (3 * 512) + iNext * 3 + 1];
                                p[(jActual) * (3 * 512) + aActual * 3 + 2] = p[(jNext) * (3 * 512) + iNext * 3 + 2];
                            }
                            iNext = aActual + jOffset;
                            jNext = jActual + jOffset;
                            rNext = p[(jNext) * (3 * 512) + iNext * 3];
                            gNext = p[(jNext) * (3 * 512) + iNext * 3 + 1];
                            bNext = p[(jNext) * (3 * 512) + iNext * 3 + 2];
                            if (rNext > 10 || gNext > 10 || bNext > 10) {
                                p[(jActual) * (3 * 512) + aActual * 3] = p[(jNext) * (3 * 512) + iNext * 3];
                                p[(jActual) * (3 * 512) + aActual * 3 + 1] = p[(jNext) * (3 * 512) + iNext * 3 + 1];
                                p[(jActual) * (3 * 512) + aActual * 3 + 2] = p[(jNext) * (3 * 512) + iNext * 3 + 2];
                            }
                        }
                    }
                }
            }
            snapshotBitmap.UnlockBits(resultBits);
            // The flag is cleared before the nested glDraw, so the nested call takes the normal
            // path, restores the full-window viewport and redraws the control; the recursion goes
            // only one level deep.
            snapshotRequested = false;
            needsRedraw = true;
            glDraw();
        }
    }

    /// <summary>
    /// Sets up two positional lights (w = 1), one at (-10, 10, 10) and one at (10, 10, -10), with
    /// identical dim ambient and full white diffuse and specular. OpenGL transforms light positions
    /// by the modelview matrix current at this call, so where the lights end up depends on when
    /// this runs.
    /// </summary>
    private void SetupLights() {
        float[] position0 = new float[] { -10.0f, 10.0f, 10.0f, 1.0f };
        float[] position1 = new float[] { 10.0f, 10.0f, -10.0f, 1.0f };
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT0, CsGL.OpenGL.OpenGL.GL_POSITION, position0);
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT1, CsGL.OpenGL.OpenGL.GL_POSITION, position1);
        float[] light0_Ambient = new float[] { 0.1f, 0.1f, 0.1f, 1.0f };
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT0, CsGL.OpenGL.OpenGL.GL_AMBIENT, light0_Ambient);
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT1, CsGL.OpenGL.OpenGL.GL_AMBIENT, light0_Ambient);
        float[] light1_Diffuse = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT0, CsGL.OpenGL.OpenGL.GL_DIFFUSE, light1_Diffuse);
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT1, CsGL.OpenGL.OpenGL.GL_DIFFUSE, light1_Diffuse);
        float[] light1_Specular = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT0, CsGL.OpenGL.OpenGL.GL_SPECULAR, light1_Specular);
        GL.glLightfv(CsGL.OpenGL.OpenGL.GL_LIGHT1, CsGL.OpenGL.OpenGL.GL_SPECULAR, light1_Specular);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_LIGHT0);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_LIGHT1);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
    }

    /// <summary>
    /// Draws the horizon and grid unlit and untextured before SetupLights turns lighting on. The
    /// grid is drawn with depth testing off, which also skips depth writes, so nothing drawn later
    /// is hidden behind the grid.
    /// </summary>
    private void DrawEnvironment() {
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
        DrawHorizon();
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_CULL_FACE);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        DrawGroundGrid();
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_CULL_FACE);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_CULL_FACE);
        DrawBackdrop();
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_CULL_FACE);
        SetupLights();
    }

    /// <summary>
    /// Draws a black square over the full rectangle, then fills the same rectangle shrunk by 8
    /// pixels on each side with the background colour. The viewport is left on that inner
    /// rectangle, with depth testing enabled, for the caller to render into. Depth is cleared
    /// across the whole window each time, because glClear ignores the viewport.
    /// </summary>
    private void DrawInsetFrame(int x, int y, int width, int height) {
        GL.glViewport(0, 0, Width, Height);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glClear(CsGL.OpenGL.OpenGL.GL_DEPTH_BUFFER_BIT);
        GL.glViewport(x, y, width, height);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_CULL_FACE);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glLoadIdentity();
        GL.glOrtho(0f, 1f, 0f, 1f, -1f, 1f);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glLoadIdentity();
        GL.glColor3f(0.0f, 0.0f, 0.0f);
        GL.glBegin(CsGL.OpenGL.OpenGL.GL_QUADS);
        GL.glVertex3f(0.0f, 0.0f, 0.0f);
        GL.glVertex3f(1.0f, 0.0f, 0.0f);
        GL.glVertex3f(1.0f, 1.0f, 0.0f);
        GL.glVertex3f(0.0f, 1.0f, 0.0f);
        GL.glEnd();
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glClear(CsGL.OpenGL.OpenGL.GL_DEPTH_BUFFER_BIT);
        GL.glViewport(x + 8, y + 8, width - 16, height - 16);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_CULL_FACE);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glLoadIdentity();
        GL.glOrtho(0f, 1f, 0f, 1f, -1f, 1f);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glLoadIdentity();
        GL.glColor3f(backgroundR, backgroundG, backgroundB);
        GL.glBegin(CsGL.OpenGL.OpenGL.GL_QUADS);
        GL.glVertex3f(0.0f, 0.0f, 0.0f);
        GL.glVertex3f(1.0f, 0.0f, 0.0f);
        GL.glVertex3f(1.0f, 1.0f, 0.0f);
        GL.glVertex3f(0.0f, 1.0f, 0.0f);
        GL.glEnd();
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
    }

    /// <summary>
    /// Draws an 8-pixel corner shape using a zero-filled RGBA pixel: a 4-pixel horizontal run, a
    /// 4-pixel vertical run and one diagonal pixel. left puts the corner at x, otherwise at x + 3,
    /// mirrored. The orthographic projection puts y = 0 at the top, so a raster y of k fills row k
    /// - 1 counted from the top.
    /// </summary>
    private void DrawCornerMark(int x, int y, bool left) {
        GL.glViewport(0, 0, Width, Height);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glLoadIdentity();
        GL.glOrtho(0f, Width, Height, 0f, -1f, 1f);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glLoadIdentity();
        byte[] pixel = new byte[4];
        byte[] ptr = pixel;
        if (left) {
            GL.glRasterPos2f(x, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(x + 1, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(x + 2, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(x + 3, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(x, y + 1);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(x, y + 2);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(x, y + 3);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(x + 1, y + 1);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
        }
        else {
            GL.glRasterPos2f(3 + x, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(3 + x - 1, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(3 + x - 2, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(3 + x - 3, y);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(3 + x, y + 1);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(3 + x, y + 2);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(3 + x, y + 3);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
            GL.glRasterPos2f(3 + x - 1, y + 1);
            GL.glDrawPixels(1, 1, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, ptr);
        }
    }

    /// <summary>
    /// Draws a two-pixel-wide purple ring of 10 vertices with radius 10 around (x, y), using
    /// top-left-origin pixel coordinates with each vertex rounded to a whole pixel. Both matrices
    /// are pushed and popped, but depth testing is left enabled and lighting and texturing are left
    /// disabled.
    /// </summary>
    private void DrawPickMarker(int x, int y) {
        if (x == -1 || y == -1) {
            return;
        }
        GL.glViewport(0, 0, Width, Height);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glPushMatrix();
        GL.glLoadIdentity();
        GL.glOrtho(0f, Width, Height, 0f, -1f, 1f);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glPushMatrix();
        GL.glLoadIdentity();
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
        GL.glColor3f(0.5f, 0.0f, 1.0f);
        GL.glLineWidth(2.0f);
        GL.glBegin(CsGL.OpenGL.OpenGL.GL_LINE_LOOP);
        int cActual = x;
        int rActual = y;
        for (int i = 0; i < 10; i++) {
            int c = (int)(0.5f + cActual + 10 * Math.Cos(i * 2 * Math.PI / 10));
            int r = ((int)(0.5f + rActual + 10 * Math.Sin(i * 2 * Math.PI / 10)));
            GL.glVertex2f(c, r);
        }
        GL.glEnd();
        GL.glPointSize(1);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glPopMatrix();
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glPopMatrix();
    }

    /// <summary>
    /// When enabled, negates one coordinate relative to center: axis 0 is x, axis 1 is y, and any
    /// other value is z. The result is measured from center, so x = 5 with center 2 becomes -3.
    /// </summary>
    private void MirrorAxis(bool enabled, int axis, float center, ref float x, ref float y, ref float z) {
        if (!enabled) {
            return;
        }
        if (axis == 0) {
            x = x - center;
            x = x * -1;
            return;
        }
        if (axis == 1) {
            y = y - center;
            y = y * -1;
            return;
        }
        z = z - center;
        z = z * -1;
    }

    /// <summary>
    /// Linear steps from from to to: index 0 gives from and index count - 1 gives to. For example,
    /// from 0 to 10 with count 5 and index 2 gives 5. A count of 1 divides by zero in float
    /// arithmetic.
    /// </summary>
    private float Interpolate(float from, float to, int count, int index) {
        return from + index * (to - from) / (count - 1);
    }

    /// <summary>
    /// Triangle fan in the horizontal plane at height centerY. The rim has 20 vertices, one every
    /// 18 degrees with the angle negated, and a final vertex at angle 0 repeats the first rim point
    /// to close the fan.
    /// </summary>
    private void DrawDisc(float centerX, float centerY, float centerZ, float red, float green, float blue, float radius) {
        int angleStep = 18;
        SetMaterial(red, green, blue);
        GL.glBegin(CsGL.OpenGL.OpenGL.GL_TRIANGLE_FAN);
        GL.glVertex3f(centerX, centerY, centerZ);
        for (int i = 0; i < 360; i += angleStep) {
            float x = ((float)(radius * Math.Cos(((-i) * Math.PI / 180)))) + centerX;
            float y = centerY;
            float z = ((float)(radius * Math.Sin(((-i) * Math.PI / 180)))) + centerZ;
            GL.glVertex3f(x, y, z);
        }
        GL.glVertex3f((centerX + radius), centerY, centerZ);
        GL.glEnd();
    }

    /// <summary>
    /// Cylinder of radius 96 in 36 segments of 10 degrees each. Each segment emits two quads: an
    /// upper one from y -2 in the horizon colour to y 10 in the background colour, and a lower one
    /// from -12 to -2 in solid horizon colour. With lighting off, the glColor set inside
    /// SetMaterial makes the upper quad fade between the two colours.
    /// </summary>
    private void DrawHorizon() {
        int angleDelta = 10;
        float extent = 96.0f;
        GL.glBegin(CsGL.OpenGL.OpenGL.GL_QUADS);
        for (int i = 0; i < 360; i += angleDelta) {
            float x1 = (float)(Math.Cos(i * Math.PI / 180) * extent);
            float z1 = (float)(Math.Sin(i * Math.PI / 180) * extent);
            float x2 = (float)(Math.Cos((i + angleDelta) * Math.PI / 180) * extent);
            float z2 = (float)(Math.Sin((i + angleDelta) * Math.PI / 180) * extent);
            float x3 = (float)(Math.Cos((i + angleDelta) * Math.PI / 180) * extent);
            float z3 = (float)(Math.Sin((i + angleDelta) * Math.PI / 180) * extent);
            float x4 = (float)(Math.Cos(i * Math.PI / 180) * extent);
            float z4 = (float)(Math.Sin(i * Math.PI / 180) * extent);
            SetMaterial(horizonR, horizonG, horizonB);
            GL.glVertex3f(x1, -2, z1);
            GL.glVertex3f(x2, -2, z2);
            SetMaterial(backgroundR, backgroundG, backgroundB);
            GL.glVertex3f(x3, 10.0f, z3);
            GL.glVertex3f(x4, 10.0f, z4);
            SetMaterial(horizonR, horizonG, horizonB);
            GL.glVertex3f(x1, -12, z1);
            GL.glVertex3f(x2, -12, z2);
            GL.glVertex3f(x3, -2, z3);
            GL.glVertex3f(x4, -2, z4);
        }
        GL.glEnd();
    }

    private void DrawBackdrop() {
    }

    /// <summary>
    /// Uses a default shininess of 60. In anaglyph mode the colour is averaged to gray here, and
    /// averaging again in the four-argument overload leaves equal values unchanged; for example
    /// (0.8, 0.8, 0.9) becomes about 0.833 in every channel.
    /// </summary>
    private void SetMaterial(double red, double green, double blue) {
        if (anaglyphEnabled) {
            double gray = (blue + green + red) / 3;
            red = gray;
            green = gray;
            blue = gray;
        }
        SetMaterial(red, green, blue, 60);
    }

    /// <summary>
    /// Sets the front diffuse and ambient material to the colour, with white specular and no
    /// emission, and also calls glColor3f so that unlit geometry gets the same colour. The
    /// glMaterialfv and glColor3f calls used here are allowed inside glBegin and glEnd, which is
    /// how the horizon and grid call this method.
    /// </summary>
    private void SetMaterial(double red, double green, double blue, int shininess) {
        if (anaglyphEnabled) {
            double gray = (blue + green + red) / 3;
            red = gray;
            green = gray;
            blue = gray;
        }
        float x = (float)red;
        float y = (float)green;
        float z = (float)blue;
        float[] diffuse = new float[] { x, y, z, 1.0f };
        float[] ambient = new float[] { x, y, z, 1.0f };
        float[] specular = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
        float[] emissive = new float[] { 0.0f, 0.0f, 0.0f, 1.0f };
        float[] shine = new float[] { (float)shininess, 0.0f, 0.0f, 1.0f };
        GL.glMaterialfv(CsGL.OpenGL.OpenGL.GL_FRONT, CsGL.OpenGL.OpenGL.GL_DIFFUSE, diffuse);
        GL.glMaterialfv(CsGL.OpenGL.OpenGL.GL_FRONT, CsGL.OpenGL.OpenGL.GL_AMBIENT, ambient);
        GL.glMaterialfv(CsGL.OpenGL.OpenGL.GL_FRONT, CsGL.OpenGL.OpenGL.GL_SPECULAR, specular);
        GL.glMaterialfv(CsGL.OpenGL.OpenGL.GL_FRONT, CsGL.OpenGL.OpenGL.GL_EMISSION, emissive);
        GL.glMaterialfv(CsGL.OpenGL.OpenGL.GL_FRONT, CsGL.OpenGL.OpenGL.GL_SHININESS, shine);
        GL.glColor3f(x, y, z);
    }

    /// <summary>
    /// Emits vertices only, in groups of four, so it must run between glBegin(GL_QUADS) and glEnd.
    /// Every vertex sits at y -2 with normal (0, -1, 0). A flat tile is one quad over the whole
    /// cell. Otherwise there is an inner quad shrunk by 10% of the cell on each side, plus four
    /// border quads that fade from the top colour to the side colour. For x0 4 and x1 12, the inner
    /// edges are 4.8 and 11.2.
    /// </summary>
    private void DrawTile(bool flat, float x0, float z0, float x1, float z1, float topR, float topG, float topB, float sideR, float sideG, float sideB) {
        float zHeight = 0.9f;
        float yHeight = -2.0f;
        if (flat) {
            zHeight = 1.0f;
        }
        float innerX0 = x0 + ((x1 - x0) * (1 - zHeight));
        float innerX1 = x1 - ((x1 - x0) * (1 - zHeight));
        float innerZ0 = z0 + ((z1 - z0) * (1 - zHeight));
        float innerZ1 = z1 - ((z1 - z0) * (1 - zHeight));
        SetMaterial(topR, topG, topB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(innerX0, yHeight, innerZ1);
        GL.glVertex3f(innerX1, yHeight, innerZ1);
        GL.glVertex3f(innerX1, yHeight, innerZ0);
        GL.glVertex3f(innerX0, yHeight, innerZ0);
        if (flat) {
            return;
        }
        SetMaterial(topR, topG, topB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(innerX0, yHeight, innerZ0);
        GL.glVertex3f(innerX1, yHeight, innerZ0);
        SetMaterial(sideR, sideG, sideB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(x1, yHeight, z0);
        GL.glVertex3f(x0, yHeight, z0);
        SetMaterial(sideR, sideG, sideB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(x0, yHeight, z1);
        GL.glVertex3f(x1, yHeight, z1);
        SetMaterial(topR, topG, topB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(innerX1, yHeight, innerZ1);
        GL.glVertex3f(innerX0, yHeight, innerZ1);
        SetMaterial(sideR, sideG, sideB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(x0, yHeight, z0);
        GL.glVertex3f(x0, yHeight, z1);
        SetMaterial(topR, topG, topB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(innerX0, yHeight, innerZ1);
        GL.glVertex3f(innerX0, yHeight, innerZ0);
        SetMaterial(topR, topG, topB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(innerX1, yHeight, innerZ0);
        GL.glVertex3f(innerX1, yHeight, innerZ1);
        SetMaterial(sideR, sideG, sideB);
        GL.glNormal3f(0.0f, -1, 0.0f);
        GL.glVertex3f(x1, yHeight, z1);
        GL.glVertex3f(x1, yHeight, z0);
    }

    /// <summary>
    /// Covers 65 by 65 cells of 8 units, each offset by 4, so x and z run from -252 to 268. Cells
    /// whose index sum is even become beveled light tiles, and the rest flat dark tiles. For
    /// negative odd sums C# % gives -1, which also fails the == 0 test, so the checker stays
    /// regular.
    /// </summary>
    private void DrawGroundGrid() {
        // On the first call the grid is compiled into a display list and replayed. Later calls
        // replay that list. If no list can be allocated, the id stays -1 and the grid is issued
        // directly each time.
        if (gridDisplayList == -1) {
            gridDisplayList = ((int)(CsGL.OpenGL.GL.glGenLists(1)));
            if (gridDisplayList <= 0) {
                gridDisplayList = -1;
            }
            if (gridDisplayList > 0) {
                GL.glNewList((uint)(gridDisplayList), CsGL.OpenGL.OpenGL.GL_COMPILE);
            }
            GL.glBegin(CsGL.OpenGL.OpenGL.GL_QUADS);
            for (int iX = -32; iX <= 32; iX++) {
                for (int iZ = -32; iZ <= 32; iZ++) {
                    if ((iX + iZ) % 2 == 0) {
                        DrawTile(false, iX * 8 + 4, iZ * 8 + 4, (iX + 1) * 8 + 4, (iZ + 1) * 8 + 4, tileLightR, tileLightG, tileLightB, tileDarkR, tileDarkG, tileDarkB);
                    }
                    else {
                        DrawTile(true, iX * 8 + 4, iZ * 8 + 4, (iX + 1) * 8 + 4, (iZ + 1) * 8 + 4, tileDarkR, tileDarkG, tileDarkB, tileDarkR, tileDarkG, tileDarkB);
                    }
                }
            }
            GL.glEnd();
            if (gridDisplayList > 0) {
                GL.glEndList();
                // GL_COMPILE only records the list and draws nothing, so it is replayed
                // immediately to show the grid on this first call as well.
                GL.glCallList((uint)(gridDisplayList));
                return;
            }
        }
        else {
            GL.glCallList((uint)(gridDisplayList));
        }
    }

    /// <summary>
    /// Creates the texture name once, then refills the texture from the current image with the
    /// current pan and zoom applied, using clamped edges and linear filtering. imagePath is cleared
    /// only when the loader returns true.
    /// </summary>
    private void PrepareOverlayTexture() {
        if (overlayTexture == null) {
            overlayTexture = new uint[1];
            GL.glGenTextures(1, overlayTexture);
        }
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, overlayTexture[0]);
        if (LoadTexturePixels(imagePath, ref overlayWidth, ref overlayHeight, ref overlayPixels, panOffset.X, panOffset.Y, zoom, ref loadedBitmap, true)) {
            imagePath = null;
        }
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_S, CsGL.OpenGL.OpenGL.GL_CLAMP);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_T, CsGL.OpenGL.OpenGL.GL_CLAMP);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexImage2D(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, 0, 4, overlayWidth, overlayHeight, 0, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, overlayPixels);
    }

    /// <summary>
    /// Binds the overlay texture in GL_MODULATE mode, which multiplies it by the current colour. It
    /// needs PrepareOverlayTexture to have run first.
    /// </summary>
    private void BindOverlayTexture() {
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, overlayTexture[0]);
        GL.glTexEnvf(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, CsGL.OpenGL.OpenGL.GL_MODULATE);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
    }

    /// <summary>
    /// Loads the same image as the overlay but with pan 0 and scale 1, and through loadedBitmap
    /// shares the cached 512 by 512 bitmap with the overlay loader.
    /// </summary>
    private void PrepareMarkerTexture() {
        if (markerTexture == null) {
            markerTexture = new uint[1];
            GL.glGenTextures(1, markerTexture);
        }
        markerTexture = new uint[1];
        GL.glGenTextures(1, markerTexture);
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, markerTexture[0]);
        LoadTexturePixels(imagePath, ref markerWidth, ref markerHeight, ref markerPixels, 0, 0, 1, ref loadedBitmap, true);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_S, CsGL.OpenGL.OpenGL.GL_CLAMP);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_T, CsGL.OpenGL.OpenGL.GL_CLAMP);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexImage2D(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, 0, 4, markerWidth, markerHeight, 0, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, markerPixels);
    }

    private void BindMarkerTexture() {
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, markerTexture[0]);
        GL.glTexEnvf(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, CsGL.OpenGL.OpenGL.GL_MODULATE);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
    }

    /// <summary>
    /// Loads the env map file from the install directory into a local, throwaway bitmap cache, so
    /// each call reads the file again. Unlike the image textures it wraps with GL_REPEAT.
    /// </summary>
    private void PrepareEnvMapTexture() {
        if (envMapTexture == null) {
            envMapTexture = new uint[1];
            GL.glGenTextures(1, envMapTexture);
        }
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, envMapTexture[0]);
        Bitmap bitmapCache = null;
        {
            LoadTexturePixels(Setup.InstallDirectory + envMapFileName, ref envMapWidth, ref envMapHeight, ref envMapPixels, 0, 0, 1, ref bitmapCache, false);
        }
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_S, CsGL.OpenGL.OpenGL.GL_REPEAT);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_T, CsGL.OpenGL.OpenGL.GL_REPEAT);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexImage2D(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, 0, 4, envMapWidth, envMapHeight, 0, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, envMapPixels);
    }

    /// <summary>
    /// Of the two texture-environment modes set in turn, the later GL_BLEND is the one in effect,
    /// blending toward the white environment colour given in envColor.
    /// </summary>
    private void BindEnvMapTexture() {
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, envMapTexture[0]);
        GL.glTexEnvf(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, CsGL.OpenGL.OpenGL.GL_DECAL);
        GL.glTexEnvf(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, CsGL.OpenGL.OpenGL.GL_BLEND);
        float[] envColor = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
        GL.glTexEnvfv(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_COLOR, envColor);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
    }

    /// <summary>
    /// Same steps as PrepareEnvMapTexture, applied to the cartoon file and its buffers.
    /// </summary>
    private void PrepareCartoonTexture() {
        if (cartoonTexture == null) {
            cartoonTexture = new uint[1];
            GL.glGenTextures(1, cartoonTexture);
        }
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, cartoonTexture[0]);
        Bitmap bitmapCache = null;
        {
            LoadTexturePixels(Setup.InstallDirectory + cartoonFileName, ref cartoonWidth, ref cartoonHeight, ref cartoonPixels, 0, 0, 1, ref bitmapCache, false);
        }
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_S, CsGL.OpenGL.OpenGL.GL_REPEAT);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_T, CsGL.OpenGL.OpenGL.GL_REPEAT);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexImage2D(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, 0, 4, cartoonWidth, cartoonHeight, 0, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, cartoonPixels);
    }

    /// <summary>
    /// Same texture-environment setup as BindEnvMapTexture, applied to the cartoon texture.
    /// </summary>
    private void BindCartoonTexture() {
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, cartoonTexture[0]);
        GL.glTexEnvf(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, CsGL.OpenGL.OpenGL.GL_DECAL);
        GL.glTexEnvf(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, CsGL.OpenGL.OpenGL.GL_BLEND);
        float[] envColor = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
        GL.glTexEnvfv(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_COLOR, envColor);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
    }

    /// <summary>
    /// After loading, alpha is set from byte 0 of each pixel, which is red because
    /// LoadTexturePixels writes in RGBA order. Pixels with red above 240 become fully transparent
    /// and all others opaque; for example, a pixel with red 250 gets alpha 0.
    /// </summary>
    private void PrepareLogoTexture() {
        if (logoTexture == null) {
            logoTexture = new uint[1];
            GL.glGenTextures(1, logoTexture);
        }
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, logoTexture[0]);
        Bitmap bitmapCache = null;
        {
            LoadTexturePixels(Setup.InstallDirectory + logoFileName, ref logoWidth, ref logoHeight, ref logoPixels, 0, 0, 1, ref bitmapCache, false);
        }
        for (int i = 0; i < logoHeight; i++) {
            for (int j = 0; j < logoWidth; j++) {
                byte color = 255;
                if (logoPixels[i * logoWidth * 4 + j * 4 + 0] > 240) {
                    color = 0;
                }
                logoPixels[i * logoWidth * 4 + j * 4 + 3] = color;
                logoPixels[i * logoWidth * 4 + j * 4 + 2] = logoPixels[i * logoWidth * 4 + j * 4 + 2];
                logoPixels[i * logoWidth * 4 + j * 4 + 1] = logoPixels[i * logoWidth * 4 + j * 4 + 1];
                logoPixels[i * logoWidth * 4 + j * 4 + 0] = logoPixels[i * logoWidth * 4 + j * 4 + 0];
            }
        }
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_S, CsGL.OpenGL.OpenGL.GL_CLAMP);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_WRAP_T, CsGL.OpenGL.OpenGL.GL_CLAMP);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexParameterf(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
        GL.glTexImage2D(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, 0, 4, logoWidth, logoHeight, 0, CsGL.OpenGL.OpenGL.GL_RGBA, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, logoPixels);
    }

    /// <summary>
    /// Binds the logo texture in GL_MODULATE mode, so the alpha set in PrepareLogoTexture
    /// multiplies the current colour.
    /// </summary>
    private void BindLogoTexture() {
        GL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, logoTexture[0]);
        GL.glTexEnvf(CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV, CsGL.OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, CsGL.OpenGL.OpenGL.GL_MODULATE);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
    }

    /// <summary>
    /// Rounds half away from zero: 2.5 gives 3, -2.5 gives -3 and -2.4 gives -2.
    /// </summary>
    protected int RoundToInt(float value) {
        if (value >= 0) {
            return (int)(value + 0.5);
        }
        else {
            return (-(int)(((-value) + 0.5)));
        }
    }

    /// <summary>
    /// Fills pixels with a 512 by 512 RGBA image, resampled through scale and pan and flipped
    /// vertically. bitmapCache is reused when non-null. Otherwise the file is loaded and resized to
    /// 512 by 512, and any failure, including a null path, leaves a blank 512 by 512 bitmap. The
    /// return value is useTestPattern.
    /// </summary>
    private unsafe bool LoadTexturePixels(string path, ref int width, ref int height, ref byte[] pixels, float panX, float panY, float scale, ref Bitmap bitmapCache, bool useImageFile) {
        width = 512;
        height = 512;
        if (pixels == null) {
            pixels = new byte[1024 * 1024];
        }
        bool useTestPattern = false;
        try {
            Bitmap bitmap = null;
            if (bitmapCache == null) {
                try {
                    if (path == null) {
                        throw new Exception();
                    }
                    if (useImageFile) {
                        // When useImageFile is set, the file named by Setup.ImageFilePath is
                        // loaded and path only has to be non-null. Otherwise path itself is
                        // loaded.
                        bitmapCache = ImageTools.LoadSquareBitmap(Setup.InstallDirectory + Setup.ImageFilePath);
                    }
                    else {
                        bitmapCache = ImageTools.LoadSquareBitmap(path);
                    }
                    bitmap = bitmapCache;
                    bitmapCache = new Bitmap(bitmap, 512, 512);
                    bitmap.Dispose();
                }
                catch {
                    bitmapCache = new Bitmap(512, 512);
                }
            }
            bitmap = bitmapCache;
            System.Drawing.Imaging.BitmapData bitmapData;
            if (!useTestPattern) {
                bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            }
            else {
                bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            }
            byte* ptr = ((byte*)bitmapData.Scan0.ToPointer());
            for (int j = bitmap.Height - 1; j >= 0; j--) {
                // The destination row is mapped to a source row through normalised coordinates:
                // centre on 256, divide by 256, multiply by scale, subtract panY, then convert
                // back. With scale 1 and pan 0, row j reads source row 511 - j, which gives the
                // vertical flip for OpenGL. With scale 0.5 it reads row 256 + (255 - j) / 2.
                double sourceRow = 511 - j;
                sourceRow = (sourceRow - 256) / 256;
                sourceRow *= scale;
                sourceRow -= panY;
                sourceRow = (sourceRow * 256) + 256;
                sourceRow = (int)(sourceRow + 0.5);
                int row = (int)sourceRow;
                // Subtracting 256 and adding 512 / 2 cancel out, so row is left unchanged.
                row = row - 256 + (512 / 2);
                // Columns are stepped in 16.16 fixed point. step is scale * 65536, and the first
                // column is the integer part of round(256 - 256 * scale + 256 * panX). With scale
                // 0.5 and pan 0 that is 128, and each pixel advances by half a column, so the
                // centre is enlarged two times.
                int multi = 65536;
                int div = 256;
                int step = RoundToInt(scale * multi);
                int u = RoundToInt((-div * scale) + (panX * div) + div) * multi;
                int len = u - step;
                for (int i = 0; i < bitmap.Width; i++) {
                    byte b = 0;
                    byte g = 0;
                    byte r = 0;
                    len += step;
                    int column = len >> 16;
                    bool grayApplied = false;
                    // A source position outside the bitmap leaves the pixel black, though still
                    // fully opaque.
                    if (column >= 0 && column < bitmap.Width && row >= 0 && row < bitmap.Height) {
                        if (!useTestPattern) {
                            // The locked bytes are in blue, green, red order, so r here actually
                            // holds blue. The later stores at offsets +2 and +0 swap it back,
                            // leaving pixels in red, green, blue, alpha order for the GL_RGBA
                            // upload. The index assumes a 1536-byte row, which holds because the
                            // bitmap is 512 by 512.
                            r = ptr [ (row) * (512 * 3) + (column) * 3 ];
                            g = ptr [ (row) * (512 * 3) + (column) * 3 + 1 ];
                            b = ptr [ (row) * (512 * 3) + (column) * 3 + 2 ];
                        }
                        else {
                            byte red = (byte)(column / 2);
                            byte green = 0;
                            byte blue = (byte)(row / 2);
                            if (((column / 2 / 32) + (row / 2 / 32)) % 2 == 0) {
                                int level = 256 / 2;
                                blue = (byte)level;
                                green = (byte)level;
                                red = (byte)level;
                            }
                            else {
                                red /= 4;
                                red += 256 / 2;
                                green = 200;
                                blue /= 2;
                                blue += 256 / 2;
                            }
                            b = red;
                            g = blue;
                            r = green;
                            if (anaglyphEnabled) {
                                byte gray = (byte)((r + g + b) / 3);
                                b = gray;
                                g = gray;
                                r = gray;
                                grayApplied = true;
                            }
                            ptr [ (row) * (512 * 3) + (column) * 3 ] = r;
                            ptr [ (row) * (512 * 3) + (column) * 3 + 1 ] = g;
                            ptr [ (row) * (512 * 3) + (column) * 3 + 2 ] = b;
                        }
                    }
                    // In anaglyph mode every pixel becomes the average of its three channels, so
                    // the red and blue views render the same gray texture.
                    if (anaglyphEnabled && !grayApplied) {
                        byte gray = (byte)((r + g + b) / 3);
                        b = gray;
                        g = gray;
                        r = gray;
                    }
                    pixels [ j * 512 * 4 + i * 4 + 2 ] = r;
                    pixels [ j * 512 * 4 + i * 4 + 1 ] = g;
                    pixels [ j * 512 * 4 + i * 4 + 0 ] = b;
                    pixels [ j * 512 * 4 + i * 4 + 3 ] = 255;
                }
            }
            bitmap.UnlockBits(bitmapData);
        } catch {
            if (path != null && File.Exists(path)) {
                MessageBox.Show (MenuStrings.Get (80));
            }
        }
        return useTestPattern;
    }

    /// <summary>
    /// Rounds half away from zero like RoundToInt; used to quantise points in the outline code.
    /// </summary>
    private int RoundToNearest(float value) {
        if (value >= 0) {
            return ((int)(value + 0.5));
        } else {
            return ((-((int)((-value) + 0.5))));
        }
    }

    /// <summary>
    /// Linear map from one range to another. A zero-width source range divides by zero in float
    /// arithmetic.
    /// </summary>
    private float Remap(float value, float fromMin, float fromMax, float toMin, float toMax) {
        value -= fromMin;
        value /= (fromMax - fromMin);
        value *= (toMax - toMin);
        value += toMin;
        return value;
    }

    /// <summary>
    /// With Width 800, screen x 0 maps to -1 and 799 to 1. y is flipped, so the top row maps to 1
    /// and the bottom row to -1.
    /// </summary>
    private unsafe void ScreenToView(int screenX, int screenY, float* viewX, float* viewY) {
        *viewX = Remap(screenX, 0.0f, Width - 1, -1.0f, 1.0f);
        *viewY = Remap(screenY, Height - 1, 0.0f, -1.0f, 1.0f);
    }

    /// <summary>
    /// Inverse of ScreenToView, rounded to the nearest pixel; view (0, 0) at width 800 maps to
    /// 399.5, which rounds to 400.
    /// </summary>
    private unsafe void ViewToScreen(float viewX, float viewY, int* screenX, int* screenY) {
        *screenX = RoundToNearest(Remap(viewX, -1.0f, 1.0f, 0.0f, Width - 1));
        *screenY = RoundToNearest(Remap(viewY, -1.0f, 1.0f, Height - 1, 0.0f));
    }

    /// <summary>
    /// button 1 is left and 2 is right, and pressed is 1 for down and 0 for up, as mapped by the
    /// two Windows Forms handlers below. The anaglyph tests read Setup.Preview.anaglyphEnabled, not
    /// this instance's field.
    /// </summary>
    private void HandleMouseButton(int button, int pressed, int x, int y) {
        mouseX = x;
        mouseY = y;
        switch (button) {
            case 1: {
                    if (pressed == 1) {
                        isDrawing = true;
                        interactionFrameCount = 0;
                        // A left press outside sketching starts a fresh freehand stroke:
                        // StateReady drops to StateNone and earlier outline points are discarded.
                        if (drawState == StateReady) {
                            SetDrawState(StateNone);
                        }
                        if (drawState != StateSketching) {
                            outlinePoints.Clear();
                        }
                        // In sketching mode each press and each release add one outline point
                        // through AddOutlinePoint, and the pick marker is hidden.
                        if (drawState == StateSketching && !Setup.Preview.anaglyphEnabled) {
                            Setup.Window.Cursor = Cursors.Cross;
                            pickX = -1;
                            pickY = -1;
                            lastOutlineIndex = -1;
                            AddOutlinePoint(x, y);
                        }
                        if (Setup.Panels != null) {
                            Setup.Panels.UpdateDisplay();
                        }
                    }
                    if (pressed == 0) {
                        Setup.Window.Cursor = Cursors.Default;
                        isDrawing = false;
                        // On release outside sketching, the stroke is resampled to about 64 points
                        // and submitted with the current rotation. An empty result submits
                        // nothing.
                        if (drawState != StateSketching && !Setup.Preview.anaglyphEnabled) {
                            SetDrawState(StateReady);
                            ArrayList resampled = new ArrayList();
                            ResampleOutline(outlinePoints, (64), ref resampled);
                            float[] xs = GetXs(resampled);
                            float[] ys = GetYs(resampled);
                            int shapeCountBefore = Setup.graphicsBridge.GetShapeCount();
                            if (resampled.Count > 0) {
                                Setup.graphicsBridge.AddShapeFromOutline(resampled.Count, xs, ys, rotation.W, rotation.X, rotation.Y, rotation.Z);
                            }
                            int shapeCountAfter = Setup.graphicsBridge.GetShapeCount();
                            xs = null;
                            ys = null;
                            outlinePoints.Clear();
                            // The active PageTab slider is released and refreshed, with its
                            // enabled state recomputed through its own callback.
                            PageTab activePage = PageTab.ActiveSlider;
                            PageTab.ActiveSlider = null;
                            if (activePage != null) {
                                activePage.SetEnabled(activePage.EnabledStateCallback (activePage));
                                activePage.slider.Invalidate();
                            }
                            // If the bridge's shape count is unchanged, the release is treated as
                            // a click and handed to PickShapeAt at the release point.
                            if (shapeCountBefore != shapeCountAfter) {
                                needsRedraw = true;
                            }
                            if (shapeCountBefore == shapeCountAfter) {
                                PickShapeAt(x, y, true);
                            }
                        }
                        if (drawState == StateSketching && !Setup.Preview.anaglyphEnabled) {
                            AddOutlinePoint(x, y);
                            lastOutlineIndex = -1;
                        }
                        if (Setup.Panels != null) {
                            Setup.Panels.UpdateDisplay();
                        }
                    }
                    break;
                }
            case 2: {
                    // A right press records the start point and a copy of the rotation as the drag
                    // origin; a right release only ends panning.
                    if (pressed == 1) {
                        isPanning = true;
                        dragStartX = x;
                        dragStartY = y;
                        dragStartRotation.Assign(rotation);
                        if (Setup.Panels != null) {
                            Setup.Panels.UpdateDisplay();
                        }
                    }
                    if (pressed == 0) {
                        Setup.Window.Cursor = Cursors.Default;
                        isPanning = false;
                        if (Setup.Panels != null) {
                            Setup.Panels.UpdateDisplay();
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// From StateNone or StateReady it enters StateSketching, unless the left button is held, and
    /// sets mouseX to -1 so the inset view stays hidden. From StateSketching it sends the raw
    /// outline points to SetOutline, clears them and moves to StateReady. An empty outline is sent
    /// as a count of 0 with null arrays.
    /// </summary>
    public void ToggleOutlineMode() {
        pickX = -1;
        pickY = -1;
        if (drawState == StateNone || drawState == StateReady) {
            if (!isDrawing) {
                SetDrawState(StateSketching);
            }
            mouseX = -1;
            mouseY = -1;
            return;
        }
        if (drawState == StateSketching) {
            float[] xs = GetXs(outlinePoints);
            float[] ys = GetYs(outlinePoints);
            Setup.graphicsBridge.SetOutline(outlinePoints.Count, xs, ys);
            xs = null;
            ys = null;
            outlinePoints.Clear();
            needsRedraw = true;
            SetDrawState(StateReady);
        }
    }

    /// <summary>
    /// Reads the bridge's outline between BeginOutlineRead and EndOutlineRead, replacing points
    /// with one Vector3 per stored point, each with z 0.
    /// </summary>
    private void LoadOutline (ArrayList points) {
        points.Clear ();
        Setup.graphicsBridge.BeginOutlineRead ();
        int count = Setup.graphicsBridge.GetOutlinePointCount ();
        float[] xs = null;
        float[] ys = null;
        // With no outline points, null arrays are passed to GetOutline.
        if (count > 0) {
            xs = new float[count];
            ys = new float[count];
        }
        Setup.graphicsBridge.GetOutline(xs, ys);
        Setup.graphicsBridge.EndOutlineRead ();
        points.Clear ();
        for (int j = 0; j < count; j++) {
            points.Add (new Vector3 (xs [j], ys [j], 0.0f));
        }
        xs = null;
        ys = null;
    }

    /// <summary>
    /// Only the left and right buttons are forwarded; other buttons are ignored.
    /// </summary>
    protected void HandleMouseDown(Object sender, MouseEventArgs e) {
        int x = e.X;
        int y = e.Y;
        if (e.Button == MouseButtons.Left) {
            HandleMouseButton(1, 1, x, y);
        }
        if (e.Button == MouseButtons.Right) {
            HandleMouseButton(2, 1, x, y);
        }
    }

    protected void HandleMouseUp(Object sender, MouseEventArgs e) {
        int x = e.X;
        int y = e.Y;
        if (e.Button == MouseButtons.Left) {
            HandleMouseButton(1, 0, x, y);
        }
        if (e.Button == MouseButtons.Right) {
            HandleMouseButton(2, 0, x, y);
        }
    }

    /// <summary>
    /// Every move is forwarded as raw control coordinates, whether or not a button is held.
    /// </summary>
    protected void HandleMouseMove(Object sender, MouseEventArgs e) {
        int x = e.X;
        int y = e.Y;
        HandleMouseMotion(x, y);
    }

    /// <summary>
    /// Returns null for an empty list. Callers either guard the call, as the release handler does
    /// with its Count &gt; 0 check, or pass the count along with the null array.
    /// </summary>
    private float[] GetXs(ArrayList points) {
        if (points.Count == 0) {
            return null;
        }
        float[] result = new float[points.Count];
        for (int i = 0; i < points.Count; i++) {
            result[i] = ((Vector3)points[i]).X;
        }
        return result;
    }

    private float[] GetYs(ArrayList points) {
        if (points.Count == 0) {
            return null;
        }
        float[] result = new float[points.Count];
        for (int i = 0; i < points.Count; i++) {
            result[i] = ((Vector3)points[i]).Y;
        }
        return result;
    }

    /// <summary>
    /// Multiplies by factor and rounds to whole numbers, storing a new Vector3 in each slot; for
    /// example, 0.123 * 1024 = 125.95 becomes 126.
    /// </summary>
    private void ScalePoints(ArrayList points, float factor) {
        for (int i = 0; i < points.Count; i++) {
            Vector3 point = new Vector3();
            point.Assign((Vector3)(points[i]));
            point.X *= factor;
            point.Y *= factor;
            point.X = RoundToNearest(point.X);
            point.Y = RoundToNearest(point.Y);
            points[i] = point;
        }
    }

    /// <summary>
    /// Divides by factor without rounding, so the results are multiples of 1 / factor.
    /// </summary>
    private void UnscalePoints(ArrayList points, float factor) {
        for (int i = 0; i < points.Count; i++) {
            Vector3 point = new Vector3();
            point.Assign((Vector3)(points[i]));
            point.X /= factor;
            point.Y /= factor;
            points[i] = point;
        }
    }

    /// <summary>
    /// Keeps every stride-th point starting at index 0, where stride is round(total / (count + 1)),
    /// with a minimum of 1. With 20480 points and count 64, stride is 315 and 66 points are kept,
    /// so the result is close to count but not exactly count. An empty input gives an empty result.
    /// </summary>
    private void Subsample(ArrayList points, int count, ArrayList result) {
        int total = points.Count;
        int stride = RoundToNearest((float)total / (float)(count + 1));
        if (stride == 0) {
            stride = 1;
        }
        result.Clear();
        for (int i = 0; i < points.Count;) {
            Vector3 point = new Vector3();
            point.Assign((Vector3)points[i]);
            result.Add(point);
            i += stride;
        }
    }

    /// <summary>
    /// Adds max(|dx|, |dy|) evenly spaced rounded points, starting at the from point and stopping
    /// before the to point. For (0,0) to (3,1) it adds (0,0), (1,0) and (2,1). A zero-length
    /// segment adds nothing.
    /// </summary>
    private void AddLinePoints(int fromX, int fromY, int toX, int toY, ArrayList points) {
        int endX = toX;
        int endY = toY;
        int steps = System.Math.Abs(toX - fromX);
        if (System.Math.Abs(toY - fromY) > System.Math.Abs(toX - fromX)) {
            steps = System.Math.Abs(toY - fromY);
        }
        for (int i = 0; i < steps; i++) {
            float t = ((float)i) / ((float)steps);
            int px = RoundToNearest(fromX + ((toX - fromX) * t));
            int py = RoundToNearest(fromY + ((toY - fromY) * t));
            if (px != endX || py != endY) {
                if (px != toX || py != toY) {
                    points.Add(new Vector3((float)px, (float)py, 0.0f));
                }
            }
        }
    }

    /// <summary>
    /// Walks each edge, including the closing edge from the last point back to the first. With zero
    /// or one point, the assignment only changes the local parameter, so the caller's list is left
    /// as it was.
    /// </summary>
    private void DensifyOutline(ArrayList points, ArrayList result) {
        if (points.Count <= 1) {
            result = new ArrayList (points);
            return;
        }
        result.Clear ();
        for (int i = 0; i < points.Count; i++) {
            Vector3 current = (Vector3)(points[i]);
            Vector3 next = (Vector3)(points[(i + 1) % points.Count]);
            AddLinePoints((int)current.X, (int)current.Y, (int)next.X, (int)next.Y, result);
        }
    }

    /// <summary>
    /// Scales by 1024 and densifies to steps of one scaled unit, which is 1/1024 of a pixel. It
    /// then subsamples to about count points and scales back. A square with edges 10 pixels long
    /// becomes 40960 dense points before subsampling. The caller's list is cleared first and then
    /// replaced through the ref parameter.
    /// </summary>
    private void ResampleOutline(ArrayList points, int count, ref ArrayList result) {
        result.Clear ();
        result = new ArrayList(points);
        ScalePoints(result, 1024.0f);
        ArrayList dense = new ArrayList ();
        DensifyOutline(result, dense);
        result = new ArrayList (dense);
        Subsample(result, count, dense);
        result = new ArrayList (dense);
        UnscalePoints(result, 1024.0f);
    }
}
