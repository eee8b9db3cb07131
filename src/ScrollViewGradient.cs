/*
 * Holds the gradients that the BaseGradient effects under a scroll view sample, and swaps them as
 * the view scrolls. Start caches the UIGradient components below and, like OnDisable, selects the
 * disabled pair. OnScrollViewValueChanged picks a gradient for each enabled axis from the start,
 * middle or end of travel. It then calls RefreshUIGradient, which marks each listed graphic dirty
 * so that its ModifyMesh reruns with the new pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ScrollViewGradient : MonoBehaviour
{
    public Rect area;
    public Transform parent;

    /// <summary>
    /// gradientHorizontal and gradientVertical are the live pair that BaseGradient reads; the other
    /// gradients are only copied into them.
    /// </summary>
    public Gradient gradientHorizontal;

    public Gradient gradientHorizontalDisabled;
    public Gradient gradientHorizontalLeft;
    public Gradient gradientHorizontalMove;
    public Gradient gradientHorizontalRight;

    public Gradient gradientVertical;

    public Gradient gradientVerticalDisabled;
    public Gradient gradientVerticalBottom;
    public Gradient gradientVerticalMove;
    public Gradient gradientVerticalTop;

    public bool isHorizontalEnabled;
    public bool isVerticalEnabled;

    public List<UIGradient> images;

    private void Awake()
    {

    }
    void Start()
    {
        images = gameObject.GetComponentsInChildren<UIGradient>().ToList();
        gradientHorizontal = gradientHorizontalDisabled;
        gradientVertical = gradientVerticalDisabled;
    }


    public void ReGetUIGradient()
    {
        StartCoroutine(ReGetUIGradientCor());
    }

    IEnumerator ReGetUIGradientCor()
    {
        // The list is rebuilt from the UIGradients present two frames after the call, not at the
        // call itself.
        yield return null;
        yield return null;
        images.Clear();
        images = gameObject.GetComponentsInChildren<UIGradient>().ToList();
    }

    private void DebugTest()
    {
        // Places four empty children at the corners of area in local space, which marks out its
        // bounds.
        GameObject g1 = new GameObject();
        g1.transform.SetParent(transform);
        g1.transform.localPosition = new Vector3(area.x, area.y, 0);

        GameObject g2 = new GameObject();
        g2.transform.SetParent(transform);
        g2.transform.localPosition = new Vector3(area.x + area.width, area.y, 0);


        GameObject g3 = new GameObject();
        g3.transform.SetParent(transform);
        g3.transform.localPosition = new Vector3(area.x, area.y + area.height, 0);


        GameObject g4 = new GameObject();
        g4.transform.SetParent(transform);
        g4.transform.localPosition = new Vector3(area.x + area.width, area.y + area.height, 0);
    }

    public void OnDisable()
    {
        gradientHorizontal = gradientHorizontalDisabled;
        gradientVertical = gradientVerticalDisabled;
    }


    public void RefreshUIGradient()
    {
        // 横竖滑动了或者UIGraph可能发生了变化需要重新刷新一下
        if (images == null || images.Count == 0)
        {
            return;
        }

        foreach (var image in images)
        {
            // UIGradient sets graphicList to null when disabled, so disabled entries are skipped
            // here.
            if (image.graphicList == null || image.graphicList.Count == 0)
            {
                continue;
            }

            foreach (var graph in image.graphicList)
            {
                if (graph != null)
                {
                    graph.SetVerticesDirty();
                }
            }
        }
    }

    public void OnScrollViewValueChanged(Vector2 value)
    {
        if (isHorizontalEnabled)
        {
            // value holds a 0..1 position for each axis. Below 0.01 counts as the left or bottom
            // end, and above 0.99 as the right or top end. Example: (0.5, 0.005) selects the
            // horizontal move gradient and the vertical bottom gradient.
            if (value.x < 0.01f)
            {
                gradientHorizontal = gradientHorizontalLeft;
            }
            else if (value.x > 0.99f)
            {
                gradientHorizontal = gradientHorizontalRight;
            }
            else
            {
                gradientHorizontal = gradientHorizontalMove;
            }
        }
        if (isVerticalEnabled)
        {
            if (value.y < 0.01f)
            {
                gradientVertical = gradientVerticalBottom;
            }
            else if (value.y > 0.99f)
            {
                gradientVertical = gradientVerticalTop;
            }
            else
            {
                gradientVertical = gradientVerticalMove;
            }
        }
        RefreshUIGradient();
    }
}
