/*
 * Implements a paged horizontal carousel. Dragging moves slotParent with the pointer between its
 * first-page and last-page positions. Releasing snaps it, with a DOTween move, to a page chosen
 * from how far it was dragged. Each child of slotParent is one page, one limitArea width wide. The
 * indicator circle for currentShowIndex is highlighted after each snap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ScrollPlus : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler
{
    public RectTransform limitArea;
    private List<Transform> circleList = new List<Transform>();

    public Transform circleAnchor;
    public Transform circlePrefab;
    public GameObject slotParent;
    [SerializeField]
    private float minX;
    [SerializeField]
    private float maxX;
    private float offsetX;
    private float sensitivityX;
    public int currentShowIndex;
    private Vector2 range;
    private string debugText;
    private void Start()
    {
        range = limitArea.rect.size;
        var pivotTrans = slotParent.transform as RectTransform;
        // The pivot sits at the left edge and the content is shifted half a page left. Page i is
        // at its snapped spot when x is -i*width - width/2.
        pivotTrans.pivot = new Vector2(0, 0.5f);
        slotParent.transform.localPosition -= Vector3.right * range.x / 2;
        maxX = -range.x / 2;
        // Example: 4 pages 300 wide give minX = -1050 and maxX = -150, the snapped spots of the last
        // and first page, so a drag cannot pass the first or last page.
        minX = -(slotParent.transform.childCount - 1) * range.x - range.x / 2;
        // A drag must leave the snapped spot by more than a fifth of a page to change page.
        sensitivityX = range.x / 5;      
        for (int i = 0; i < slotParent.transform.childCount; i++)
        {
            var circle = Instantiate(circlePrefab.gameObject);
            circle.transform.SetParent(circleAnchor.transform);
            circle.transform.localPosition = Vector3.zero;
            circle.transform.localScale = Vector3.one;

            circleList.Add(circle.transform);
        }

        ShowCircle(currentShowIndex);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stores the gap between the content's x and the pointer's screen x, so that OnDrag keeps
        // that gap while moving.
        offsetX = slotParent.transform.localPosition.x - Input.mousePosition.x;
        Debug.Log("OnBeginDrag" + offsetX);
    }

    public void OnDrag(PointerEventData eventData)
    {
        slotParent.transform.localPosition = new Vector2(Mathf.Clamp(Input.mousePosition.x + offsetX, minX, maxX), slotParent.transform.localPosition.y);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("OnEndDrag" + offsetX);
        int preShowIndex = currentShowIndex;
        var tempX = slotParent.transform.localPosition.x;
        var leftBoard = -(currentShowIndex) * range.x - range.x / 2 - sensitivityX;
        var rightBoard = -(currentShowIndex) * range.x - range.x / 2 + sensitivityX;

        // At most one page changes per drag. Example: width 300 on page 0 gives a snapped spot of
        // -150 and borders of -210 and -90. Ending at -250 moves to page 1 and snaps to -450.
        if (tempX < leftBoard)
        {
            currentShowIndex += 1;          
        }
        else if(tempX>rightBoard)
        {
            currentShowIndex -= 1;
        }
        currentShowIndex = Mathf.Clamp(currentShowIndex, 0, slotParent.transform.childCount - 1);
        slotParent.transform.DOLocalMoveX(-currentShowIndex * range.x - range.x / 2, 0.2f).OnUpdate(() => { debugText = "正在修正"; }).OnComplete(() => 
        {
            debugText = "修正完成";
            // preShowIndex is the page from before the drag. If the page did not change, the same
            // circle is reset and then highlighted again.
            ResetCircle(preShowIndex);
            ShowCircle(currentShowIndex);
        });
        
    }

    /// <summary>
    /// Gives the same border as leftBoard in OnEndDrag.
    /// </summary>
    private float GetLeftX()
    {
        return -(currentShowIndex) * range.x - range.x / 2 - sensitivityX;
    }

    private float GetRightX()
    {
        return -(currentShowIndex) * range.x - range.x / 2 + sensitivityX;
    }

    private void ShowCircle(int _index)
    {
        circleList[_index].GetComponent<Image>().color = Color.green;
        circleList[_index].DOScale(Vector3.one * 1.2f, 0.5f);
    }

    private void ResetCircle(int _index)
    {
        circleList[_index].GetComponent<Image>().color = Color.white;
        circleList[_index].DOScale(Vector3.one, 0.5f);
    }



   
}
