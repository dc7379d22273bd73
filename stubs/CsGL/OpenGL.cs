// Stands in for CsGL (the OpenGL control and GL calls); it draws nothing.
namespace CsGL.OpenGL {
    /// <summary>
    /// The GL_* constants the designer names, with their values from the OpenGL 1.1 gl.h.
    /// </summary>
    public sealed class OpenGL {
        public const uint GL_LINE_LOOP = 0x0002;
        public const uint GL_TRIANGLE_FAN = 0x0006;
        public const uint GL_QUADS = 0x0007;
        public const uint GL_DEPTH_BUFFER_BIT = 0x00000100;
        public const uint GL_SRC_ALPHA = 0x0302;
        public const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
        public const uint GL_COLOR_BUFFER_BIT = 0x00004000;
        public const uint GL_FRONT = 0x0404;
        public const uint GL_CULL_FACE = 0x0B44;
        public const uint GL_LIGHTING = 0x0B50;
        public const uint GL_DEPTH_TEST = 0x0B71;
        public const uint GL_BLEND = 0x0BE2;
        public const uint GL_PERSPECTIVE_CORRECTION_HINT = 0x0C50;
        public const uint GL_POLYGON_SMOOTH_HINT = 0x0C53;
        public const uint GL_TEXTURE_2D = 0x0DE1;
        public const uint GL_NICEST = 0x1102;
        public const uint GL_AMBIENT = 0x1200;
        public const uint GL_DIFFUSE = 0x1201;
        public const uint GL_SPECULAR = 0x1202;
        public const uint GL_POSITION = 0x1203;
        public const uint GL_COMPILE = 0x1300;
        public const uint GL_UNSIGNED_BYTE = 0x1401;
        public const uint GL_EMISSION = 0x1600;
        public const uint GL_SHININESS = 0x1601;
        public const uint GL_MODELVIEW = 0x1700;
        public const uint GL_PROJECTION = 0x1701;
        public const uint GL_RGB = 0x1907;
        public const uint GL_RGBA = 0x1908;
        public const uint GL_MODULATE = 0x2100;
        public const uint GL_DECAL = 0x2101;
        public const uint GL_TEXTURE_ENV_MODE = 0x2200;
        public const uint GL_TEXTURE_ENV_COLOR = 0x2201;
        public const uint GL_TEXTURE_ENV = 0x2300;
        public const uint GL_LINEAR = 0x2601;
        public const uint GL_TEXTURE_MAG_FILTER = 0x2800;
        public const uint GL_TEXTURE_MIN_FILTER = 0x2801;
        public const uint GL_TEXTURE_WRAP_S = 0x2802;
        public const uint GL_TEXTURE_WRAP_T = 0x2803;
        public const uint GL_CLAMP = 0x2900;
        public const uint GL_REPEAT = 0x2901;
        public const uint GL_LIGHT0 = 0x4000;
        public const uint GL_LIGHT1 = 0x4001;
    }
}
