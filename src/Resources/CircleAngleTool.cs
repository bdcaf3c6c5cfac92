using System;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.UI;

namespace Resources
{

  class CircleAngleTool : Rhino.UI.MouseCallback
    {
    // class wide fields
    System.Drawing.Color ccircle;
    System.Drawing.Color chighlight;
    System.Drawing.Color cpointPicked;
    System.Drawing.Color ccurrentPoint;

#region fields - private

    private bool cenabled = false;
    private bool m_highlighted = false;
    private bool m_isNewPoint = false;
    private double m_grabDistance;

    private EventHandler m_updateHandler;
    private EventHandler m_changeAngle;
    private Rhino.Geometry.Circle m_unitCircle;
    private Plane m_plane; // plane that the circle lies in

    private Point3d m_pGrab; //p int that is the starting point of the grab
    private Point3d m_pRotate;// the actual point of rotation

    private double m_degrees;
    #endregion

    /// <summary>
    /// Plane is a struct, so the tool keeps its own copy; later changes must go through Plane or
    /// SetOrigin.
    /// </summary>
    public CircleAngleTool(Plane pl)
        {
      ccircle = System.Drawing.Color.DarkBlue;
      chighlight = System.Drawing.Color.YellowGreen;
      m_plane = pl;
      cpointPicked = System.Drawing.Color.BlueViolet;
      ccurrentPoint = System.Drawing.Color.CornflowerBlue;
        }


    #region properties
    // Released
    public event EventHandler Released
        {
        add
            {
            // Lock-free subscribe: if another thread swapped the delegate between the read and the
            // exchange, the loop retries with the newer list.
            EventHandler handler = m_updateHandler;
            EventHandler handler2;
            do
                {
                handler2 = handler;
                EventHandler value2 = (EventHandler)Delegate.Combine(handler2, value);
                handler = System.Threading.Interlocked.CompareExchange(ref m_updateHandler, value2, handler2);
                } while (handler != handler2);
            }
        remove
            {
            EventHandler handler = m_updateHandler;
            EventHandler handler2;
            do
                {
                handler2 = handler;
                EventHandler value2 = (EventHandler)Delegate.Remove(handler2, value);
                handler = System.Threading.Interlocked.CompareExchange(ref m_updateHandler, value2, handler2);
                } while (handler != handler2);
            }
        }

    public event EventHandler AngleChanged
        {
        add
            {
            EventHandler handler = m_changeAngle;
            EventHandler handler2;
            do
                {
                handler2 = handler;
                EventHandler value2 = (EventHandler)Delegate.Combine(handler2, value);
                handler = System.Threading.Interlocked.CompareExchange(ref m_changeAngle, value2, handler2);
                } while (handler != handler2);
            }
        remove
            {
            EventHandler handler = m_changeAngle;
            EventHandler handler2;
            do
                {
                handler2 = handler;
                EventHandler value2 = (EventHandler)Delegate.Remove(handler2, value);
                handler = System.Threading.Interlocked.CompareExchange(ref m_changeAngle, value2, handler2);
                } while (handler != handler2);
            }
        }
    // AngleDegrees
    public double AngleDegrees
        {
        get
            {
            // The stored value is already in degrees, converted in OnMouseMove.
            return m_degrees;
            }
        }

    // OriginOffset
    public double OriginOffset
        {
        get
            {
            Point3d center = m_unitCircle.Center;
            return center.DistanceTo(m_plane.Origin);
            }

        }
    // SetOrigin
    public void SetOrigin(Rhino.Geometry.Point3d norm)
        {
        // The circle follows at the next redraw, since DrawMeasure rebuilds it from the plane
        // every frame.
        m_plane.Origin = norm;
        }

    // CircleColor
    public System.Drawing.Color CircleColor
        {
        get { return ccircle; }
        set { ccircle = value; }
        }

    public Plane Plane
        {
        get
            {
            return m_plane;
            }

        set
            {
            m_plane = value;
            }
        }
    // HighlightColor
    public System.Drawing.Color HighlightColor
        {
        get { return chighlight; }
        set { chighlight = value; }
        }

    // Active
    public bool Active
        {
        get
            {
            return cenabled;
            }
        set
            {
            // The static pipeline events are hooked or unhooked only on a change, so two trues in
            // a row draw the overlay once.
            if (cenabled == value) return;
            cenabled = value; // private inside the class
                              // call c Mouse call back set enabled (bool)
            Enabled = value; // c Mouse call back- public override bool Enabled { get; set;}
            if (cenabled)
                {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox += IncludeBounds;
                Rhino.Display.DisplayPipeline.DrawOverlay += DrawMeasure;
                }
            else
                {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox -= IncludeBounds;
                Rhino.Display.DisplayPipeline.DrawOverlay -= DrawMeasure;
                }
            }
        }
    #endregion
    #region callbacks

    // OnMouseMove
    protected override void OnMouseMove(MouseCallbackEventArgs e)
		{
		// MouseCallBack variables
		System.Drawing.Point p = e.ViewportPoint;
		Rhino.Geometry.Line ray;
		bool rc = e.View.ActiveViewport.GetFrustumLine(p.X, p.Y, out ray);
		double param;
		// The cursor ray is cut with the circle's plane so hover and drag both work on points in
		// that plane.
		rc = Rhino.Geometry.Intersect.Intersection.LinePlane(ray, m_plane, out param);
		Rhino.Geometry.Point3d point = ray.PointAt(param);

		// are we grabbing the rotation point?
		if (m_isNewPoint == false)
        {
			// aqcure measurements
			Rhino.Geometry.Point3d uc = m_unitCircle.ClosestPoint(point);

			// highlight when the mouse is within grab distance of the circle
			var distance = uc.DistanceTo(point);
			// m_grabDistance comes from the last DrawMeasure, so the band is about 13 pixels wide
			// at any zoom.
			if (distance < m_grabDistance)
            {
				// check to make sure it's no already highlighted
				if (m_highlighted == false)
                {
					// high light user feedback
					m_highlighted = true;
					// The grab point is captured only on entering the band, then stays fixed
					// through the drag as the zero angle.
					m_pGrab = m_unitCircle.ClosestPoint(point);
					e.View.Redraw();
                }

            }
            else
            {
			// check and return if needed to unhighlight
			if (m_highlighted == true)
                {
					// highlight user feedback
					m_highlighted = false;
					e.View.Redraw();
				}
            }


        }
        else
        {
            // redraw to show new rotation point. bonus find angle and send the point
            m_pRotate = m_unitCircle.ClosestPoint(point);
		  e.View.Redraw();

		  // based on new mouse moveset
		  Rhino.Geometry.Vector3d v1 = m_pGrab - m_unitCircle.Center;
		  Rhino.Geometry.Vector3d v2 = m_pRotate - m_unitCircle.Center;
		  // VectorAngle measures within m_plane and the result is converted to degrees; a quarter
		  // turn from the grab point gives 90.
		  m_degrees = Rhino.RhinoMath.ToDegrees(Rhino.Geometry.Vector3d.VectorAngle(v1, v2, m_plane));
		  Rhino.RhinoApp.WriteLine($"radians = {m_degrees}");
		  if (m_changeAngle != null)
          {
		    // Fires on every move during a drag, with null event args; listeners read
		    // AngleDegrees.
		    m_changeAngle(this, null);// send mousemoved event meaning rotated
          }


        }

		base.OnMouseMove(e);
		}

    // OnMouseDown
    protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
        // Only the left button can start a drag.
        if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
            return;
            }
        if (m_highlighted)
            {
            
            // Cancel keeps Rhino from handling this press itself once the drag starts.
            e.Cancel = true;
            m_isNewPoint = true;
            }
        base.OnMouseDown(e);
        }

    // OnMouseUp
    protected override void OnMouseUp(MouseCallbackEventArgs e)
        {
        // Any button release ends the drag and raises Released, even when no drag was in progress.
        m_isNewPoint = false;
        if (m_updateHandler != null)
            {
            //calls update event create 
            m_updateHandler(this, null);
            }

        base.OnMouseUp(e);
        }

    // Bounding Boxes
    public void IncludeBounds(object sender, CalculateBoundingBoxEventArgs e)
        {
        BoundingBox eBox = e.BoundingBox;
        // The points are added so the view's clipping range covers the drawn overlay.
        eBox.Union(m_pGrab);
        eBox.Union(m_pRotate);
        e.IncludeBoundingBox(eBox);
        }
    
    // DrawOverlay
    public void DrawMeasure(object sender, DrawEventArgs e)
        {
        // look at the unit circle and check it's size on screen
        double unitScale = 1.0;
        double pixelsPerUnit;
       
        // Pixels per unit is measured at the grab point; if the query fails or gives near zero,
        // unitScale stays 1 and the grab distance keeps its last value.
        if (e.Viewport.GetWorldToScreenScale(m_pGrab, out pixelsPerUnit))
            {
            if (pixelsPerUnit > RhinoMath.SqrtEpsilon)
                {
                // scale so that one unit is 20 pixels on screen
                unitScale = 20.0 / pixelsPerUnit;
                // Example: at 40 pixels per unit, unitScale is 0.5, the grab distance 0.325 (13
                // pixels) and the circle radius 1.0 (40 pixels).
                m_grabDistance = unitScale * 0.65;
                }
            }

        // Mouse handling hit-tests against the circle from the most recent draw.
        m_unitCircle = new Circle(m_plane, m_plane.Origin, unitScale * 2.0);
       
        e.Display.DrawCircle(m_unitCircle, ccircle);

		// draw lines from the center to the grab point and the rotation point
		if (m_isNewPoint)
        {

				e.Display.DrawPoint(m_pGrab, cpointPicked);
				e.Display.DrawPoint(m_pRotate, ccurrentPoint);
				e.Display.DrawLine(new Line(m_unitCircle.Center, m_pGrab), System.Drawing.Color.DarkBlue);
				e.Display.DrawLine(new Line(m_unitCircle.Center, m_pRotate), System.Drawing.Color.LightBlue);
          
		}



		}
    #endregion
    }
}
