using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    // Sound ids, the index in sounds. The files also pass 4 (intro), 5 (kick), 8 (fight) and 9
    // (police) as numbers.
    public const int JUMP = 1;
    public const int HIT = 2;
    public const int FINISH_MATCH = 3;

    public AudioClip[] sounds;
    public AudioClip[] musics;

    public AudioSource soundSource;
    public AudioSource musicSource;

    void Awake()
    {
        // The first AudioManager to wake becomes instance; a later one destroys its own object.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void play(int id)
    {
        soundSource.PlayOneShot(sounds[id]);
    }

    public void autoRandMusic()
    {
        // Random.Range with ints excludes the maximum, so each track can be picked.
        musicSource.clip = musics[Random.Range(0, musics.Length)];
        musicSource.Play();
    }

    public void stopMusic()
    {
        musicSource.Stop();
    }
}
