using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetButton : MonoBehaviour
{

    private Scene scene;
    // Start is called before the first frame update
    void Start()
    {
        scene = SceneManager.GetActiveScene();
    }

    public void RestartScene()
    {
        // Reloads the same scene by name. The persistent checkpoint handler keeps any reached
        // checkpoints.
        SceneManager.LoadScene(scene.name);
    }

}
