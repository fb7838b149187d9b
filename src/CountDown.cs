using UnityEngine;

/// <summary>
/// A timer that only runs while it is checked: each expire() takes one frame off what is left.
/// </summary>
public class CountDown
{
    private float time;
    private float left;

    public CountDown(float time)
    {
        this.time = time;
        this.left = time;
    }

    // Once nothing is left it starts over, so a timer checked every frame fires again and again.
    public bool expire()
    {
        left -= Time.deltaTime;
        if (left <= 0)
        {
            left = time;
            return true;
        }
        return false;
    }

    public int timeLeftByInt()
    {
        return (int)left;
    }
}
