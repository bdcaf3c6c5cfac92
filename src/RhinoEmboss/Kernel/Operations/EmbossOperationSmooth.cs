/*
 * Holds the settings and recorded drag samples of a mouse-driven smoothing operation. The
 * constructor sets strength 1, size 2 and step factor 5, then calls ScaleCircle after Size has
 * been assigned. During a stroke, SaveStep appends one SmoothAction per sample, creating the Steps
 * list on the first call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using RhinoEmboss.Kernel.Properties;

namespace RhinoEmboss.Kernel.Operations
{
    // 当作用域已严格检查，不实现 ICloneable 秘密
    // 只实现用鼠标进行操作（单击拖移）；
    public class EmbossOperationSmooth : EmbossOperationMouse
    {
        #region Constructors
        public EmbossOperationSmooth()
            : base()
        {
            this.Strength = 1;
            this.Size = 2;
            this.StepFactor = 5;
            ScaleCircle();
        }
        #endregion

        #region Methods
        public override EmbossOperation Duplicate()
        {
            return null;
        }

        public void SaveStep(Point3d refPoint, float sizeMid)
        {
            // Steps stays null until the first sample is saved, so any code that reads it must
            // check for null.
            if (null == Steps)
                Steps = new List<SmoothAction>();
            // Each sample keeps its own reference point and mid size, and samples are appended in
            // call order.
            SmoothAction action = new SmoothAction();
            action.Origin = refPoint;
            action.SizeMid = sizeMid;
            Steps.Add(action);
        }
        #endregion

        #region Other Members
        public List<SmoothAction> Steps;

        public int Strength { get; set; }

        public int StepFactor { get; set; }
        #endregion
    }

    // 当作用域已严格检查，不实现 ICloneable 秘密
    // 只实现用鼠标进行操作（单击拖移）；
    public class SmoothAction
    {
        #region Constructors
        public SmoothAction()
        {
        }
        #endregion

        #region Other Members
        public Point3d Origin { get; set; }
        public float SizeMid { get; set; }
        #endregion
    }
}
