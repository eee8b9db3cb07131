/*
 * Attaches a BaseGradient, tied to the nearest ScrollViewGradient above, to every Graphic on this
 * object and its active children. The effects are removed again on disable. Awake lists the
 * graphics, and Start finds the ScrollViewGradient, adds the effects and sets isInited. Each later
 * enable lists the graphics and adds the effects again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class UIGradient : MonoBehaviour
{
    public List<Graphic> graphicList;

    public ScrollViewGradient scrollViewGradient;

    public bool isInited;

    public void Awake()
    {
        // The list is built here and again on each re-enable, so graphics added later get no
        // gradient until then.
        graphicList = gameObject.GetComponentsInChildren<Graphic>().ToList();
    }

    public void OnEnable()
    {
        // On the first enable, OnEnable runs before Start, when scrollViewGradient is not yet set,
        // so the first add is left to Start.
        if (isInited == true)
        {
            graphicList = gameObject.GetComponentsInChildren<Graphic>().ToList();
            AddGradient();
        }
    }

    public void Start()
    {
        scrollViewGradient = transform.GetComponentInParent<ScrollViewGradient>();
        AddGradient();
        isInited = true;
    }

    public void OnDisable()
    {
        RemoveGradient();
    }

    public void OnDestory()
    {
        RemoveGradient();
    }

    private void AddGradient()
    {
        if (graphicList != null)
        {
            foreach (var graph in graphicList)
            {
                // A new BaseGradient is added on each call without checking for an existing one.
                var baseGradient = graph.gameObject.AddComponent<BaseGradient>();
                baseGradient.SetScrollViewGradient(scrollViewGradient,this);
            }
        }
    }

    private void RemoveGradient()
    {
        if (graphicList != null)
        {
            foreach (var graph in graphicList)
            {
                var baseGradient = graph.GetComponent<BaseGradient>();
                if (baseGradient != null)
                {
                    Destroy(baseGradient);
                }
            }
            graphicList.Clear();
            // After this, graphicList is null until OnEnable builds it again.
            graphicList = null;
        }
    }

}
