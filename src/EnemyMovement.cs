/*
 * Moves an enemy on a tile grid to a beat. After the first key press, a coroutine shifts the
 * detached movePoint one tile every timeBeforeMove seconds, and Update eases the body toward it.
 * Each leg runs stepsBeforeChange tiles. Then changeDirection turns the enemy and putTarget moves
 * a marker object to where the next leg will end. A second coroutine flips the sprite every beat,
 * and subclasses override moveOnTime, changeDirection and putTarget to change the path while
 * sharing the protected counters and direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{

    public float moveSpeed = 4f;
    public Transform movePoint;
    public Vector2 startDirection = Vector2.right;
    protected Vector2 direction;
    public int stepsBeforeChange = 2;
    public bool endMovement = false;
    protected int counter = 0;
    protected int startCounter = 0;
    protected int stepCount = 0;
    public float beatsBeforeMove = 2f;
    public float bpm = 96f;
    public SpriteRenderer sprite;
    protected float timeBeforeMove;
    protected GameObject target;
    public GameObject targetPrefab;
    protected Vector3 newPos;
    // Start is called before the first frame update
    void Start()
    {
        // One beat is 60/bpm seconds, so at 96 bpm and 2 beats a step comes every 0.625 × 2 = 1.25
        // s.
        timeBeforeMove = (60f / bpm) * beatsBeforeMove;
        direction = startDirection;
        // Unparented so that moving movePoint does not drag the body along; the body only follows
        // it through MoveTowards in Update.
        movePoint.parent = null;
        sprite = GetComponent<SpriteRenderer>();
        // The first marker sits one full leg ahead: from (0,0) heading right with 2 steps it is at
        // (2,0).
        newPos = (Vector2)transform.position + direction * stepsBeforeChange;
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
        // The body follows movePoint at moveSpeed, as the player's does.
        transform.position = Vector3.MoveTowards(transform.position, movePoint.position, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Flips the sprite every beat while endMovement is false; at 96 bpm each facing lasts 0.625 s.
    /// </summary>
    IEnumerator animate()
    {
        while(endMovement == false)
        {
            sprite.flipX = true;
            yield return new WaitForSeconds(60f / bpm);
            sprite.flipX = false;
            yield return new WaitForSeconds(60f / bpm);
        }
    }

    protected virtual IEnumerator moveOnTime()
    {
        // counter is only ever incremented, so this starts a single animate loop per component.
        while (counter < 1)
        {
            StartCoroutine("animate");
            counter++;
        }
        // endMovement is read only between legs, so a leg already under way runs to its end before
        // the loop stops.
        while (endMovement == false)
        {
            if (direction == Vector2.right)
            {
                while (stepCount < stepsBeforeChange)
                {
                    movePoint.position += new Vector3(1f, 0f, 0f); //Enemy Movement
                    stepCount++;
                    // The turn and the marker move come on a leg's last step, before its wait.
                    // With 2 steps from (0,0) heading right, the path is (1,0), then (2,0) and the
                    // turn to left.
                    if (stepCount == stepsBeforeChange)
                    {
                        changeDirection();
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
                    }
                    yield return new WaitForSeconds(timeBeforeMove);
                }
            }
            stepCount = 0;
        }
    }

    /// <summary>
    /// Reverses the heading on its own axis, so the enemy shuttles back and forth along one line,
    /// then places the marker for the return leg.
    /// </summary>
    protected virtual void changeDirection()
    {
        if (direction == Vector2.right)
        {
            direction = Vector2.left;
            putTarget();
        }
        else if (direction == Vector2.left)
        {
            direction = Vector2.right;
            putTarget();
        }
        else if (direction == Vector2.up)
        {
            direction = Vector2.down;
            putTarget();
        }
        else if (direction == Vector2.down)
        {
            direction = Vector2.up;
            putTarget();
        }
    }

    protected virtual void putTarget() {
        // The marker is measured from movePoint, which holds the tile where the leg ended,
        // stepsBeforeChange tiles along the new direction.
        target.transform.position = (Vector2)movePoint.position + direction * stepsBeforeChange;
    }
}
