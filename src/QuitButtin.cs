/*
 * Ends the running player through Application.Quit; the editor ignores that call.
 */
using UnityEngine;

public class QuitButtin : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
