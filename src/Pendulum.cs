using UnityEngine;

public class Pendulum : MonoBehaviour
{
    // Set by every hit; a locked fighter cannot punch.
    public bool timeScaleLocked = false;

    private CountDown hitTime = new CountDown(0.5f);

    // Update is called once per frame
    void Update()
    {
        // After the hit time the slow motion of the hit ends and the lock goes.
        if (timeScaleLocked && hitTime.expire())
        {
            Time.timeScale = 1.0f;
            timeScaleLocked = false;
        }
    }
}
