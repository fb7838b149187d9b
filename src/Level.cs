using UnityEngine;

public class Level : MonoBehaviour
{
    public static Level instance;

    // The number of bots to beat in the multi-bot modes.
    public int chooseLevel = 3;

    void Awake()
    {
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
}
