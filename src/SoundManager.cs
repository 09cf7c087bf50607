/*
 * Toggles one AudioSource between playing and stopped from a UI control, and swaps the switch
 * image's sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
    public GameObject sound;
    public Transform soundSwitch;

    public Sprite soundOn;
    public Sprite soundOff;

    private AudioSource audioSource;

    void Start () {
        audioSource = sound.GetComponent<AudioSource> ();
    }

    public void Switch()
    {
        // The source's playing state serves as the toggle state, so there is no separate flag.
        // audioSource must already have been cached by Start.
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
            soundSwitch.GetComponent<Image>().sprite = soundOff;
        }
        else
        {
            audioSource.Play();
            soundSwitch.GetComponent<Image>().sprite = soundOn;
        }
    }
}
