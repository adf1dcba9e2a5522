/*
 * Keeps one looping background-music source alive across scenes and plays one-off clips on other
 * objects, with the static me pointing at the music object. A music instance in a later scene
 * either swaps the clip on the existing source or, when the clip name matches, leaves it playing.
 * A one-off instance keeps its own source, and Play lowers the music to its volume. Its Update
 * restores the music to 1 once the clip ends. Both kinds follow the "setting_sound_music"
 * PlayerPrefs flag for muting.
 */
using UnityEngine;

public class SoundBackground : MonoBehaviour {

    public AudioClip sound;
    public bool supSound;//ใช้เฉพาะ sound ที่ว่ายเดียว และ ไม่ต้อง loop ( ไม่ความแตกต่างระหว่าง loop กับ non loop เพราะเล่นตาม clip มา )
    public float volume;//to control play sound
    public static GameObject me;
    //logic ไม่มี sound ให้เล่น sound background 
    //แต่ถ้ามี sound background อยู่แล้ว และ ว่าส่งมาเป็น sound อื่น  ให้เล่นตาม sound ที่ส่งมา
	void Start () {
        if (!supSound)
        {
            if ((me == null))
            {
                gameObject.AddComponent<AudioSource>();
                gameObject.GetComponent<AudioSource>().clip = sound;
                gameObject.GetComponent<AudioSource>().loop = true;
                gameObject.GetComponent<AudioSource>().Play();
                gameObject.name = "mainMusic";
                me = this.gameObject;
                DontDestroyOnLoad(gameObject);
            }
            else if (me.GetComponent<AudioSource>().clip.name != sound.name)
            {
                me.GetComponent<AudioSource>().Stop();
                me.GetComponent<AudioSource>().clip = sound;
                me.GetComponent<AudioSource>().Play();
                me.GetComponent<AudioSource>().volume = 1f;
            }            
        }
        else
        {
            gameObject.AddComponent<AudioSource>();//เสียงของสัตว์ ให้ไว้กับมันคนเดียว
            gameObject.GetComponent<AudioSource>().clip = sound;
        }
	}

    public void Play()
    {
        print("play sound");
        // Sets the shared music to this object's volume, the value Update later checks for before
        // restoring it.
        me.GetComponent<AudioSource>().volume = volume;//ไม่สน logic
        gameObject.GetComponent<AudioSource>().Play();
    }

    void Update()
    {
        try
        {
            if (supSound)
            {
                // Resets only while the music volume still equals this object's value, so a volume
                // set by another object is left alone.
                if ((!gameObject.GetComponent<AudioSource>().isPlaying) && me != null && (me.GetComponent<AudioSource>().volume == volume))
                {
                    me.GetComponent<AudioSource>().volume = 1;
                }
            }
            // A missing key leaves mute as it is; "false" mutes and any other value unmutes.
            if (PlayerPrefs.HasKey("setting_sound_music") == false)
            {
            }
            else if (PlayerPrefs.GetString("setting_sound_music") == "false")
            {
                if (me != null) me.GetComponent<AudioSource>().mute = true;
                if (supSound)
                {
                    this.gameObject.GetComponent<AudioSource>().mute = true;
                }
            }
            else
            {
                if (me != null) me.GetComponent<AudioSource>().mute = false;
                if (supSound)
                {
                    this.gameObject.GetComponent<AudioSource>().mute = false;
                }
            }
        }
        catch { }
    }
}
