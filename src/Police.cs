using UnityEngine;

/// <summary>
/// GameManager.reRound sends the police in when player 1 has ended up left of player 2.
/// </summary>
public class Police : MonoBehaviour
{
    private bool driving = false;

    private CountDown driveTime = new CountDown(2);

    public void go()
    {
        driving = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (driving && driveTime.expire())
        {
            driving = false;
            putBack(GameManager.instance.player1);
            putBack(GameManager.instance.player2);
            GameManager.instance.gameState = GameState.STATE_CORRECT_POS_DONE;
        }
    }

    // Physics moves the pendulum, not the fighter, so this puts it back where the fighter spawned,
    // player 1 right of player 2.
    void putBack(GameObject player)
    {
        player.transform.FindChild("Pendulum").position = player.transform.position;
    }
}
