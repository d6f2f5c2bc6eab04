/*
 * Inverts the fastMode flag on the referenced StartButton each time toggle is called.
 */
using UnityEngine;

public class FastModeToggle : MonoBehaviour
{
    public StartButton start;
    public void toggle()
    {
        if (start.fastMode == false)
        {
            start.fastMode = true;
        }
        else
        {
            start.fastMode = false;
        }
    }
}
