using UnityEngine;
using TMPro;

/// <summary>
/// tutorial pages are the children of tutorialObj; the page at the counter index is the one shown
/// </summary>
public class TutorialButtons : MonoBehaviour
{
    public GameObject tutorialObj;
    public TutorialCounter tutCounter;

    /// <summary>
    /// counter stays within 0..3, so tutorialObj needs at least four child pages
    /// </summary>
    public void NextTutorial()
    {
        //if statement if not last tutorial
        if (tutCounter.counter < 3)
        {
            //close current tutorial
            tutorialObj.transform.GetChild(tutCounter.counter).gameObject.SetActive(false);
            //increase tutorial count
            tutCounter.counter++;
            //open next tut
            tutorialObj.transform.GetChild(tutCounter.counter).gameObject.SetActive(true);
        }
            
    }
    
    public void PrevTutorial()
    {
        //if statement if not first tutorial
        if (tutCounter.counter > 0)
        {
            //close current tutorial
            tutorialObj.transform.GetChild(tutCounter.counter).gameObject.SetActive(false);
            //decrease tutorial count
            tutCounter.counter--;
            //open previous tut
            tutorialObj.transform.GetChild(tutCounter.counter).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// counter is not reset, so reopening shows the page last left on
    /// </summary>
    public void LeaveTutorial()
    {
        tutorialObj.SetActive(false);
    }

}
