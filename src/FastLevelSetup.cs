using UnityEngine;

public class FastLevelSetup : MonoBehaviour
{
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player.SetActive(true);
        // Doubles the time scale, so scaled waits such as WaitForSeconds pass twice as fast.
        Time.timeScale = 2f;
    }

}
