/*
 * Scrolls the children as a looping reel. A left click sets speed to 10, and Move raises every
 * child by speed units each frame. ResetPos moves a child past y 100 to 100 below the last wrapped
 * one. Space starts a slowdown, and at zero speed ReturnZero slides the reel until the child
 * nearest y 0 sits on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class TestTriggerMachine : MonoBehaviour
{
    public List<Transform> sprites = new List<Transform>();
    private Transform lastSprite;
    private int indexResetPos = 0;
    private int indexMove = 0;
    public float speed = 0f;
    void Awake()
    {
        GetAll();
    }
    // Update is called once per frame
    void Update()
    {
        StartMave();
        Move();
        ResetPos();
        StopMove();
    }

    private void GetAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            sprites.Add(transform.GetChild(i));
        }

        lastSprite = sprites[sprites.Count - 1];
    }

    private void StartMave()
    {
        if (Input.GetMouseButtonDown(0))
        {
            speed = 10f;
        }
    }
    private void Move()
    {
        indexMove = 0;
        while (indexMove<sprites.Count)
        {
            sprites[indexMove].transform.localPosition += Vector3.up * speed;
            indexMove++;
        }
    }

    private void ResetPos()
    {
        // Only the child at indexResetPos is checked, so at most one child wraps per frame, in
        // list order.
        var pos = sprites[indexResetPos].localPosition;
        if (pos.y > 100)
        {
            sprites[indexResetPos].localPosition = new Vector3(lastSprite.localPosition.x, lastSprite.localPosition.y - 100, lastSprite.localPosition.z);
            lastSprite = sprites[indexResetPos];
            indexResetPos++;
            if(indexResetPos >= sprites.Count)
            {
                indexResetPos = 0;
            }
        }
    }

    private void StopMove()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {        
            // Space does nothing unless speed is at least 10, so it has no effect at rest or once
            // the slowdown has lowered speed.
            if (speed < 10)
            {
                return;
            }
            StartCoroutine(SlowDown(0.5f));
        }
    }

    IEnumerator SlowDown(float del)
    {
        // Speed drops by del every 0.1 seconds. From 10 with del 0.5 that is 20 steps, about two
        // seconds, ending at exactly 0.
        while (speed > 0)
        {
            yield return new WaitForSeconds(0.1f);
            speed -= del;
            if(speed <= 0)
            {
                StartCoroutine(ReturnZero());
            }
        }
    }

    IEnumerator ReturnZero()
    {
        var tempL = sprites[0].localPosition;
        var distance = tempL.y;
        var id = 0;
        for (int i = 1; i < sprites.Count; i++)
        {
            var temp = sprites[i].localPosition;
            if(Mathf.Abs(temp.y) < Mathf.Abs(distance))
            {
                distance = sprites[i].localPosition.y;
                id = i;
            }
        }

        // distance is the chosen child's signed y, and each step moves every child by a hundredth
        // of it. A child at 30 moves in steps of 0.3.
        while (Mathf.Abs(sprites[id].localPosition.y)>0.5f)
        {
            yield return new WaitForSeconds(0.001f);
            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].localPosition -= new Vector3(0, distance / 100, 0);
            }
        }
    }
}
