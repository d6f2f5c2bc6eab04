using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TrackLooper : MonoBehaviour
{
    public AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
      // takes the AudioSource this object is required to have, replacing any inspector value
      audioSource = GetComponent<AudioSource>();
      audioSource.Play();  
    }
}
