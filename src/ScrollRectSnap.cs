/*
 * Snaps a horizontal ScrollRect to one of `screens` evenly spaced normalized positions. DragBegin,
 * DragEnd and OnScrolling are called from outside. When a drag is released, EndScrolling picks a
 * target page, moving one page on a fast flick, and Update lerps horizontalNormalizedPosition to
 * that page. The flags scrolling, autoScrolling, LerpH and scrollStarted track dragging, snapping
 * and overall motion, and page indices are reported through the Start, Scrolling and EndScrolling
 * events.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour {

    private int target;
    /// <summary>
    /// Tolerance for float comparisons; ten times this value also bounds the allowed overscroll
    /// when snapping.
    /// </summary>
    private static float roundValue = 0.001f;	//to compare floats
    private float[] points;                     //Points within the range of 0 and 1 to snap the GUI to

    [Tooltip("how many screens or pages are there within the content (steps)")]
    public int screens = 1;
    [Tooltip("How quickly the GUI snaps to each panel")]
    public float snapSpeed;
    public float inertiaCutoffMagnitude;
    /// <summary>
    /// Empty default handlers let these events be invoked without a null check.
    /// </summary>
    public System.Action<int> StartScrollingEvent = delegate (int a) { };
    public System.Action<int> ScrollingEvent = delegate (int a) { };
    public System.Action<int> EndScrollingEvent = delegate (int a) { };

    private float stepSize;	                    //Size between points
    private ScrollRect scroll;


    /// <remarks>
    /// Horizontal Snapping variables
    /// </remarks>    
    private bool LerpH;	            			//Should we start LerpHing at a horizontal position ?
    private float targetH;						//The horizontal position we want to snap to

    [Tooltip("Snap horizontally")]
    public bool snapInH = true;			        //Should we snap horizontally ?


    private bool dragInit = true;
    private int dragStartNearest;
    private bool autoScrolling;
    private bool scrolling;
    private bool scrollStarted;
    public float scrollSpeed;
    private float startNormalizedPosition;
    private float startTime;
    private float endTime;
    public int Target
    {
        get
        {
            return target;
        }
    }

    void Start()
    {
        scroll = gameObject.GetComponent<ScrollRect>();
        scroll.inertia = true;
        //Calculate the step size for snapping 
        if (screens > 1)
        {
            points = new float[screens];
            // Example: screens 5 gives a stepSize of 0.25 and points 0, 0.25, 0.5, 0.75 and 1.
            stepSize = 1.0f / (screens - 1);
            for (int i = 0; i < screens; i++)
            {
                points[i] = i * stepSize;
            }
        }
        else
        {
            points = new float[1];
            points[0] = 0;
        }
        // Initial snap to the nearest point, using the fixed 0.1 second duration.
        EndScrolling(true);
    }

    void Update()
    {
        if (scrollStarted)
        {
            // While motion is in progress, reports the page nearest the current position every
            // frame.
            int index = FindActualIndex(scroll.horizontalNormalizedPosition, points, (int)scroll.velocity.x);
            ScrollingEvent(index);
        }
        if (!scrolling)
        {
            if (LerpH)
            {
                // InverseLerp clamps t to 0..1; e.g. with a 0.1 second snap, 0.05 seconds in gives
                // t 0.5, halfway to the target.
                float t = Mathf.InverseLerp(startTime, endTime, Time.time);
                scroll.horizontalNormalizedPosition = Mathf.Lerp(startNormalizedPosition, targetH, t);
                if (Mathf.Abs(scroll.horizontalNormalizedPosition - targetH) < roundValue)
                {
                    scroll.velocity = Vector2.one;
                    scrollStarted
                        = LerpH = false;
                    EndScrollingEvent(target);
                }
            }
        }
        // Handles release while the content is still coasting: DragEnd is retried each frame until
        // speed drops below scrollSpeed, then the snap starts.
        if (!scrolling && !LerpH && !autoScrolling && scrollStarted)
        {
            DragEnd();
        }
    }

    public void SetSelectedID(int target)
    {
        this.target = target;
        scroll.velocity = Vector2.one;
        // Jumps straight to the page with no lerp; target must lie from 0 to screens minus 1.
        scroll.horizontalNormalizedPosition = points[target];
    }

    public void OnScrolling()
    {
        if (!autoScrolling && !LerpH && !scrolling)
        {
            // Starts a snap once inertia slows below scrollSpeed, but only when no drag or snap is
            // active.
            if (Mathf.Abs(scroll.velocity.x) < scrollSpeed && scrollStarted)
            {
                EndScrolling();
            }
        }
    }

    public void DragBegin()
    {
        if (dragInit)
        {
            // The starting page is recorded only once per gesture; EndScrolling sets dragInit
            // again.
            dragStartNearest = FindNearest(scroll.horizontalNormalizedPosition, points, (int)scroll.velocity.x, true);
            dragInit = false;
        }
        StartScrollingEvent(target);
        autoScrolling
                = LerpH = false;
        scrollStarted = scrolling = true;
    }

    /// <summary>
    /// Invoked when a drag operation ends on the scrollrect
    /// </summary>
    public void DragEnd()
    {
        if (Mathf.Abs(scroll.velocity.x) < scrollSpeed)
        {
            EndScrolling(true);
        }
        scrolling = false;
    }

    /// <summary>
    /// Snapping process
    /// </summary>
    void EndScrolling(bool dragEnd = false)
    {
        if (!dragEnd)
        {
            // Snap duration scales with speed, e.g. a velocity of 20 gives 0.05 seconds, and is
            // capped at 0.1.
            snapSpeed = Mathf.Abs(scroll.velocity.x) / 400;
        }
        else
        {
            snapSpeed = 0.1f;
        }
        if (snapSpeed > 0.1f)
        {
            snapSpeed = 0.1f;
        }

        int nearestCounter = FindNearest(scroll.horizontalNormalizedPosition, points, (int)scroll.velocity.x, dragEnd);
        // If the release lands back on the starting page but velocity exceeds
        // inertiaCutoffMagnitude, this moves one page in the flick direction. Example: starting on
        // page 2 of 5, a fast leftward flick targets page 3; the clamp keeps the last page at 4.
        if (nearestCounter == dragStartNearest)
        {
            if (scroll.velocity.sqrMagnitude > inertiaCutoffMagnitude * inertiaCutoffMagnitude)
            {
                if (scroll.velocity.x < 0f)
                {
                    nearestCounter = dragStartNearest + 1;
                }
                else if (scroll.velocity.x > 1f)
                {
                    nearestCounter = dragStartNearest - 1;
                }
                nearestCounter = Mathf.Clamp(nearestCounter, 0, points.Length - 1);
            }
        }
        //if inside the normalized position
        if (scroll.horizontal && snapInH && scroll.horizontalNormalizedPosition > -roundValue * 10 && scroll.horizontalNormalizedPosition < 1 + roundValue * 10)
        {
            targetH = points[nearestCounter];
            autoScrolling = LerpH = true;
            scroll.velocity = Vector2.one;
            startNormalizedPosition = scroll.horizontalNormalizedPosition;
            target = nearestCounter;
            startTime = Time.time;
            endTime = Time.time + snapSpeed;
        }
        dragInit = true;
    }

    /// <summary>
    /// Find the nearest registered point to the current position
    /// </summary>
    /// <param name="f">Position</param>
    /// <param name="array">Point registry</param>
    /// <param name="horizontalDirection">Current direction of the scrollrect</param>
    int FindNearest(float f, float[] array, int horizontalDirection, bool isDragEnd = false)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++)
        {
            if (Mathf.Abs(array[index] - f) < distance)
            {
                // A closer point is accepted if it lies in the direction of motion, or on a drag
                // end, or within a quarter step of the position; e.g. with a 0.25 step that is
                // 0.0625. A zero direction counts as non-negative.
                if (Negative(f - array[index]) == Negative(horizontalDirection) || isDragEnd ||
                    Mathf.Abs(array[index] - f) < Mathf.Abs(array[1] - array[0]) / 4)
                {
                    distance = Mathf.Abs(array[index] - f);
                    output = index;
                }
            }
        }
        return output;
    }

    int FindActualIndex(float f, float[] array, int horizontalDirection)
    {
        // Plain nearest-point search; the direction argument is not consulted.
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++)
        {
            if (Mathf.Abs(array[index] - f) < distance)
            {
                distance = Mathf.Abs(array[index] - f);
                output = index;
            }
        }
        return output;
    }

    bool Negative(float n)
    {
        return n < 0;
    }
}
