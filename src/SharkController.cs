using UnityEngine;

public class SharkController : MonoBehaviour
{
    public Animator sharkAnim;
    private int counter;
    private int startCounter;

    // Update is called once per frame
    void Update()
    {
        //Start the moveOnTime coroutine upon input
        if (Input.anyKey && startCounter == 0)
        {
            StartCoroutine("moveOnTime");
            startCounter++;
        }
    }

    public void moveOnTime()
    {
        // Runs once: counter becomes 1, so the shark animator is enabled a single time.
        while (counter < 1)
        {
            sharkAnim.enabled = true;
            counter++;
        }
    }

}
