/*
 * Pushes a struck head or body upward by HIT, with a sound and a hit effect, but only during play
 * and only while the fighter that owns the shoe is not hurt.
 */
using UnityEngine;

public class Shoe : MonoBehaviour {
    public float HIT = 3000;



	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        

        if (coll.gameObject.CompareTag("HEAD_TAG") || coll.gameObject.CompareTag("BODY_TAG"))
        {
            if (GameManager.instance.gameState != GameState.STATE_PLAY)
            {
                return;
            }

            // The owning Player1 is found four parents up, so moving the shoe in the hierarchy
            // breaks this lookup.
            if (this.transform.parent.parent.parent.parent.gameObject.GetComponent<Player1>().state == Player1.STATE.HURT)
            {
                return;
            }
            AudioManager.instance.play(5);
            Effect.instance.playHit(coll.gameObject.transform.position);
            coll.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * HIT);
        }

    }

}
