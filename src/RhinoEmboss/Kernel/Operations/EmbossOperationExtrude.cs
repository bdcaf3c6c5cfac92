/*
 * A serializable emboss operation that adds an extrusion height to the base operation's settings,
 * sets its defaults in the constructor and copies itself through Duplicate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Resources;

namespace RhinoEmboss.Kernel.Operations
{
    [Serializable()]
    class EmbossOperationExtrude : EmbossOperation, IHeightProvider
    {
        #region Variables

        private double _height;
        #endregion

        public EmbossOperationExtrude()
            : base()
        {

            // Default values

            Enable = true;
            ShowGumballs = true;           
            Color = System.Drawing.Color.FromArgb(214, 224, 236);
            CurvesID = new List<Guid>();
            // Assigning through the setter means RaiseModified fires during construction too.
            Height = 1;
            NeedToBeCalculate = true;
            DeleteInsideNestedCurves = false;
        }

        #region public methods

        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                // The new value is stored before RaiseModified runs, so anything reacting to the
                // event reads the updated height.
                _height = value;
                RaiseModified();
                RaiseModified();
            }
        }

        #endregion

        #region Override methods

        public override EmbossOperation Duplicate()
        {
            EmbossOperationExtrude emb = new EmbossOperationExtrude();
            emb.Color = Color;
            emb.Enable = Enable;
            emb.ShowGumballs = ShowGumballs;
            emb.Height = Height;
            // The curve id list is copied, so adding or removing ids on the duplicate leaves the
            // original's list untouched.
            emb.CurvesID = new List<Guid>(CurvesID);
            emb.ZStart = ZStart;
            emb.OperationType = OperationType;
            emb.DeleteInsideNestedCurves = DeleteInsideNestedCurves;
            emb.NeedToBeCalculate = NeedToBeCalculate;
            emb.Position = Position;
            return emb;
        }

        #endregion

    }
}
