/*
 * Drives the player on a tile grid to the music. The first key press unfreezes time, starts the
 * music and animations, and launches a loop that moves the detached movePoint one tile every two
 * beats in the current heading, unless a collider on the whatStopsMovement layers sits on that
 * tile. Update reads the axes into the heading every frame and eases the body toward movePoint.
 * Trigger contacts either end the run with a loss or a win, or set the checkpoint flags on the
 * persisted handler, which LevelSetup reads after a reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public float moveSpeed = 4f;
    public Transform movePoint;
    public LayerMask whatStopsMovement;
    private Vector2 direction = Vector2.right;
    public bool endMovement = false;
    public GameObject musicPlayer;
    public GameObject gameOverScreen;
    public GameObject levelWinScreen;
    public GameObject checkpointHandler;
    public GameObject pressAnyKeyScreen;
    public GameObject pauseScreen;
    /// <summary>
    /// Shared by the start block and the endings: it is 1 once the start block has run, and the
    /// first ending contact takes it to 2, which shuts out any later ending.
    /// </summary>
    private int counter;
    private int startCounter;
    private int checkpoint1Counter;
    private int checkpoint2Counter;
    public float bpm = 96f;
    public Animator nessieAnim;
    public Animator islandAnim;
    public SpriteRenderer sprite;
    public AudioSource gameOverAudio;
    public AudioSource levelWinAudio;
    public AudioSource musicTrack;

    // Start is called before the first frame update
    void Start()
    {
        // The scene stays frozen until the first key. Update still runs at time scale 0, and
        // Time.deltaTime is then 0, so the body does not slide.
        Time.timeScale = 0;
        movePoint.parent = null; 
        gameOverScreen.SetActive(false); //Gameover Screen
        sprite = GetComponent<SpriteRenderer>(); //Sprite renderer component to flip sprites
        checkpointHandler = GameObject.FindWithTag("Checkpoint Handler");
    }

    // Update is called once per frame
    void Update()
    {
        //Start the moveOnTime coroutine upon input
        if(Input.anyKey && startCounter == 0)
        {
            // The key that starts the run also picks the first heading; a key with no axis value
            // leaves the heading at right.
            if (Input.GetAxisRaw("Horizontal") == 1)
            {
                direction = Vector2.right;
            }
            else if (Input.GetAxisRaw("Horizontal") == -1)
            {
                direction = Vector2.left;
            }
            else if (Input.GetAxisRaw("Vertical") == 1)
            {
                direction = Vector2.up;
            }
            else if (Input.GetAxisRaw("Vertical") == -1)
            {
                direction = Vector2.down;
            }
            pressAnyKeyScreen.SetActive(false);
            StartCoroutine("moveOnTime");
            Time.timeScale = 1;
            startCounter++;
        }
        // Escape works only while the run goes on, from the first key until an ending contact. A
        // time scale of 0 halts the beat loop's scaled waits as well as the enemies' waits.
        if(Input.GetKeyDown("escape") && startCounter > 0 && endMovement == false)
        {
            if (pauseScreen.activeSelf == false)
            {
                pauseScreen.SetActive(true);
                musicTrack.Pause();
                Time.timeScale = 0f;
            }
            else if (pauseScreen.activeSelf == true)
            {
                pauseScreen.SetActive(false);
                musicTrack.Play();
                Time.timeScale = 1f;
            }
        }
            // Held axes set the heading every frame, horizontal before vertical. The heading
            // remains after the key is released, so the player keeps moving that way.
            if (Input.GetAxisRaw("Horizontal") == 1)
        {
            direction = Vector2.right;
        }
        else if (Input.GetAxisRaw("Horizontal") == -1)
        {
            direction = Vector2.left;
        }
        else if (Input.GetAxisRaw("Vertical") == 1)
        {
            direction = Vector2.up;
        }
        else if (Input.GetAxisRaw("Vertical") == -1)
        {
            direction = Vector2.down;
        }

        transform.position = Vector3.MoveTowards(transform.position, movePoint.position, moveSpeed * Time.deltaTime);
        //Follows movePoint to accomplish displacement

        if (Vector3.Distance(transform.position, movePoint.position) == .05f)
        {     //Fixes bug where the player can move clipping into walls; needed due to changes from original code
            if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) == 1f)
            {
                if (!Physics2D.OverlapCircle(movePoint.position + new Vector3(Input.GetAxisRaw("Horizontal"), 0f, 0f), .2f, whatStopsMovement))
                {
                    movePoint.position += new Vector3(Input.GetAxisRaw("Horizontal"), 0f, 0f);
                }
                else {
                    Debug.Log("Can't move!");
                }
            }
            if (Mathf.Abs(Input.GetAxisRaw("Vertical")) == 1f)
            {
                if (!Physics2D.OverlapCircle(movePoint.position + new Vector3(0f, Input.GetAxisRaw("Vertical"), 0f), .2f, whatStopsMovement))
                {
                    movePoint.position += new Vector3(0f, Input.GetAxisRaw("Vertical"), 0f);
                }
            }
        }
    }

    IEnumerator moveOnTime()
    {
        while (counter < 1)
        {
            musicPlayer.SetActive(true); //Starts music
            nessieAnim.enabled = true; //Starts the moving animations for Nessie and the island
            islandAnim.enabled = true;
            counter++;
        }
        while (endMovement == false)
        {
            if (direction == Vector2.right)
            {
                // Probes a circle of radius 0.2 at the centre of the next tile. Only colliders on
                // the whatStopsMovement layers block the step, and a blocked step still spends the
                // full two-beat wait.
                if (!Physics2D.OverlapCircle(movePoint.position + new Vector3(1f, 0f, 0f), .2f, whatStopsMovement))
                {
                    // Facing flips only on horizontal moves; up and down keep the last facing.
                    sprite.flipX = false;
                    movePoint.position += new Vector3(1f, 0f, 0f);
                }
            }
            else if (direction == Vector2.left)
            {
                if (!Physics2D.OverlapCircle(movePoint.position + new Vector3(-1f, 0f, 0f), .2f, whatStopsMovement))
                {
                    sprite.flipX = true;
                    movePoint.position += new Vector3(-1f, 0f, 0f);
                }
            }
            else if (direction == Vector2.up)
            {
                if (!Physics2D.OverlapCircle(movePoint.position + new Vector3(0f, 1f, 0f), .2f, whatStopsMovement))
                {
                    movePoint.position += new Vector3(0f, 1f, 0f);
                }
            }
            else if (direction == Vector2.down)
            {
                if (!Physics2D.OverlapCircle(movePoint.position + new Vector3(0f, -1f, 0f), .2f, whatStopsMovement))
                {
                    movePoint.position += new Vector3(0f, -1f, 0f);
                }
            }
            // Two beats pass between steps: at 96 bpm that is (60/96) × 2 = 1.25 s. The heading is
            // read right after each wait, so the last direction pressed during it decides the next
            // tile.
            yield return new WaitForSeconds((60f / bpm) * 2);
        }
    }


    /// <summary>
    /// This is called on every physics step while overlapping, so each outcome is guarded to happen
    /// once. An ending stops the music, shows a screen and sets endMovement, which ends the beat
    /// loop after its current wait and disables Escape.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (counter < 2)
        {
            if (col.gameObject.tag.Equals("Enemy"))
            {
                musicTrack.Stop();
                gameOverScreen.SetActive(true);
                gameOverAudio.Play();
                endMovement = true;
                nessieAnim.enabled = false;
                counter++;
            }
            else if (col.gameObject.tag.Equals("Shark"))
            {
                musicTrack.Stop();
                gameOverScreen.SetActive(true);
                gameOverAudio.Play();
                endMovement = true;
                nessieAnim.enabled = false;
                // A shark contact also hides the player's sprite.
                sprite.enabled = false;
                counter++;
            }
            else if (col.gameObject.tag.Equals("Island"))
            {
                musicTrack.Stop();
                levelWinScreen.SetActive(true);
                levelWinAudio.Play();
                endMovement = true;
                nessieAnim.enabled = false;
                counter++;
            }
        }
        // Checkpoint flags are set outside the ending guard, once each per loaded player; the
        // handler's own Update then starts the checkpoint animation.
        if (checkpoint1Counter < 1 && col.gameObject.tag.Equals("Checkpoint1"))
        {
            checkpointHandler.GetComponent<CheckpointScript>().isChecked1 = true;
            checkpoint1Counter++;
        }
        if(checkpoint2Counter < 1 && col.gameObject.tag.Equals("Checkpoint2"))
        {
            checkpointHandler.GetComponent<CheckpointScript>().isChecked2 = true;
            checkpoint2Counter++;
        }
    }
}
