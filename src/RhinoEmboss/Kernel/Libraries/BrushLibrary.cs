using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.Input;
using Rhino.UI;

namespace RhinoEmboss.Kernel.Libraries
{
    [Serializable()]
    public class BrushLibrary
    {
        #region members

        private List<BrushTemplate> _brushes;

        #endregion members

        #region constructors

        /// <summary>
        /// Starts with an empty list and does not touch the disk.
        /// </summary>
        public BrushLibrary()
        {
            _brushes = new List<BrushTemplate>();
        }

        public BrushLibrary(bool loadBrushes)
        {
            _brushes = new List<BrushTemplate>();

            if (loadBrushes) // load brushes from disk
            {
                // This throws if the brushes folder does not exist.
                string[] files = System.IO.Directory.GetFiles(
                    RhinoEmbossPlugIn.ThePlugIn.BrushesFolder, "*.zBRUSH");
                BrushTemplate brush;
                foreach (string fileName in files)
                {// loop through each .zBRUSH-file in current folder
                    brush = new BrushTemplate(fileName);
                    _brushes.Add(brush); // append read-brush to brush list
                }
            }
        }

        #endregion constructors

        #region properties

        public List<BrushTemplate> Brushes
        {
            get { return _brushes; }
            set { _brushes = value; }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Copies a *.zbrush-file into the brushes directory.
        /// </summary>
        /// <param name="fullpathfilename">The full path filename.</param>
        public bool AddNewBrush(string fullpathfilename)
        {
            if (string.IsNullOrEmpty(fullpathfilename))
            {
                return false;
            }
            if (!File.Exists(fullpathfilename))
            {
                return false;
            }

            string s = Path.GetExtension(fullpathfilename);
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            s = s.ToUpper();

            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            // The extension was upper-cased, so the check ignores case.
            if (s.Contains(".ZBRUSH")) // file extension is correct
            {
                string bShortFileName = Path.GetFileName(fullpathfilename);
                string bNewFileName =
                    Path.Combine(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder, bShortFileName);

                try
                {
                    // Copy does not overwrite, so a brush file that already exists in the folder
                    // makes the import fail and return false.
                    File.Copy(fullpathfilename, bNewFileName);
                }
                catch
                {
                    return false;
                }

                // since a new brush is added; reload the brush-library
                Reload();
                return true;
            }
            return false; // error if the new brush-file is not a .zBrush-file

        }


        /// <summary>
        /// Checks whether a brush with the given name exists.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        ///   <c>true</c> if a brush with the specified name exists; otherwise, <c>false</c>.
        /// </returns>
        public bool ExistByName(string fileName)
        {
            foreach (BrushTemplate brush in _brushes)
            {
                // The comparison is exact and case-sensitive.
                if (brush.Name == fileName)
                {
                    return true; // found a entry with the same brush name
                }
            }
            return false; // no brush with same name found so far
        }

        /// <summary>
        /// Reloads the list of brushes from brush path.
        /// </summary>
        private void Reload()
        {
            // The list is cleared before the folder is read, so if reading the folder throws, the
            // library is left empty.
            _brushes.Clear();
            string[] files =
                Directory.GetFiles(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder, "*.zBRUSH");
            BrushTemplate brush;
            foreach (string fileName in files) // loop through each file in current folder
            {
                brush = new BrushTemplate(fileName);
                _brushes.Add(brush); // append read-brush to brush list
            }
        }

        public BrushTemplate FindByName(string name)
        {
            foreach (BrushTemplate brush in _brushes)
            {
                if (brush.Name == name)
                {
                    return brush;
                }
            }
            return null;
        }

        public bool DeleteByName(string name)
        {
            int i = 0;
            // Only the first brush with a matching name is removed.
            while (i < _brushes.Count)
            {
                if (_brushes[i].Name == name)
                {
                    BrushTemplate removed = _brushes[i];
                    _brushes.RemoveAt(i);
                    File.Delete(Path.Combine(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder, removed.Name + ".zBRUSH"));
                    return true;
                }
                i += 1;
            }
            // The list is rebuilt from disk only when no brush matched.
            Reload();
            return false;
        }


        /// <summary>
        /// Saves unsaved brushes from (starting) to end
        /// </summary>
        public void SaveUnsaved()
        {            
            string bLookupfilePath;
            foreach (BrushTemplate bBrush in _brushes)
            {
                string bShortFileName = bBrush.Name;
                string bExtension = ".zBRUSH";
                string bTempFileName = bShortFileName + bExtension;
                // A brush counts as saved when its name plus ".zBRUSH" exists in the brushes
                // folder.
                bLookupfilePath = Path.Combine(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder, bTempFileName);


                if (!File.Exists(bLookupfilePath))
                {// only save if file does not already exist
                    bBrush.Save();
                }
            }            
        }

        public string GetNewBrushName()
        {
            // Numbers are zero-padded to three digits by the checks below. For example, 7 gives
            // "B007" and 42 gives "B042". From 100 on there is no prefix, so 150 gives "150".
            int i = 1;
            while (true)
            {
                string Prefix = string.Empty;
                if (i < 100)
                {
                    Prefix = "B0";
                }
                // This check must stay after the i < 100 one so that it overrides "B0" for single
                // digits.
                if (i < 10)
                {
                    Prefix = "B00";
                }
                string name = string.Format("{0}{1}", Prefix, i);
                // The loop ends only when no brush has that name.
                if (FindByName(name) == null)
                {
                    return name;
                }
                i += 1;
            }
        }

        /// <summary>
        /// Saves or replaces a brush.
        /// </summary>
        /// <param name="brush">The brush.</param>
        public bool SaveOrReplace(BrushTemplate brush)
        {
            if (_brushes == null)
            {
                return false;
            }


            // 1. save brush to file
            bool ret = brush.Save();

            // 2. refresh local library
            Reload();
            return ret;

        }

        #endregion methods

    }
}
