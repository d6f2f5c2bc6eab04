/*
 * A jelly enemy that moves in hops of two tiles. Each step is two one-tile moves followed by a
 * pause, and a leg of stepsBeforeChange such steps ends with the base class's reverse turn. Its
 * Start and putTarget double the marker distance to match the doubled leg length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrangeJellyScript : EnemyMovement
{
    private int movementCount;

    private void Start()
    {
        timeBeforeMove = (60f / bpm) * beatsBeforeMove;
        direction = startDirection;
        movePoint.parent = null;
        sprite = GetComponent<SpriteRenderer>();
        // The marker sits at twice the base distance: from (0,0) heading right with 2 steps it is
        // at (4,0).
        Vector3 newPos = (Vector2)transform.position + direction * stepsBeforeChange * 2;
        target = Instantiate(targetPrefab, newPos, Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        //Start the moveOnTime coroutine upon input
        if (Input.anyKey && startCounter == 0)
        {
            StartCoroutine("moveOnTime");
            startCounter++;
        }
        transform.position = Vector3.MoveTowards(transform.position, movePoint.position, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Each step spans four intervals: two moves timeBeforeMove apart, then a 2 × timeBeforeMove
    /// pause. At 96 bpm and 2 beats that is 5 s per step.
    /// </summary>
    protected override IEnumerator moveOnTime()
    {
        while (counter < 1)
        {
            StartCoroutine("animate");
            counter++;
        }
        while (endMovement == false)
        {
            while (stepCount < stepsBeforeChange)
            {
                // The heading is checked per step rather than per leg, though the turn only
                // happens at a leg's end.
                if (direction == Vector2.right)
                {
                    while (movementCount < 2)
                    {
                        movePoint.position += new Vector3(1f, 0f, 0f); //Enemy Movement
                        movementCount++;
                        // Turns on the second move of the last step. With 2 steps from (0,0)
                        // heading right, the path is (1,0), (2,0), pause, (3,0), (4,0) and the
                        // turn to left.
                        if (stepCount == stepsBeforeChange - 1 && movementCount == 2)
                        {
                            changeDirection();
                        }
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                }
                else if (direction == Vector2.left)
                {
                    while (movementCount < 2)
                    {
                        movePoint.position += new Vector3(-1f, 0f, 0f); //Enemy Movement
                        movementCount++;
                        if (stepCount == stepsBeforeChange - 1 && movementCount == 2)
                        {
                            changeDirection();
                        }
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                }
                else if (direction == Vector2.up)
                {
                    while (movementCount < 2)
                    {
                        movePoint.position += new Vector3(0f, 1f, 0f); //Enemy Movement
                        movementCount++;
                        if (stepCount == stepsBeforeChange - 1 && movementCount == 2)
                        {
                            changeDirection();
                        }
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                }
                else if (direction == Vector2.down)
                {
                    while (movementCount < 2)
                    {
                        movePoint.position += new Vector3(0f, -1f, 0f); //Enemy Movement
                        movementCount++;
                        if (stepCount == stepsBeforeChange - 1 && movementCount == 2)
                        {
                            changeDirection();
                        }
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                }
                // This is the pause after each hop; stepCount advances only after it, and
                // movementCount is cleared for the next hop.
                yield return new WaitForSeconds(timeBeforeMove * 2);
                stepCount++;
                movementCount = 0;
            }
            stepCount = 0;
        }
    }

    protected override void putTarget()
    {
        // With the leg ended at (4,0), the new heading left and 2 steps, the marker goes to (0,0),
        // the start of that leg.
        target.transform.position = (Vector2)movePoint.position + direction * stepsBeforeChange * 2;
    }
}
