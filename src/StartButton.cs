/*
 * Button handlers that load the scene after the active one in build order, skip further ahead in
 * fast mode, or show the tutorial object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour
{
    Scene scene;
    int nextSceneIndex;

    public bool fastMode;
    public GameObject tutorial;

    void Start()
    {
        scene = SceneManager.GetActiveScene();

        nextSceneIndex = scene.buildIndex + 1;
    }

    public void NextScene()
    {
        if (!fastMode)
        {
            SceneManager.LoadScene(nextSceneIndex);
            return;
        }
        if (fastMode)
        {
            // From build index 0, this loads index 5 rather than 1.
            SceneManager.LoadScene(nextSceneIndex + 4); 
        }
    }

    public void StartTutorial()
    {
        tutorial.SetActive(true);
    }
}
