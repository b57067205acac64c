/*
 * Turns a single finger's touch into a gesture string. When the touch begins, it stores the start
 * point in BeganPosition and casts a camera ray to set touchZoneName. When it ends, it measures
 * the drag from that start point and returns "tap", a direction, or "notDetect". BeganPosition is
 * kept between frames, so a begin and an end that come in different frames still pair up.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour {
   

   public string touchZoneName;

    Camera myCamera;

    //Начальная позиция тача
    Vector2 BeganPosition;


    //Конечная позиция тача
    Vector2 EndedPosition;

    /// <summary>
    /// Swipe threshold in screen pixels. The check is a strict greater-than, so a drag of exactly
    /// 100 still counts as a tap.
    /// </summary>
    int swypeDistance = 100;

    void Start () {
	
        // Takes whatever Camera FindObjectOfType returns. Start runs before any Update, so the
        // camera is set before DetectTouchZoneName uses it.
        myCamera = (Camera)FindObjectOfType(typeof(Camera));
        calcSwypeDistance();
	}
	
	void Update () {
	
        touchDetected();

    }

    void calcSwypeDistance()
    {
    }

    


    public string touchDetected()
    {
        // A frame with zero touches, or with two or more, falls through to "notDetect".
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                BeganPosition = Input.GetTouch(0).position;
                DetectTouchZoneName(BeganPosition);
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                EndedPosition = Input.GetTouch(0).position;
                // Example: a touch that begins at (100,100) and ends at (300,150) gives a change
                // of (200,50). The distance is about 206, which is over 100, so calcDirection
                // returns "right".
                Vector2 CurentChanges = EndedPosition - BeganPosition;


                if (Vector2.Distance(BeganPosition, EndedPosition) > swypeDistance)
                {
                

                    return calcDirection(CurentChanges);
                }
                else
                {
                    return "tap";
                    
                }
            }
        }
        return "notDetect";
    }

    /// <summary>
    /// Returns the axis with the larger movement, and a tie goes to the horizontal side. A change
    /// with a zero x or y matches no quadrant, so a pure (200,0) swipe returns "notDetect".
    /// </summary>
    public string calcDirection(Vector2 CurrentChange)
    {

        if (CurrentChange.x > 0 && CurrentChange.y > 0) //right or up
        {
            if (CurrentChange.x >= CurrentChange.y)
            {
                return "right";
            }
            else
            {
                return "up";
            }
        }
        if (CurrentChange.x > 0 && CurrentChange.y < 0)//right or down
        {
            if (CurrentChange.x >= -CurrentChange.y)
            {
                return "right";
            }
            else
            {
                return "down";
            }
        }
        if (CurrentChange.x < 0 && CurrentChange.y < 0)//left or down
        {
            // Both values are negative here, so x <= y means |x| >= |y|. For example, (-200,-50)
            // gives "left".
            if (CurrentChange.x <= CurrentChange.y)
            {
                return "left";
            }
            else
            {
                return "down";
            }
        }
        if (CurrentChange.x < 0 && CurrentChange.y > 0)//left or up
        {
            if (CurrentChange.x <= -CurrentChange.y)
            {
                return "left";
            }
            else
            {
                return "up";
            }
        }
        return  "notDetect";
    }

    public void DetectTouchZoneName(Vector2 tapPoint)
    {
        Ray ray = myCamera.ScreenPointToRay(tapPoint);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            // The collider's object name must match exactly. Any other hit, or no hit at all,
            // clears touchZoneName.
            if (hit.collider.gameObject.name == "TouchZone")
            {
                touchZoneName = "TouchZone";
            }
            else
            {
                touchZoneName = string.Empty;
            }
        }
        else
        {
            touchZoneName = string.Empty;
        }
    }
}
