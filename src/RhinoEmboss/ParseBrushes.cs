/*
 * Hidden Rhino command that rebuilds each brush in the plug-in's library from its curve and name,
 * saves the rebuilt template, and prints how many saves succeeded and how many failed.
 */
namespace RhinoEmboss
{
    using Resources;
    using Rhino;
    using Rhino.Commands;
    using RhinoEmboss.Kernel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    [CommandStyle(Style.Hidden), Guid("7FA87EFD-68B3-49BA-8368-F24D3B43F414")]
    public class ParseBrushes : Command
    {
        private static ParseBrushes _instance;

        /// <summary>
        /// Each construction replaces the static instance that Instance returns.
        /// </summary>
        public ParseBrushes()
        {
            _instance = this;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Both lists serve only as counters; their values are never read.
            List<bool> saved = new List<bool>();
            List<bool> failed = new List<bool>();
            foreach (BrushTemplate template in RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes)
            {
                Rhino.Geometry.Curve curve = template.Curve;
                // Brushes without a curve are skipped and counted in neither list.
                if (curve == null)
                {
                    continue;
                }
                BrushTemplate rebuilt = new BrushTemplate(curve, template.Name);
                if (rebuilt.Save())
                {
                    saved.Add(true);
                }
                else
                {
                    failed.Add(true);
                }
            }
            // Each line prints a count message when the list has entries and a different
            // string-table message when it is empty.
            RhinoApp.WriteLine(saved.Any() ? string.Format(StringTable2.GetString(0xdd6), saved.Count) : StringTable2.GetString(0xdb3));
            RhinoApp.WriteLine(failed.Any() ? string.Format(StringTable2.GetString(0xe26), failed.Count) : StringTable2.GetString(0xe13));
            // Reports success even when some saves failed.
            return Result.Success;
        }

        public static ParseBrushes Instance
        {
            get
            {
                return _instance;
            }
        }

        public override string EnglishName
        {
            get
            {
                return StringTable2.GetString(0xd9a);
            }
        }
    }
}
