/*
 * A jelly enemy that circles: each turn rotates the heading a quarter turn anticlockwise, so legs
 * of stepsBeforeChange tiles trace a square.
 */
using UnityEngine;

public class PinkJellyMovement : EnemyMovement
{
    /// <summary>
    /// Right goes to up, up to left, left to down and down to right; only the heading changes here.
    /// </summary>
    protected override void changeDirection()
    {
        if (direction == Vector2.right)
        {
            direction = Vector2.up;
        }
        else if(direction == Vector2.up)
        {
            direction = Vector2.left;
        }
        else if (direction == Vector2.left)
        {
            direction = Vector2.down;
        }
        else if (direction == Vector2.down)
        {
            direction = Vector2.right;
        }
    }

    private void Start()
    {
        timeBeforeMove = (60f / bpm) * beatsBeforeMove;
        direction = startDirection;
        movePoint.parent = null;
        sprite = GetComponent<SpriteRenderer>();
        // The marker stays at the world origin if startDirection is none of the four unit vectors.
        Vector3 instantiatePos = new Vector3(0f, 0f, 0f);
        if (direction == Vector2.right)
        {
            // One tile ahead plus one tile along the next heading: from (0,0) heading right, the
            // marker is at (1,1).
            instantiatePos = (Vector2)transform.position + direction + Vector2.up;
        }
        else if (direction == Vector2.up)
        {
            instantiatePos = (Vector2)transform.position + direction + Vector2.left;
        }
        else if (direction == Vector2.left)
        {
            instantiatePos = (Vector2)transform.position + direction + Vector2.down;
        }
        else if (direction == Vector2.down)
        {
            instantiatePos = (Vector2)transform.position + direction + Vector2.right;
        }
        target = Instantiate(targetPrefab, instantiatePos, Quaternion.identity);
    }
}
