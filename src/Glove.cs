using UnityEngine;

public class Glove : MonoBehaviour {

    float HIT = 4000f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("HEAD_TAG") && GameManager.instance.gameState == GameState.STATE_PLAY) {

            // Five parents up is the fighter root that holds Player1. A hurt or dead attacker, or
            // a dead or respawning target, scores nothing.
            if (transform.parent.parent.parent.parent.parent.gameObject.GetComponent<Player1>().state == Player1.STATE.HURT) {
                return;
            }
            else if (transform.parent.parent.parent.parent.parent.gameObject.GetComponent<Player1>().state == Player1.STATE.DEAD) {
                return;
            }
            else if (coll.gameObject.transform.parent.gameObject.GetComponentInParent<Player1>().state == Player1.STATE.DEAD) {
                return;
            }
            else if (coll.gameObject.transform.parent.gameObject.GetComponentInParent<Player1>().state == Player1.STATE.RESPAWM) {
                return;
            }
            
            transform.parent.parent.parent.parent.parent.gameObject.GetComponent<Player1>().score++;

            // The power effect depends on the attacker's tag: Power_02 for bots and player 2,
            // Power_01 for player 1.
            if (transform.parent.parent.parent.parent.parent.gameObject.CompareTag("MULTI_BOT_TAG") || transform.parent.parent.parent.parent.parent.gameObject.CompareTag("PLAYER_2_TAG"))
            {
                GameObject newPower = (GameObject)Instantiate(Resources.Load("Power_02"));
                newPower.SetActive(true);
            }

            if (transform.parent.parent.parent.parent.parent.gameObject.CompareTag("PLAYER_1_TAG"))
            {
                GameObject newPower = (GameObject)Instantiate(Resources.Load("Power_01"));
                newPower.SetActive(true);
            }

            AudioManager.instance.play(AudioManager.HIT);

            Effect.instance.playHit(coll.gameObject.transform.position);

            // This slows the whole game to 0.75 for the hit; the target's Pendulum sets it back to 1
            // when it unlocks.
            Time.timeScale = 0.75f;

            
            coll.gameObject.transform.parent.gameObject.GetComponentInParent<Player1>().lockTimeScale();
            // A HURT target cannot score with its own gloves until it leaves HURT, because of the
            // checks above.
            coll.gameObject.transform.parent.gameObject.GetComponentInParent<Player1>().state = Player1.STATE.HURT;

            coll.gameObject.transform.parent.parent.gameObject.SendMessage("GetHurt");
            // The head is pushed up with force HIT (4000).
            coll.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * HIT);

            coll.gameObject.transform.parent.parent.gameObject.SendMessage("Attacked");


            //Log hp
            UIManager.instance.SendMessage("changeHP");
        }
    }
}
