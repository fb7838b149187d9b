using UnityEngine;

public class Fans : MonoBehaviour
{
    public static Fans instance;

    private enum FanState
    {
        SIT = 1,
        JUMP,
    }

    public GameObject[] fans;

    private CountDown jumpTime = new CountDown(3);

    private FanState state = FanState.SIT;

    // Use this for initialization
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
    /// This only switches state; Update then calls wave every frame until jumpTime expires.
    /// </summary>
    public void jump()
    {
        state = FanState.JUMP;
    }

    /// <summary>
    /// Each fan is picked on its own by Percentage.thirty, so the number of fans that jump varies on
    /// every call.
    /// </summary>
    public void jump30()
    {
        foreach (GameObject fan in fans)
        {
            if (Percentage.thirty()){
                fan.GetComponentInChildren<Animator>().SetTrigger("jump");
            }


        }
    }

    /// <summary>
    /// Each fan is picked on its own by Percentage.fifty.
    /// </summary>
    public void jump50()
    {
        foreach (GameObject fan in fans)
        {
            if (Percentage.fifty())
            {
                fan.GetComponentInChildren<Animator>().SetTrigger("jump");
            }


        }
    }

    public void wave()
    {
        foreach (GameObject fan in fans)
        {
            if (Percentage.fifty())
            {
                fan.GetComponentInChildren<Animator>().SetTrigger("jump");
            }


        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case FanState.SIT:
                break;
            case FanState.JUMP:
                // Because this runs every frame while JUMP lasts, each fan gets a new chance of a
                // jump trigger on every frame.
                wave();
                if (jumpTime.expire()){
                    state = FanState.SIT;
                }
            break;
        }
    }

}
