/*
 * Holds one persistent hit effect: Start loads the Effect prefab, clones its Hit child and
 * activates it, and playHit moves that clone and plays its particles.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    public static Effect instance;

    public GameObject effect;

    private GameObject clone;

    // Use this for initialization
    void Awake() {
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

    // Use this for initialization
    void Start () {
        effect = (GameObject)Instantiate(Resources.Load("Effect"));
        GameObject hit = effect.transform.FindChild("Hit").gameObject;
        clone = Instantiate<GameObject>(hit);
        clone.SetActive(true);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// All hits share the one clone, so a new hit moves it away from the last one.
    /// </summary>
    public void playHit(Vector3 v3) {
        clone.transform.position = v3;
        clone.GetComponent<ParticleSystem>().Play();

    }
}
