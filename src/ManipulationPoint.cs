/*
 * ManipulationPoint lets a control point of a CurveObject be dragged with the left mouse button or
 * deleted with the right. Pressing sets Held, which records the mouse and local start positions
 * and hands DoHold and GetHeld to CurveUtility. DoHold moves the point by how far the mouse has
 * travelled. GetHeld turns false once the button is up, the release was flagged through Held, or
 * the object is gone. The point finds its own index by searching its curve's control point list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

public class ManipulationPoint : MonoBehaviour
{
	
	/// <summary>
	/// Found from the parent's CurveObject on the first click when not set.
	/// </summary>
	public CurveObject curve;
	
	/// <summary>
	/// Gets my index.
	/// </summary>
	/// <value>
	/// My index.
	/// </value>
	public int myIndex
	 {
        // Linear search by GameObject reference, keeping the last match; it returns 0 both for the
        // first point and for a point not in the list.
        get
		{
			int r =0;
			for(int i = 0;i < curve.curveControlPoints.Count;i++)
			{
				if(curve.curveControlPoints[i] == gameObject)
				{
					r = i;
				}
			}
                return r; 
        }
    }
	
	/// <summary>
	/// Set when Held drops from true to false, so the next GetHeld returns false once and clears
	/// it.
	/// </summary>
	private bool exitHeld = false;
	
	/// <summary>
	/// Whether this <see cref="ManipulationPoint"/> is held.
	/// </summary>
    public bool held = false;

    /// <summary>
    /// Gets the held value.
    /// </summary>
    /// <value>
    /// The held value.
    /// </value>
    public bool Held
    {
        get { return held; }
        set 
		{
			// While canClick is false, assignments are ignored and held keeps its value.
			if(canClick)
			{
	            if (held != value)
	            {
	                // Only a change from false to true starts a drag; setting true again while
	                // held does nothing.
	                if (!held)
	                {
	                    exitHeld = false;
	                    SetHeld();
	                }
	                else
					{
						// Exit Early on Get
	                   exitHeld = true;
	                }
	            }
				
	            held = value;
			}
        }
    }
	
	bool GetHeld()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// deleted point reports not held.
		if(this == null)
			return false;
		
		if(exitHeld)
		{
	   		exitHeld = false;
 	       	return false;
		}
		else if(!Input.GetMouseButton(0))
		{
			// Assigns through the Held setter, which also flags exitHeld, and yields false.
			return Held = false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// The click start position.
	/// </summary>
	private Vector3 clickStartPosition;
	
	/// <summary>
	/// The current click position.
	/// </summary>
	private Vector3 clickCurrentPosition;

    /// <summary>
    /// The delegate called when released.
    /// </summary>
    CurveUtilityDuplicates.EmptyVoid OnUnHeld;
	
	/// <summary>
	/// The start position.
	/// </summary>
	private Vector3 startPosition;

    /// <summary>
    /// The current position.
    /// </summary>
    private Vector3 currentPosition;

	/// <summary>
	/// Set to true to allow clicking.
	/// </summary>
	public bool canClick = true;
	
	/// <summary>
	/// Sets the held value.
	/// </summary>
	void SetHeld()
	{
		clickStartPosition = Input.mousePosition;
		startPosition = transform.localPosition;
		
		if(OnUnHeld != null)
		CurveUtility.DoFuncUntilBangFuncThenFunc(DoHold, GetHeld, OnUnHeld, this);
		else
		CurveUtility.DoFuncUntilBangFunc(DoHold, GetHeld, this);
	}
	
	/// <summary>
	/// Does the hold command.
	/// </summary>
	void DoHold()
	{
		// Mouse travel in pixels is divided per axis by ScreenRatio and applied along the camera's
		// up and right from where the drag began; e.g. moving 50 pixels up with ScreenRatio.y of
		// 100 shifts the point 0.5 units along camera up.
		Vector3 v2 = startPosition - ((((clickStartPosition.y-Input.mousePosition.y))*Camera.main.transform.up)/ManipulationPoint.ScreenRatio.y) - ((((clickStartPosition.x-Input.mousePosition.x))*Camera.main.transform.right)/ManipulationPoint.ScreenRatio.x);
		transform.localPosition = v2;
	}
	
	/// <summary>
	/// Shared by every point; both components divide pixel deltas in DoHold, so they must be
	/// nonzero.
	/// </summary>
	public static Vector2 ScreenRatio;
	
	
	
	void OnMouseDown()
	{
		if(!curve)
		{
			curve = transform.parent.gameObject.GetComponent<CurveObject>();
		}
		
		// Remove Check for right click 
		if(Input.GetMouseButton(1))
		{
			// When the right button is down during the press, the point is removed from the
			// curve's list before it is destroyed, so the list keeps no destroyed entries.
			if(curve != null)
			curve.curveControlPoints.Remove(gameObject);
			
			Destroy(gameObject);
		}
		else
		Held = true;
	}
	
	void OnMouseUp()
	{
		Held = false;
	}
	
	// OnMouseDown comes for the left button alone, so a right click over the point is passed to it
	// here.
	void OnMouseOver()
	{
		if(Input.GetMouseButtonDown(1))
			OnMouseDown();
	}
}
