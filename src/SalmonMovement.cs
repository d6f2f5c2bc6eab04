/*
 * A fish enemy that shuttles back and forth like the base enemy, but starts its animation through
 * an Animator. It pauses one extra interval at each turn and flips its sprite one interval into
 * that pause. The marker sits one tile further when the new heading is right or up.
 * PiranhaMovement1 reuses its turn and flip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SalmonMovement : EnemyMovement
{
    public Animator fishAnimator;
    public Transform spriteTransform;

    // Start is called before the first frame update
    void Start()
    {
        timeBeforeMove = (60f / bpm) * beatsBeforeMove;
        direction = startDirection;
        movePoint.parent = null;
        if (direction == Vector2.right || direction == Vector2.up)
        {
            // Right and up headings get one extra tile: with movePoint at (0,0) and 2 steps,
            // heading right puts the marker at (3,0) and heading left puts it at (-2,0).
            newPos = (Vector2)movePoint.position + direction * (stepsBeforeChange + 1);
        }
        else
        {
            newPos = (Vector2)movePoint.position + direction * (stepsBeforeChange);
        }
        target = Instantiate(targetPrefab, newPos, Quaternion.identity);
    }

    /// <summary>
    /// Enables the Animator; moveOnTime calls this once in place of the base sprite-flipping loop.
    /// </summary>
    public void fishAnimate()
    {
        fishAnimator.enabled = true;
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
                    movePoint.position += new Vector3(1f, 0f, 0f); //Enemy Movement
                    stepCount++;
                    if (stepCount == stepsBeforeChange)
                    {
                        changeDirection();
                        // The extra wait after the turn means a leg of n steps takes (n + 1) ×
                        // timeBeforeMove; at 96 bpm, 2 beats and 2 steps that is 3.75 s.
                        yield return new WaitForSeconds(timeBeforeMove);
                    }
                    yield return new WaitForSeconds(timeBeforeMove);
                }
            }
            else if (direction == Vector2.left)
            {
                while (stepCount < stepsBeforeChange)
                {
                    movePoint.position += new Vector3(-1f, 0f, 0f); //Enemy Movement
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
                    movePoint.position += new Vector3(0f, 1f, 0f); //Enemy Movement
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
                    movePoint.position += new Vector3(0f, -1f, 0f); //Enemy Movement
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

    /// <summary>
    /// Reverses the heading, then starts the delayed sprite flip and moves the marker. moveOnTime
    /// calls this before the two waits of the last step, so the flip lands as the second wait
    /// begins.
    /// </summary>
    protected override void changeDirection()
    {
        if (direction == Vector2.right)
        {
            direction = Vector2.left;
            StartCoroutine("waitThenFlip");
            putTarget();
        }
        else if (direction == Vector2.left)
        {
            direction = Vector2.right;
            StartCoroutine("waitThenFlip");
            putTarget();
        }
        else if (direction == Vector2.up)
        {
            direction = Vector2.down;
            StartCoroutine("waitThenFlip");
            putTarget();
        }
        else if (direction == Vector2.down)
        {
            direction = Vector2.up;
            StartCoroutine("waitThenFlip");
            putTarget();
        }
    }

    protected override void putTarget()
    {
        if (direction == Vector2.right || direction == Vector2.up)
        {
            // After a right leg from (0,0) to (2,0), the new heading is left and the marker goes
            // to (0,0). After the left leg back to (0,0), it goes right to (3,0).
            target.transform.position = (Vector2)movePoint.position + direction * (stepsBeforeChange + 1);
        }
        else
        {
            target.transform.position = (Vector2)movePoint.position + direction * stepsBeforeChange;
        }
    }

    /// <summary>
    /// Toggles flipX one timeBeforeMove after the turn, whichever way the sprite faced.
    /// </summary>
    protected virtual IEnumerator waitThenFlip()
    {
        yield return new WaitForSeconds(timeBeforeMove);
        if (sprite.flipX == false)
        {
            sprite.flipX = true;
        }
        else {
            sprite.flipX = false;
        }
    }
}
