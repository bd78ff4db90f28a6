/*
 * Keeps one audio player for music and sounds that survives scene loads. The static clip
 * properties and PlaySound all read through instance, so a SoundManager must have run Awake before
 * they are used.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    static public SoundManager instance;

    public AudioSource[] music;
    public AudioSource sound;

    public AudioClip _buttonClick;
    public AudioClip _newStar;
    public AudioClip _win;

    public AudioSource truckMove;

    public static AudioClip buttonClick
    {
        get { return instance._buttonClick; }
    }     

    public static AudioClip win
    {
        get { return instance._win; }
    }

    public static AudioClip newStar
    {
        get { return instance._newStar; }
    }    

    private int currentTrack;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyImmediate(this);
        }
    }    

    void Start()
    {
        PlayNewMusic();
    }

    void PlayNewMusic()
    {
        if (PlayerData.isMusik)
            PlayMusik(true);
    }

    public void PlayTruckMove(bool isPlay)
    {
        if (PlayerData.isSound)
        {
            if(isPlay)
            truckMove.Play();
            else
            truckMove.Stop();

        }
    }

    public void PlayMusik(bool isPlay)
    {
        if (isPlay)
        {
            // Random.Range with int arguments excludes the upper bound, so three tracks give 0, 1
            // or 2. The Invoke below calls PlayNewMusic when the clip ends, which picks again
            // while music stays enabled.
            currentTrack = Random.Range(0, music.Length);
            Invoke("PlayNewMusic", music[currentTrack].clip.length);
            music[currentTrack].Play();
        }
        else
        {            
            // Cancels the pending track change so the music does not start again by itself.
            CancelInvoke();
            music[currentTrack].Stop();
        }
    }

    public static void PlaySound(AudioClip clip)
    {
        if (PlayerData.isSound)
            instance.sound.PlayOneShot(clip);
    }
}
