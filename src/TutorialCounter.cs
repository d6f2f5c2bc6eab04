/*
 * Shared index of the shown tutorial child, which TutorialButtons steps between 0 and 3.
 */
using UnityEngine;

public class TutorialCounter : MonoBehaviour
{
    public int counter;
}
