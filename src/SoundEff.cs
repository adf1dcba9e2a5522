/*
 * Plays one of six assignable clips through an AudioSource added in Start, gated by the
 * "setting_sound_effects" PlayerPrefs flag; Play needs Start to have run first, since it reads
 * that component.
 */
using UnityEngine;

public class SoundEff : MonoBehaviour {

    //เสียงคนพูด หรือ เสียงสัตว์ร้อง 1-6
    public AudioClip soundEff1;
    public AudioClip soundEff2;
    public AudioClip soundEff3;
    public AudioClip soundEff4;
    public AudioClip soundEff5;
    public AudioClip soundEff6;

    // Use this for initialization
    void Start()
    {
        gameObject.AddComponent<AudioSource>();//add component sound
    }

    // Update is called once per frame
    void Update()
    {

    }
    //hi i'm calling you
    public void Play(int soundNumber)
    {
        // A number outside 1 to 6, or one whose clip is unassigned, leaves the previous clip in
        // place, so that clip plays again, or nothing if none was ever set.
        if ((soundNumber == 1) && (soundEff1 != null))
        {
            gameObject.GetComponent<AudioSource>().clip = soundEff1;
        }
        else if ((soundNumber == 2) && (soundEff2 != null))
        {
            gameObject.GetComponent<AudioSource>().clip = soundEff2;
        }
        else if ((soundNumber == 3) && (soundEff3 != null))
        {
            gameObject.GetComponent<AudioSource>().clip = soundEff3;
        }
        else if ((soundNumber == 4) && (soundEff4 != null))
        {
            gameObject.GetComponent<AudioSource>().clip = soundEff4;
        }
        else if ((soundNumber == 5) && (soundEff5 != null))
        {
            gameObject.GetComponent<AudioSource>().clip = soundEff5;
        }
        else if ((soundNumber == 6) && (soundEff6 != null))
        {
            gameObject.GetComponent<AudioSource>().clip = soundEff6;
        }

        // A missing key is created as "true", so effects default to on; any value other than
        // "true" keeps the source silent, though the clip has already been switched.
        if (PlayerPrefs.HasKey("setting_sound_effects") == false)
        {
            PlayerPrefs.SetString("setting_sound_effects", "true");
            gameObject.GetComponent<AudioSource>().Play();
        }
        else if (PlayerPrefs.GetString("setting_sound_effects") == "true")
        {
            gameObject.GetComponent<AudioSource>().Play();
        }

    }
}
