/*
 * Loads the scene at the next build index after destroying the checkpoint handler and its
 * checkpoints, so the next level starts with no checkpoint flags set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelButton : MonoBehaviour
{

    private Scene scene;
    private GameObject checkpointHandler;
    private int nextSceneIndex;
    // Start is called before the first frame update
    void Start()
    {
        scene = SceneManager.GetActiveScene();
        checkpointHandler = GameObject.FindWithTag("Checkpoint Handler");
        nextSceneIndex = scene.buildIndex + 1;
    }

    public void NextScene()
    {
        checkpointHandler.GetComponent<CheckpointScript>().selfDestruct();
        SceneManager.LoadScene(nextSceneIndex);
    }

}
