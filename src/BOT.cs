/*
 * A Player1 fighter run by a state machine instead of input: Start may set a random jump interval
 * and then calls magic, and Update moves through SLEEP, FIGHT, HURT and DEAD only while the game
 * is in play.
 */
using UnityEngine;

public class BOT : Player1
{
    public GameObject target;
    protected CountDown sleep = new CountDown(0);

    void Start()
    {

        if (isAuto)
        {
            // Both arguments are ints, so Random.Range returns 2, 3 or 4, and the jump interval
            // becomes 0.2, 0.3 or 0.4.
            float rand = Random.Range(2, 5);
            jumpTime = new CountDown(rand / 10);
        }
		magic();

    }

    void Update()
    {
        posShadow();
        if (GameManager.instance.gameState != GameState.STATE_PLAY)
        {
            return;
        }

        if (resetGround.expire())
        {
            onGround = true;
        }

        switch (state)
        {

            case STATE.SLEEP:
                if (sleep.expire()) {
                    state = STATE.FIGHT;
                }
            break;

            case STATE.FIGHT:
                autoPlay();
            break;

            case STATE.DEAD:

                break;

            case STATE.HURT:
                if (hurtTime.expire ())
                {
                    state = STATE.FIGHT;
                    //an why khi vào hurt 
                    gameObject.transform.FindChild("Actor").FindChild("Head").FindChild("Hurt").gameObject.SetActive(false);
                }
			break;
        }
    }
}
