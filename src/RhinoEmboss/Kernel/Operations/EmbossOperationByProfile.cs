/*
 * An emboss operation driven by a brush profile, adding an offset, a brush template and a height
 * to the state inherited from EmbossOperation. Setting any of the three properties raises the
 * modified notification. Only Offset also flags the operation for recalculation, and only Brush
 * fires BrushChanged. New instances start with a random colour and the plug-in library's first
 * brush, and Duplicate builds a copy from the current settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Resources;

namespace RhinoEmboss.Kernel.Operations
{
    [Serializable]
    internal class EmbossOperationByProfile : EmbossOperation, IHeightProvider
    {
        #region Поля
        
        private double _height;
        private double _offset;
        private BrushTemplate _brush;

        /// <summary>
        /// The field target puts NonSerialized on the event's backing field, so subscribers are not
        /// serialized with the operation.
        /// </summary>
        [field:NonSerialized]
        public event EventHandler BrushChanged;

        #endregion

        #region Свойства

        public double Offset
        {
            set
            {
                _offset = value;
                NeedToBeCalculate = true;
                RaiseModified();
            }
            get { return _offset; }
        }

        public BrushTemplate Brush
        {
            set
            {
                _brush = value;
                if (BrushChanged != null)
                {
                    BrushChanged(this, null);
                }
                RaiseModified();
            }
            get { return _brush; }
        }

        public double Height
        {
            set
            {
                _height = value;
                RaiseModified();
            }
            get { return _height; }
        }

        #endregion

        #region Конструкторы

        public EmbossOperationByProfile()
        {
            Random rnd = new Random();
            Enable = true;
            ShowGumballs = true;
            // Next(255) returns 0 to 254, so each channel stays below 255.
            Color = Color.FromArgb(rnd.Next(255), rnd.Next(255), rnd.Next(255));
            CurvesID = new List<Guid>();
            _offset = 5;
            Height = 1;
            NeedToBeCalculate = true;
            DeleteInsideNestedCurves = false;
            // If the library is empty, or its first entry is null, _brush stays null.
            if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Count == 0)
            {
                return;
            }
            if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[0] != null)
            {
                _brush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[0];
            }
        }

        #endregion

        #region Методы

        public override EmbossOperation Duplicate()
        {
            // The constructor runs before the initializer, so its random colour and library brush
            // are overwritten. NeedToBeCalculate comes after Offset, so the source's flag replaces
            // the true that the Offset setter sets. _brush is set directly, so BrushChanged does
            // not fire on the copy.
            var eo = new EmbossOperationByProfile
                         {
                             Color = Color,
                             Enable = Enable,
                             ShowGumballs = ShowGumballs,
                             Height = Height,
                             _brush = _brush,
                             CurvesID = new List<Guid>(CurvesID),
                             Offset = _offset,
                             ZStart = ZStart,
                             OperationType = OperationType,
                             DeleteInsideNestedCurves = DeleteInsideNestedCurves,
                             NeedToBeCalculate = NeedToBeCalculate,
                             Position = Position
                         };
            return eo;
        }
        #endregion
    }
}
