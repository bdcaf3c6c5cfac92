/*
 * The setters and ChangeSize store a height map and its drawing settings; UploadForFrameAndDraw
 * then draws them as grey-shaded GL quads, moved by the set translation. Heights are multiplied by
 * the set scale. Quads that touch a NaN height or a blacklisted pixel are skipped.
 */
using Tao.OpenGl;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// Draws a project's height map in an OpenGL viewport as a grid of quads, one vertex per pixel
    /// centre, shaded from black at the floor to white at the light's height.
    /// </summary>
    public class RhinoEmbossShader
    {
        private float[] _heights;
        private bool[] _blackList;
        private uint _bitmapX, _bitmapY;
        private float _pixelX, _pixelY, _scale = 1, _zLights = 1;
        private float _tx, _ty, _tz;

        public void SetTranslation(float x, float y, float z)
        {
            _tx = x;
            _ty = y;
            _tz = z;
        }

        public void SetBlackList(bool[] blackList)
        {
            _blackList = blackList;
        }

        public void SetZlights(double z)
        {
            // Non-positive values fall back to 1, so the shade division below stays defined.
            _zLights = z > 0 ? (float)z : 1;
        }

        public void SetHeightMap(float[] heights)
        {
            _heights = heights;
        }

        public void ChangeSize(uint bitmapX, uint bitmapY, uint sizeX, uint sizeY, float maxZ, float scale)
        {
            _bitmapX = bitmapX;
            _bitmapY = bitmapY;
            // World size of one pixel: a sizeX of 200 over a bitmapX of 100 gives 2 units.
            _pixelX = (float)sizeX / bitmapX;
            _pixelY = (float)sizeY / bitmapY;
            _scale = scale;
            // A non-positive maxZ keeps the previous light height.
            if (maxZ > 0) _zLights = maxZ;
        }

        public void PreOpenGL()
        {
            Gl.glEnable(Gl.GL_DEPTH_TEST);
        }

        public void UploadForFrameAndDraw()
        {
            // Draws nothing until a height map covers the whole bitmap.
            if (_heights == null || _heights.Length < _bitmapX * _bitmapY) return;
            // The attributes and matrix pushed here are popped at the end, which restores the
            // viewport's GL state.
            Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glPushMatrix();
            Gl.glTranslatef(_tx, _ty, _tz);
            Gl.glBegin(Gl.GL_QUADS);
            // A W×H map gives (W−1)×(H−1) quads.
            for (int j = 0; j + 1 < _bitmapY; j++)
            {
                for (int i = 0; i + 1 < _bitmapX; i++)
                {
                    int k = j * (int)_bitmapX + i;
                    // The corners, in order: the pixel, its right neighbour, and the two below
                    // them in the next row.
                    int[] corners = { k, k + 1, k + (int)_bitmapX + 1, k + (int)_bitmapX };
                    if (!Drawable(corners)) continue;
                    foreach (int c in corners)
                    {
                        // The shade runs from 0.2 to 1: a height at half the light height gives
                        // 0.2 + 0.8·0.5 = 0.6.
                        float h = _heights[c] * _scale, shade = 0.2f + 0.8f * System.Math.Max(0, System.Math.Min(1, h / _zLights));
                        Gl.glColor3f(shade, shade, shade);
                        Gl.glVertex3f((c % _bitmapX + 0.5f) * _pixelX, (c / _bitmapX + 0.5f) * _pixelY, h);
                    }
                }
            }
            Gl.glEnd();
            Gl.glPopMatrix();
            Gl.glPopAttrib();
        }

        private bool Drawable(int[] corners)
        {
            foreach (int c in corners)
            {
                // Pixels past the end of a shorter blacklist count as allowed.
                if (float.IsNaN(_heights[c]) || (_blackList != null && c < _blackList.Length && _blackList[c])) return false;
            }
            return true;
        }
    }
}
