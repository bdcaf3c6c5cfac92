/*
 * Holds one image file in memory together with its path, its name (the file name without
 * extension) and its pixel size.
 */
using System.Drawing;
using System.IO;

namespace RhinoEmboss.Kernel.Libraries
{
    public class Texture
    {
        private Bitmap _bitmap;
        private string _filename;
        private string _name;
        private Size _size;

        public Texture(string fileName)
        {
            FileName = fileName;
            Name = Path.GetFileNameWithoutExtension(fileName);
            // The bitmap is copied and the file-backed original disposed, because a Bitmap opened
            // from a file keeps the file locked while it lives.
            var orig = new Bitmap(fileName);
            _bitmap = new Bitmap(orig);
            orig.Dispose();
            // Size is read once here; assigning Bitmap later leaves it unchanged.
            Size = _bitmap.Size;
        }

        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public Bitmap Bitmap
        {
            get { return _bitmap; }
            set { _bitmap = value; }
        }
    }
}
