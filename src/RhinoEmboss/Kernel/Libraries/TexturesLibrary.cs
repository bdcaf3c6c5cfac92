/*
 * Keeps a list of textures built from the image files under the plug-in's textures folder,
 * including its subfolders. Adding and deleting work on the files themselves, and Refresh then
 * rebuilds the whole list from disk. The list therefore mirrors the folder rather than being
 * edited in place. Lookups compare against Texture.Name, the file name without extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RhinoEmboss.Kernel.Libraries
{
    public class TexturesLibrary
    {
        private List<Texture> _textures;

        /// <summary>
        /// The constructor scans the folder at once, so the textures folder must exist when a
        /// library is created.
        /// </summary>
        public TexturesLibrary()
        {
            Refresh();
        }

        public List<Texture> Textures
        {
            set { _textures = value; }
            get { return _textures; }
        }

        public bool AddNewTexture(string fullpathfilename)
        {
            if (!File.Exists(fullpathfilename)) return false;

            string extension = Path.GetExtension(fullpathfilename).ToUpper();

            // Matching on the upper-cased extension makes case irrelevant; these are the same six
            // types Refresh accepts.
            if (extension.Contains(".BMP") ||
                extension.Contains(".PNG") ||
                extension.Contains(".JPG") ||
                extension.Contains(".GIF") ||
                extension.Contains(".TIF") ||
                extension.Contains(".ICO"))
            {
                string filenameNotPartialPath = Path.GetFileName(fullpathfilename);
                string destFile = Path.Combine(RhinoEmbossPlugIn.ThePlugIn.TexturesFolder,
                                               filenameNotPartialPath);
                try
                {
                    // File.Copy does not overwrite here, so a file of the same name already in the
                    // folder makes it throw, and that is reported as false.
                    File.Copy(fullpathfilename, destFile);
                }
                catch
                {
                    return false;
                }
                Refresh();
                return true;
            }
            return false;
        }

        public Texture FindByName(string name)
        {
            if (String.IsNullOrEmpty(name)) return null;
            if (Textures == null) return null;
            // Returns the first exact, case-sensitive match; two files with the same name in
            // different subfolders give the same Name, and only the first is found.
            return Textures.FirstOrDefault(i => i.Name == name);
        }

        public bool DeleteByName(string textureName)
        {
            foreach (Texture dtext in _textures)
            {
                if (dtext.Name == textureName)
                {
                    // The file is deleted from disk and Refresh drops it from the list; returning
                    // at once means the loop does not go on over the list Refresh has just
                    // replaced.
                    File.Delete(dtext.FileName);
                    Refresh();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The argument is compared with Texture.Name, so it must be a name without extension.
        /// </summary>
        public bool ExistByName(string fileName)
        {
            foreach (Texture t in _textures)
            {
                if (t.Name == fileName)
                {
                    return true;
                }
            }
            return false;
        }

        public void Refresh()
        {
            _textures = new List<Texture>();
            string[] imageExtensions = {".bmp", ".png", ".jpg", ".gif", ".tif", ".ico"};
            // Extensions are lower-cased before matching, so .PNG and .png both count; sAllFiles
            // is the search pattern handed to GetFiles.
            IEnumerable<string> files = Directory.GetFiles(RhinoEmbossPlugIn.ThePlugIn.TexturesFolder,
                                                           Resources.StringResources.sAllFiles,
                                                           SearchOption.AllDirectories).
                Where(c => imageExtensions.Contains(Path.GetExtension(c).ToLower()));
            foreach (string fileName in files)
            {
                // Each Texture opens its image here, so a file with a listed extension that cannot
                // be read as an image throws and stops the rebuild.
                _textures.Add(new Texture(fileName));
            }
        }
    }
}
