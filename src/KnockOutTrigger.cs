/*
 * When a fighter's pendulum enters this trigger and its Player1 is not DEAD, sends it KnockOut,
 * sets KNOCK_OUT and shows the knock-out panel.
 */
using UnityEngine;

public class KnockOutTrigger : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("PENDULUM_TAG"))
        {
            Debug.Log("KnockOutTrigger");
            if (other.transform.parent.gameObject.GetComponent<Player1>().state != Player1.STATE.DEAD)
            {
                other.transform.parent.gameObject.SendMessage("KnockOut");

                GameManager.instance.gameState = GameState.STATE_KNOCK_OUT;
                UIManager.instance.showKnockOutPanel();
            }
        }
    }
}
