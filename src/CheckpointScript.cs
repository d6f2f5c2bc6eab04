using UnityEngine;

/// <summary>
/// Keeps the two checkpoint objects and their reached flags alive across scene loads, so a restart
/// can spawn the player at the furthest checkpoint reached.
/// </summary>
public class CheckpointScript : MonoBehaviour
{
    public bool isChecked1;
    public bool isChecked2;
    public GameObject checkpoint1;
    public GameObject checkpoint2;
    public Animator checkpoint1Anim;
    public Animator checkpoint2Anim;
    private int counter;

    void Start()
    {
        // A reload brings the scene's own handler again; the one kept from before holds the flags,
        // so the new one goes and NextLevelButton leaves no handler behind.
        if (GameObject.FindWithTag("Checkpoint Handler") != gameObject)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        checkpoint1 = GameObject.FindWithTag("Checkpoint1");
        checkpoint2 = GameObject.FindWithTag("Checkpoint2");
        if (checkpoint1 != null)
        {
            DontDestroyOnLoad(checkpoint1);
            checkpoint1Anim = checkpoint1.GetComponent<Animator>();
        }
        if (checkpoint2 != null)
        {
            DontDestroyOnLoad(checkpoint2);
            checkpoint2Anim = checkpoint2.GetComponent<Animator>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!checkpoint1Anim.enabled && isChecked1)
        {
            checkpoint1Anim.enabled = true;
            DontDestroyOnLoad(checkpoint1);
            counter++;
        }

        if (counter < 2 && isChecked2)
        {
            checkpoint2Anim.enabled = true;
            DontDestroyOnLoad(checkpoint2);
            counter++;
        }

    }

    /// <summary>
    /// Removes both checkpoints and this handler, so the next level starts with no reached
    /// checkpoints.
    /// </summary>
    public void selfDestruct()
    {
        Destroy(checkpoint1);
        Destroy(checkpoint2);
        Destroy(gameObject);
    }


}
