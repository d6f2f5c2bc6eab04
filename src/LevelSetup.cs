/*
 * At scene start, places the player at the furthest checkpoint reached, read from the handler kept
 * across reloads. Checkpoint 2 wins over checkpoint 1, and with neither set the player stays where
 * the scene put it.
 */
using UnityEngine;

public class LevelSetup : MonoBehaviour
{
    public GameObject player;
    public GameObject checkpointHandler;
    public CheckpointScript checkScript;
    /// <summary>
    /// Spawn offset below the checkpoint: a checkpoint at (5,3,0) puts the player at (5,2.5,0).
    /// </summary>
    private Vector3 difference = new Vector3 (0f, -0.5f, 0f);
    // Start is called before the first frame update
    void Start()
    {
        checkpointHandler = GameObject.FindWithTag("Checkpoint Handler");
        checkScript = checkpointHandler.GetComponent<CheckpointScript>();
        player = GameObject.FindWithTag("Player");
        player.SetActive(true);
        if (checkScript.isChecked2 == true)
        {
            spawnAtCheckpoint(checkScript.checkpoint2);
        }
        else if (checkScript.isChecked1 == true)
        {
            spawnAtCheckpoint(checkScript.checkpoint1);
        }
    }

    public void spawnAtCheckpoint(GameObject checkpoint)
    {
        player.transform.position = checkpoint.transform.position + difference;
    }

}
