using UnityEngine;

public class MySceneManager : MonoBehaviour
{
    public static MySceneManager instance;

    public GameObject[] scenes;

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

    /// <summary>
    /// Shows one arena at random and hides the others. No scene is loaded, as a load would send the
    /// match back to STATE_MAIN_MENU.
    /// </summary>
    public void randScene()
    {
        int pick = Random.Range(0, scenes.Length);
        for (int i = 0; i < scenes.Length; i++)
        {
            scenes[i].SetActive(i == pick);
        }
    }
}
