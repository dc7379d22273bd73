// Stands in for CsGL (the OpenGL control and GL calls); it draws nothing.
using System.Drawing;
using System.Windows.Forms;

namespace CsGL.OpenGL {
    /// <summary>
    /// Paints its area black and then calls glDraw, where the real control would render with
    /// OpenGL.
    /// </summary>
    public class OpenGLControl : UserControl {
        public virtual void glDraw() {
        }

        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(Color.Black);
            glDraw();
        }
    }
}
