/*
 * A fish enemy that zigzags, built on SalmonMovement's reverse-and-flip turn. Each step moves one
 * tile diagonally, alternating the sideways component, so the fish bobs while advancing one tile
 * per step along its heading. The alternation flag oddStep carries over between legs and turns.
 * Unlike the salmon, the marker sits exactly stepsBeforeChange tiles from where the leg ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiranhaMovement1 : SalmonMovement
{
    /// <summary>
    /// Because it is public, the inspector can set which of the two diagonals the first step takes.
    /// </summary>
    public bool oddStep = true;
    private void Start()
    {
        timeBeforeMove = (60f / bpm) * beatsBeforeMove;
        direction = startDirection;
        movePoint.parent = null;
        // Measured from movePoint rather than the body: with movePoint at (0,0), heading right and
        // 2 steps, the marker is at (2,0).
        newPos = (Vector2)movePoint.position + direction * stepsBeforeChange;
        target = Instantiate(targetPrefab, newPos, Quaternion.identity);
    }

    protected override void putTarget()
    {
        target.transform.position = (Vector2)movePoint.position + direction * stepsBeforeChange;
    }
    protected override IEnumerator moveOnTime()
    {
        while (counter < 1)
        {
            fishAnimate();
            counter++;
        }
        while (endMovement == false)
        {
            if (direction == Vector2.right)
            {
                while (stepCount < stepsBeforeChange)
                {
                    // Heading right, steps alternate (1,1) and (1,-1). From (0,0) with 2 steps the
                    // path is (1,1), then (2,0), a net 2 tiles right.
                    if (oddStep == true)
                    {
                        movePoint.position += new Vector3(1f, 1f, 0f);
                        oddStep = false;
                    }
                    else {
                        movePoint.position += new Vector3(1f, -1f, 0f);
                        oddStep = true;
                    }
                    stepCount++;
                    if (stepCount == stepsBeforeChange)
                    {
                        changeDirection();
                        // The extra wait makes a pause at the turn: the leg's last step is
                        // followed by two intervals, so a 2-step leg takes 3 × timeBeforeMove.
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                    yield return new WaitForSeconds(timeBeforeMove);
                }
            }
            else if (direction == Vector2.left)
            {
                while (stepCount < stepsBeforeChange)
                {
                    // When a leg has an odd step count, the flag does not return to true, so the
                    // next leg starts on the other diagonal. With 3 steps, the right leg ends at
                    // (3,1) and the left leg begins with (-1,-1).
                    if (oddStep == true)
                    {
                        movePoint.position += new Vector3(-1f, 1f, 0f);
                        oddStep = false;
                    }
                    else
                    {
                        movePoint.position += new Vector3(-1f, -1f, 0f);
                        oddStep = true;
                    }
                    stepCount++;
                    if (stepCount == stepsBeforeChange)
                    {
                        changeDirection();
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                    yield return new WaitForSeconds(timeBeforeMove);
                }
            }
            else if (direction == Vector2.up)
            {
                while (stepCount < stepsBeforeChange)
                {
                    // Vertical legs bob sideways instead: heading up, steps alternate (1,1) and
                    // (-1,1).
                    if (oddStep == true)
                    {
                        movePoint.position += new Vector3(1f, 1f, 0f);
                        oddStep = false;
                    }
                    else
                    {
                        movePoint.position += new Vector3(-1f, 1f, 0f);
                        oddStep = true;
                    }
                    stepCount++;
                    if (stepCount == stepsBeforeChange)
                    {
                        changeDirection();
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                    yield return new WaitForSeconds(timeBeforeMove);
                }
            }
            else if (direction == Vector2.down)
            {
                while (stepCount < stepsBeforeChange)
                {
                    if (oddStep == true)
                    {
                        movePoint.position += new Vector3(1f, -1f, 0f);
                        oddStep = false;
                    }
                    else
                    {
                        movePoint.position += new Vector3(-1f, -1f, 0f);
                        oddStep = true;
                    }
                    stepCount++;
                    if (stepCount == stepsBeforeChange)
                    {
                        changeDirection();
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                    yield return new WaitForSeconds(timeBeforeMove);
                }
            }
            stepCount = 0;
        }
    }
}
