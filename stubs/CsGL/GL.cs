// Stands in for CsGL (the OpenGL control and GL calls); it draws nothing.
using System;

namespace CsGL.OpenGL {
    /// <summary>
    /// The GL calls the designer makes. They draw nothing: glGenLists and glGenTextures hand out
    /// fresh ids from counters, and glReadPixels reads black.
    /// </summary>
    public sealed class GL {
        private static uint nextList = 1;
        private static uint nextTexture = 1;

        /// <summary>
        /// With range 0 this returns the current counter, and a negative range wraps through the
        /// uint cast; real glGenLists returns 0 in both cases, and raises GL_INVALID_VALUE for a
        /// negative range.
        /// </summary>
        public static uint glGenLists(int range) {
            uint first = nextList;
            nextList += (uint)range;
            return first;
        }

        public static void glGenTextures(int n, uint[] textures) {
            for (int i = 0; i < n; i++) {
                textures[i] = nextTexture++;
            }
        }

        /// <summary>
        /// Position, size, format and type are ignored and the whole array is zeroed, whereas real
        /// glReadPixels reads the framebuffer and writes only width × height pixels in the given
        /// format.
        /// </summary>
        public static void glReadPixels(int x, int y, int width, int height, uint format, uint type, byte[] pixels) {
            Array.Clear(pixels, 0, pixels.Length);
        }

        public static void glBegin(uint mode) {
        }

        public static void glEnd() {
        }

        public static void glBindTexture(uint target, uint texture) {
        }

        public static void glBlendFunc(uint sfactor, uint dfactor) {
        }

        public static void glNewList(uint list, uint mode) {
        }

        public static void glEndList() {
        }

        public static void glCallList(uint list) {
        }

        public static void glClear(uint mask) {
        }

        public static void glClearColor(float red, float green, float blue, float alpha) {
        }

        public static void glColor3f(float red, float green, float blue) {
        }

        public static void glColorMask(byte red, byte green, byte blue, byte alpha) {
        }

        public static void glEnable(uint cap) {
        }

        public static void glDisable(uint cap) {
        }

        public static void glDrawPixels(int width, int height, uint format, uint type, byte[] pixels) {
        }

        public static void glRasterPos2f(float x, float y) {
        }

        public static void glHint(uint target, uint mode) {
        }

        public static void glLightfv(uint light, uint pname, float[] parameters) {
        }

        public static void glMaterialfv(uint face, uint pname, float[] parameters) {
        }

        public static void glLineWidth(float width) {
        }

        public static void glPointSize(float size) {
        }

        public static void glMatrixMode(uint mode) {
        }

        public static void glLoadIdentity() {
        }

        public static void glPushMatrix() {
        }

        public static void glPopMatrix() {
        }

        public static void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar) {
        }

        public static void glFrustum(double left, double right, double bottom, double top, double zNear, double zFar) {
        }

        public static void glTranslatef(float x, float y, float z) {
        }

        public static void glRotated(double angle, double x, double y, double z) {
        }

        public static void glViewport(int x, int y, int width, int height) {
        }

        public static void glNormal3f(float x, float y, float z) {
        }

        public static void glVertex2f(float x, float y) {
        }

        public static void glVertex3f(float x, float y, float z) {
        }

        public static void glTexCoord2f(float s, float t) {
        }

        public static void glTexEnvf(uint target, uint pname, float param) {
        }

        public static void glTexEnvfv(uint target, uint pname, float[] parameters) {
        }

        public static void glTexParameterf(uint target, uint pname, float param) {
        }

        public static void glTexImage2D(uint target, int level, int internalformat, int width, int height, int border, uint format, uint type, byte[] pixels) {
        }
    }
}
