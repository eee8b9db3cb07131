/*
 * Animates one reel of a slot machine. Its items scroll upward, and an item that leaves the top is
 * moved one step below the lowest. Play resets positions and speed. Stop(index) then picks the
 * target item and works out decelerations from the distance left to travel. Update runs a state
 * machine: Start, SlowDown, a short overshoot up and back (RollBack00, RollBack01), then Stop.
 * Between phases ModifyCenterPos snaps the target to the centre. On Stop it opens the handler's
 * gain button and places a shine effect behind the target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OneArmSlot : MonoBehaviour
{
    bool isDebug = false;   // For validate whether the content is stoped in the right position.(the center of Machine,index = contentCount /2 + 1)
    public List<OneArmContent> contentList;
    /// <summary>
    /// Start assigns this the same list object as contentList, so the reordering done in Modify
    /// applies to both.
    /// </summary>
    public List<OneArmContent> posList;
    public float height;
    public float contentHeight;
    public float spacing = 10f;
    public float startVelocity = 10;
    [Header("OneArmHandler")]
    public OneArmHandler oneArmHander;

    [Header("Slot当前状态")]
    public OneArmSlotStatus myStatus;

    [Header("旋转光特效")]
    public Color shineRayColor;
    public GameObject shineRay;
    [Header("Content单位运动数学模型")]
    public float rollbackDistance;          // 向上缓冲的距离
    public float rollbackVelocity;         // 第一个 content 移动到中心时的速度（rollback 时图标基于此运动，对称）
    public float reduceTime;               // 第一个 content 从 startVelocity 运动到 rollbackVelocity 所需时间
    public float rollbackTime;
    /// <summary>
    /// Set by Stop from v² = u² + 2as, using the distance the target still has to travel.
    /// </summary>
    public float reduceAcc;
    public float rollbackStep0Acc;         // 第一次向上减速阶段加速度
    public float rollbackStep1Acc;

    float currentSpeed;
    bool isResetOk = false;
    OneArmContent stopInPosList;
    private void Start()
    {
        oneArmHander = GetComponentInParent<OneArmHandler>();
        // These assignments replace any values set in the inspector.
        startVelocity = 600;
        rollbackVelocity = 50;
        rollbackTime = 2;
        spacing = 30;
        contentList = new List<OneArmContent>(GetComponentsInChildren<OneArmContent>());
        posList = contentList;
        height = GetComponent<RectTransform>().rect.height;
        contentHeight = contentList[0].GetComponent<RectTransform>().rect.height;
        // For example, a contentHeight of 100 gives a 20-unit overshoot.
        rollbackDistance = contentHeight / 5;
    }

    private void Update()
    {
        // Nothing moves until ResetContentPosition has run at least once.
        if (!isResetOk)
        {
            return;
        }
        switch (myStatus)
        {
            case OneArmSlotStatus.Start:
                Move();
                Modify();
                break;
            case OneArmSlotStatus.SlowDown:
                // SlowDown waits until Stop has chosen a target.
                if (stopInPosList == null)
                {
                    return;
                }
                if (currentSpeed > rollbackVelocity)
                {
                    currentSpeed += reduceAcc * Time.deltaTime;
                    Move();
                    Modify();
                }
                else
                {
                    currentSpeed = rollbackVelocity;
                    // ModifyCenterPos sets the status to Correct before its first yield, so this
                    // branch does not start a second coroutine on the next frame.
                    StartCoroutine(ModifyCenterPos( OneArmSlotStatus.RollBack00));
                }
                break;
            case OneArmSlotStatus.RollBack00:
                if (currentSpeed > 0)
                {
                    // Speed falls from rollbackVelocity to 0 under rollbackStep0Acc, which carries
                    // the reel rollbackDistance further up.
                    currentSpeed += rollbackStep0Acc * Time.deltaTime;
                    Move();
                    Modify();
                }
                else
                {
                    // Turns around at the same speed, so the return trip mirrors the overshoot.
                    currentSpeed = -rollbackVelocity;
                    myStatus = OneArmSlotStatus.RollBack01;
                }
                break;
            case OneArmSlotStatus.RollBack01:
                // A negative speed moves the items down; once the acceleration lifts the speed
                // above 0, the reel is snapped and stopped.
                if (currentSpeed <= 0)
                {
                    currentSpeed += rollbackStep1Acc * Time.deltaTime;
                    Move();
                    Modify();
                }
                else
                {
                    StartCoroutine(ModifyCenterPos(OneArmSlotStatus.Stop));
                }
                break;
            case OneArmSlotStatus.Correct:
                break;
            case OneArmSlotStatus.Stop:
                currentSpeed = 0;
                break;
        }
    }

    private void OnDisable()
    {
        if(shineRay != null)
        {
            GameObject.Destroy(shineRay);
        }
    }

    /// <summary>
    /// Call this before Stop. It removes the previous shine effect, clears the old target and
    /// restarts the reel at startVelocity.
    /// </summary>
    public void Play()
    {
        if(shineRay != null)
        {
            GameObject.Destroy(shineRay);
        }
        InitPara();      
        ResetContentPosition(); 
    }

    public void Stop(int _index)
    {
        myStatus = OneArmSlotStatus.SlowDown;
        // _index is matched against an item's id, not its position in the list.
        stopInPosList = posList.Find(content => content.id == _index);
        if (isDebug)
        {
            stopInPosList.gameObject.GetComponent<Image>().color = Color.black;
        }
        float distance = stopInPosList.transform.localPosition.y;
        // A target at or above the centre has already passed the stopping point, so the distance
        // is rebuilt from the lowest item's position and the target's offset above the centre.
        if (distance >= 0)
        {
            distance = posList[posList.Count-1].transform.localPosition.y - (contentHeight / 2 + spacing) - (height / 2 + spacing + contentHeight - distance);
            Debug.Log("sssssss : "+ distance);
        }
        // This is v² = u² + 2as solved for a. With a distance of −1000: (50² − 600²) / 2000 =
        // −178.75.
        reduceAcc = (rollbackVelocity * rollbackVelocity - startVelocity * startVelocity) / (2 * (-distance));
        // With rollbackDistance 20: −2500 / 40 = −62.5, so a speed of 50 reaches 0 after 20 units.
        // The return phase uses +62.5.
        rollbackStep0Acc = (-rollbackVelocity * rollbackVelocity) / (2 * rollbackDistance);
        rollbackStep1Acc = -rollbackStep0Acc;
        // For example, (50 − 600) / −178.75 ≈ 3.08 seconds.
        reduceTime = (rollbackVelocity - startVelocity) / reduceAcc;

    }

    void InitPara()
    {
        if (isDebug && stopInPosList != null)
        {
            stopInPosList.gameObject.GetComponent<Image>().color = Color.white;
        }
        stopInPosList = null;
        currentSpeed = startVelocity;
        myStatus = OneArmSlotStatus.Start;
    }
    void Move()
    {
        // Every item moves by speed × frame time; a negative speed moves them down.
        foreach (OneArmContent content in contentList)
        {
            content.transform.Translate(Vector3.up * currentSpeed * Time.deltaTime);
        }
    }
    void Modify()
    {
        for (int i = 0; i < contentList.Count; i++)
        {
            // posList is kept in top-to-bottom order, and the item removed and added back is
            // always its head.
            if (CheckOneArmContent(posList[i]))
            {
                OneArmContent content = Dequeue(posList);
                Enqueue(content, posList);
            }
        }
    }
    IEnumerator ModifyCenterPos(OneArmSlotStatus _nextStatus)
    {
        myStatus = OneArmSlotStatus.Correct;
        // The correction is spread over 20 frames whatever the frame time. For example, a target
        // at y 12 moves every item by −0.6 per frame.
        int costFrame = 20;
        float offset = -stopInPosList.transform.localPosition.y;
        if (offset != 0)
        {
            float offsetSpeed = offset / costFrame;
            for (int i = 0; i < costFrame; i++)
            {
                yield return null;
                foreach (OneArmContent content in posList)
                {
                    content.transform.localPosition += new Vector3(0, offsetSpeed, 0);
                }
            }
        }
        yield return null;
        // The next status is applied only after one more frame.
        myStatus = _nextStatus;
        if(myStatus == OneArmSlotStatus.Stop)
        {
            oneArmHander.OpenGainButton();
        
            shineRay = Instantiate(oneArmHander.shineRayPrefab);
            shineRay.transform.SetParent(stopInPosList.transform);
            shineRay.transform.localPosition = Vector3.zero;
            // As the first sibling, the effect is drawn behind the target's other children.
            shineRay.transform.SetAsFirstSibling();
            shineRay.GetComponent<Image>().color = shineRayColor;
        }
    }
    void ResetContentPosition()
    {
        for (int i = 0; i < contentList.Count; i++)
        {
            // Item i starts i steps below the top. With contentHeight 100 and spacing 30 the
            // positions are 0, −130, −260 and so on.
            contentList[i].transform.SetParent(this.transform);
            // The starting layout uses contentHeight + spacing per item, as wrapping does.
            contentList[i].transform.localPosition = Vector3.down * i * (contentHeight + spacing);
        }
        // From here on, Update drives the reel.
        isResetOk = true;
    }
    OneArmContent Dequeue(List<OneArmContent> _list)
    {
        // Shifts each later item one slot forward and removes the repeated tail, which leaves the
        // list one shorter.
        OneArmContent content = _list[0];
        for (int i = 1; i < _list.Count; i++)
        {
            _list[i - 1] = _list[i];
        }
        _list.RemoveAt(_list.Count - 1);
        return content;
    }
    void Enqueue(OneArmContent _content, List<OneArmContent> _list)
    {
        // contentList is the same list and is already one shorter after Dequeue, so this index
        // reads the current last item.
        OneArmContent preContent = _list[contentList.Count - 1];
        _content.transform.SetParent(this.transform);
        // For example, a last item at −260 puts the wrapped item at −390 with a step of 130.
        _content.transform.localPosition = preContent.transform.localPosition + Vector3.down * (contentHeight + spacing);
        _list.Add(_content);
    }
    bool CheckOneArmContent(OneArmContent _content)
    {
        bool isNeedResetPos = false;

        // An item counts as past the top once y − (contentHeight + spacing) exceeds height / 2.
        // With height 400, contentHeight 100 and spacing 30, that means y above 330.
        float contentUpYPos = (_content.transform.localPosition.y - contentHeight - spacing);
        if (contentUpYPos > height / 2)
        {
            isNeedResetPos = true;
        }
        return isNeedResetPos;
    }
}
