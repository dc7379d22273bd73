using CsGL.OpenGL;
using System;
using System.Windows.Forms;

internal partial class AlneviaPreviewControl {
    /// <summary>
    /// Entering sketch state loads the current shape's contour into outlinePoints, so it can be
    /// edited. Leaving it drops the contour; ToggleOutlineMode stores it before that.
    /// </summary>
    public void SetDrawState(int state) {
        if (state == StateSketching && drawState != StateSketching) {
            LoadOutline(outlinePoints);
        }
        if (state != StateSketching && drawState == StateSketching) {
            outlinePoints.Clear();
        }
        drawState = state;
    }

    /// <summary>
    /// The appearance style: 0 classic, 1 envmap, 2 cartoon, 3 textured, 4 wire frame. It is the
    /// view mode handed to the engine with the view state.
    /// </summary>
    public void SetLanguage(int style) {
        SetViewMode(style);
    }

    public int GetLanguage() {
        return GetViewMode();
    }

    /// <summary>
    /// Outside sketch state the point is appended to the stroke. In sketch state it replaces the
    /// point at lastOutlineIndex while one is dragged. Otherwise a point within 8 pixels is taken
    /// up for dragging, or the new point is inserted into the edge it lengthens least.
    /// </summary>
    private unsafe void AddOutlinePoint(int x, int y) {
        float vx = 0f;
        float vy = 0f;
        ScreenToView(x, y, &vx, &vy);
        Vector3 point = new Vector3(vx, vy, 0.0f);
        if (drawState != StateSketching) {
            outlinePoints.Add(point);
            return;
        }
        if (lastOutlineIndex >= 0 && lastOutlineIndex < outlinePoints.Count) {
            outlinePoints[lastOutlineIndex] = point;
            return;
        }
        int nearest = -1;
        float nearestDistance = 0f;
        int edge = outlinePoints.Count;
        float edgeCost = 0f;
        for (int i = 0; i < outlinePoints.Count; i++) {
            Vector3 current = (Vector3)outlinePoints[i];
            Vector3 next = (Vector3)outlinePoints[(i + 1) % outlinePoints.Count];
            float distance = point.Subtract(current).Length();
            int screenX = 0;
            int screenY = 0;
            ViewToScreen(current.X, current.Y, &screenX, &screenY);
            float pixels = (float)Math.Sqrt((screenX - x) * (screenX - x) + (screenY - y) * (screenY - y));
            if (nearest == -1 || pixels < nearestDistance) {
                nearest = i;
                nearestDistance = pixels;
            }
            float cost = distance + point.Subtract(next).Length() - next.Subtract(current).Length();
            if (i == 0 || cost < edgeCost) {
                edge = i + 1;
                edgeCost = cost;
            }
        }
        // The nearest point is measured on the screen, in pixels.
        if (nearest != -1 && nearestDistance < 8f) {
            lastOutlineIndex = nearest;
            outlinePoints[nearest] = point;
            return;
        }
        outlinePoints.Insert(edge, point);
        lastOutlineIndex = edge;
    }

    /// <summary>
    /// A right drag turns the view as RotaryKnob does: a drag the length of the diagonal gives 180
    /// degrees about the axis (dy, dx, 0), applied to the rotation at the press. The view is not
    /// turned while sketching.
    /// </summary>
    private void HandleMouseMotion(int x, int y) {
        mouseX = x;
        mouseY = y;
        if (isDrawing && !anaglyphEnabled) {
            AddOutlinePoint(x, y);
        }
        if (isPanning && drawState != StateSketching) {
            Setup.Window.Cursor = Cursors.SizeAll;
            float dx = x - dragStartX;
            float dy = y - dragStartY;
            float angle = (float)(Math.Sqrt(dx * dx + dy * dy));
            angle /= (float)(Math.Sqrt(Width * Width + Height * Height));
            angle *= 360f * 2f;
            angle /= 4f;
            Vector3 axis = new Vector3(dy, dx, 0f);
            if (dx == 0 && dy == 0) {
                axis.Assign(1, 0, 0);
                angle = 0;
            }
            Quaternion q = new Quaternion(angle, axis);
            rotation.Assign(q.Multiply(dragStartRotation, true));
        }
        Invalidate();
    }

    /// <summary>
    /// The main view looks through a perspective frustum from 3 / zoom units away, shifted by pan,
    /// and widened by the aperture while anaglyphic; the inset uses a fixed
    /// orthographic box. The right eye is shifted by anaglyphFocus / anaglyphOffset. The box is left
    /// out while anaglyphic unless drawBox is set. The engine draws the model from the view state
    /// handed to it, with the style's texture bound: 1 envmap, 2 cartoon, 3 the loaded image (the
    /// overlay, with pan and zoom, in the main view; the marker in the inset); 0 classic and
    /// 4 wire frame take none. The logo is drawn over the main view, but not into a snapshot.
    /// </summary>
    private void RenderScene(bool mainView, bool sketchPreview, bool rightEye) {
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glLoadIdentity();
        if (mainView) {
            double aspect = (double)Width / Height;
            double size = anaglyphEnabled ? 0.1d * aperture : 0.1d;
            GL.glFrustum(-size * aspect, size * aspect, -size, size, 0.2d, 400d);
        }
        else {
            GL.glOrtho(-1.5d, 1.5d, -1.5d, 1.5d, -400d, 400d);
        }
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glLoadIdentity();
        if (rightEye) {
            GL.glTranslatef(-anaglyphFocus / anaglyphOffset, 0.0f, 0.0f);
        }
        if (mainView) {
            GL.glTranslatef(panOffset.X, panOffset.Y, panOffset.Z - 3.0f / zoom);
        }
        Vector3 rotAxis = new Vector3();
        float angle = rotation.GetAngle(rotAxis);
        GL.glRotated(angle, rotAxis.X, rotAxis.Y, rotAxis.Z);
        if (mainView && (drawBox || !anaglyphEnabled)) {
            DrawEnvironment();
        }
        if (viewMode == 1) {
            BindEnvMapTexture();
        }
        else if (viewMode == 2) {
            BindCartoonTexture();
        }
        else if (viewMode == 3 && mainView) {
            BindOverlayTexture();
        }
        else if (viewMode == 3) {
            BindMarkerTexture();
        }
        NativeSetViewState(drawState, anaglyphEnabled, snapshotRequested, viewMode, panOffset.X, panOffset.Y, panOffset.Z, zoom);
        if (mainView || sketchPreview) {
            DrawPreviewModel();
        }
        if (mainView && !snapshotRequested) {
            DrawLogo();
        }
    }

    /// <summary>
    /// The logo lies in the bottom left corner of the view at a quarter of its texture's size,
    /// its near-white background left out through the alpha PrepareLogoTexture sets. Texture rows
    /// are stored bottom-up, so the top of the quad takes t = 1.
    /// </summary>
    private void DrawLogo() {
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glLoadIdentity();
        GL.glOrtho(0f, Width, Height, 0f, -1f, 1f);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glLoadIdentity();
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
        BindLogoTexture();
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_BLEND);
        GL.glBlendFunc(CsGL.OpenGL.OpenGL.GL_SRC_ALPHA, CsGL.OpenGL.OpenGL.GL_ONE_MINUS_SRC_ALPHA);
        GL.glColor3f(1.0f, 1.0f, 1.0f);
        GL.glBegin(CsGL.OpenGL.OpenGL.GL_QUADS);
        GL.glTexCoord2f(0.0f, 0.0f);
        GL.glVertex2f(8, Height - 8);
        GL.glTexCoord2f(1.0f, 0.0f);
        GL.glVertex2f(8 + logoWidth / 4, Height - 8);
        GL.glTexCoord2f(1.0f, 1.0f);
        GL.glVertex2f(8 + logoWidth / 4, Height - 8 - logoHeight / 4);
        GL.glTexCoord2f(0.0f, 1.0f);
        GL.glVertex2f(8, Height - 8 - logoHeight / 4);
        GL.glEnd();
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_BLEND);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
    }

    /// <summary>
    /// Draws outlinePoints as a closed line in view coordinates, with its own -1..1 orthographic
    /// projection, so it lies under the pointer whatever the view rotation. While sketching, the
    /// points are the current shape's contour, and its mirror draws a second, mirrored line.
    /// </summary>
    private void DrawPreviewModel() {
        if (outlinePoints.Count == 0) {
            return;
        }
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
        GL.glLoadIdentity();
        GL.glOrtho(-1d, 1d, -1d, 1d, -1d, 1d);
        GL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
        GL.glLoadIdentity();
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
        GL.glDisable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
        GL.glColor3f(0.0f, 0.0f, 0.0f);
        GL.glLineWidth(2.0f);
        bool mirror = drawState == StateSketching && Setup.graphicsBridge.GetMirror();
        int axis = Setup.graphicsBridge.GetMirrorAxis();
        float shift = Setup.graphicsBridge.GetMirrorShift();
        for (int pass = 0; pass < (mirror ? 2 : 1); pass++) {
            GL.glBegin(CsGL.OpenGL.OpenGL.GL_LINE_LOOP);
            for (int i = 0; i < outlinePoints.Count; i++) {
                Vector3 point = (Vector3)outlinePoints[i];
                float x = point.X;
                float y = point.Y;
                float z = point.Z;
                MirrorAxis(pass == 1, axis, shift, ref x, ref y, ref z);
                GL.glVertex3f(x, y, z);
            }
            GL.glEnd();
        }
        GL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
    }

    /// <summary>
    /// The engine tests the screen point against the shapes' contours; on a hit it makes that shape
    /// current itself. With select false the pick marker is left as it is.
    /// </summary>
    private unsafe bool PickShapeAt(int x, int y, bool select) {
        float resultX = 0f;
        float resultY = 0f;
        float resultZ = 0f;
        if (!NativeUnproject(panOffset.X, panOffset.Y, panOffset.Z, zoom, 0f, 0f, -1f, x, y, rotation.W, rotation.X, rotation.Y, rotation.Z, Width, Height, anaglyphEnabled, &resultX, &resultY, &resultZ)) {
            return false;
        }
        if (select) {
            pickX = x;
            pickY = y;
        }
        needsRedraw = true;
        if (Setup.Panels != null) {
            Setup.Panels.UpdateDisplay();
        }
        return true;
    }
}
