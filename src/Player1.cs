/*
 * Drives one ragdoll fighter through a STATE field that round-control calls (finishRound,
 * KnockOut, playRespawn) and Attacked set directly, while Update advances the timed exits from
 * RESPAWM and HURT. Update also keeps the shadow under the body and sets onGround whenever
 * resetGround expires. jump is the single input action: on the ground it launches the body and
 * kicks the shoe, and in the air it swings the front arm unless the child Pendulum's time-scale
 * lock is set. Bots reach jump through autoPlay each time jumpTime expires. Parts are found by
 * fixed child paths under "Actor", so renaming hierarchy objects breaks these lookups.
 */
using UnityEngine;
using UnityEngine.UI;
public class Player1 : MonoBehaviour
{
    public enum STATE
    {
        /// <summary>
        /// Numbering starts at 1, so FIGHT is 2 and RESPAWM is 7 wherever these are handled as
        /// ints.
        /// </summary>
        SLEEP = 1,
        FIGHT,
        HURT,
        DEAD,
        FINISH_ROUND,
        INTRO,
        RESPAWM
    }
    //**SHADOW**//
    public string playerName;
    public GameObject shadow;
    //**BOT***//
    public bool isAuto = false;
    /// <summary>
    /// Has an effect only together with isAuto, as checked in magic.
    /// </summary>
    public bool isMagic = false;

    public GameObject jumpBody;
    public GameObject shoulderFront;
    public GameObject armFront;
    public GameObject shoe;

    //SCORE
    public int score = 0;


    public STATE state = STATE.SLEEP;
    /// <summary>
    /// Attacked removes one point per call, so from the default of 5000 the fighter goes down on
    /// the 5000th call.
    /// </summary>
    public int HP = 5000;

    public float jumpConst = 5000;
    public float fightConst = 1000;
    public float KICK = 1000;
    public float KICK_BACK = 1000;
    /// <summary>
    /// Selects between a jump and an arm swing in jump. jump clears it, and only Update sets it
    /// again when resetGround expires.
    /// </summary>
    public bool onGround = false;

    protected CountDown resetGround = new CountDown(10);
    protected CountDown hurtTime = new CountDown(0.5f);
    protected CountDown jumpTime = new CountDown(0.3f);
    protected CountDown respawm = new CountDown(2.5f);


    private void Start()
    {
        if (isAuto)
        {
            // With int arguments Range excludes the maximum, so rd is 2, 3 or 4, and the bot jumps
            // every 0.2, 0.3 or 0.4 seconds.
            float rd = UnityEngine.Random.Range(2, 5);
            jumpTime = new CountDown(rd / 10.0f);
        }
        magic();
    }
    public void finishRound()
    {
        // A DEAD fighter stays DEAD, and any other state becomes FINISH_ROUND.
        this.state = this.state == STATE.DEAD ? STATE.DEAD : STATE.FINISH_ROUND;
    }
    public void KnockOut()
    {
        this.state = STATE.DEAD;
        this.HP = 0;
        Debug.Log("KnockOut");
    }
    public void GetHurt()
    {
        this.gameObject.transform.FindChild("Actor").FindChild("Head").FindChild("Hurt").gameObject.SetActive(true);
    }
    public void playRespawn()
    {
        this.state = STATE.RESPAWM;

        // Only objects tagged as multi-bots show the Respawn child. Update hides it again when the
        // respawn timer ends.
        if (this.gameObject.CompareTag("MULTI_BOT_TAG"))
        {
            this.gameObject.transform.FindChild("Respawn").gameObject.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isAuto)
        {
            autoPlay();
        }

        posShadow();

        switch (this.state)
        {

            case STATE.RESPAWM:
                // After the respawm timer, play resumes. Multi-bots also make their Pendulum body
                // non-kinematic so physics drives it again.
                if (this.respawm.expire())
                {
                    this.state = STATE.FIGHT;

                    if (this.gameObject.CompareTag("MULTI_BOT_TAG"))
                    {
                        this.gameObject.transform.FindChild("Respawn").gameObject.SetActive(false);
                        this.gameObject.transform.FindChild("Pendulum").GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                }
                break;
            case STATE.HURT:
                // The Hurt marker that GetHurt shows stays visible until hurtTime expires.
                if (this.hurtTime.expire())
                {
                    this.state = STATE.FIGHT;
                    this.gameObject.transform.FindChild("Actor").FindChild("Head").FindChild("Hurt").gameObject.SetActive(false);
                }
                break;
        }

        // Runs in every state, so a fighter regains onGround on this timer even while it is hurt
        // or dead.
        if (resetGround.expire())
        {
            onGround = true;
        }
    }
    private void Attacked()
    {
        // The steps run in order: lock the pendulum, enter HURT and show the marker, then the
        // death check may replace HURT with DEAD.
        this.HP--;
        lockTimeScale();

        this.state = Player1.STATE.HURT;
        GetHurt();
        if (this.HP <= 0)
        {
            this.HP = 0;
            this.state = Player1.STATE.DEAD;
            releaseJoint();
            // The object is removed two seconds later, so the detached ragdoll is visible while it
            // falls.
            Destroy(this.gameObject, 2);
            // These names match Unity's "(Clone)" suffix on instantiated prefabs. Human fighters
            // unhook their UI button and add to killedPlayerNum.
            if (this.gameObject.name.Equals("Player1(Clone)"))
            {
                UIManager.instance.removePlay1BtnListener();
                GameManager.instance.killedPlayerNum += 1;
            }
            if ((this.gameObject.name.Equals("Player2_2(Clone)") || this.gameObject.name.Equals("Player2(Clone)")))
            {
                UIManager.instance.removePlay2BtnListener();
                GameManager.instance.killedPlayerNum += 1;
            }
            if (this.gameObject.CompareTag("MULTI_BOT_TAG"))
            {
                GameManager.instance.killedBotNum += 1;
            }
        }
    }

    public void jump()
    {

        // Input is ignored outside the play state and in HURT, DEAD or FINISH_ROUND.
        if(GameManager.instance.gameState != GameState.STATE_PLAY){
            return;
        }

        if (state == STATE.HURT || state == STATE.DEAD || state == STATE.FINISH_ROUND)
        {
            return;
        }
        // The ground jump pushes the body up, kicks the shoe backward along its right axis and
        // pushes the body forward along its own.
        if (this.onGround)
        {
            AudioManager.instance.play(AudioManager.JUMP);
            this.jumpBody.GetComponent<Rigidbody2D>().AddForce(this.jumpBody.transform.up * this.jumpConst);
            this.onGround = false;
            this.shoe.GetComponent<Rigidbody2D>().AddForce(this.shoe.transform.right * -KICK);
            this.jumpBody.GetComponent<Rigidbody2D>().AddForce(this.jumpBody.transform.right * this.KICK_BACK);
        }

        else
        {
            // In the air, the arm swing is skipped while the pendulum's time-scale lock is set.
            // Nothing in this file clears that lock.
            if (!this.gameObject.GetComponentInChildren<Pendulum>().timeScaleLocked)
            {
                this.armFront.GetComponent<Rigidbody2D>().AddForce(this.armFront.transform.up * -fightConst);
            }

        }
    }

    public void lockTimeScale()
    {
        Debug.Log("Log time Scale");

        this.gameObject.GetComponentInChildren<Pendulum>().timeScaleLocked = true;
    }
    /// <summary>
    /// Turns off angle limits on four joints but leaves the joints connected. connectJoint turns
    /// the same four limits back on.
    /// </summary>
    public void releaseJoint_TMP(){
        transform.FindChild("Actor").FindChild("Head").gameObject.GetComponent<HingeJoint2D>().useLimits = false;
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Arm").gameObject.GetComponent<HingeJoint2D>().useLimits = false;
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Shoulder").gameObject.GetComponent<HingeJoint2D>().useLimits = false;
        transform.FindChild("Actor").FindChild("Leg").FindChild("Front").gameObject.GetComponent<HingeJoint2D>().useLimits = false;
    }
    public  void releaseJoint()
    {
		Debug.Log("RELEASE JOINT");
        // This local KICK, not the KICK field, sets the upward force on each detached part, so
        // changes to the field do not reach it.
        float KICK = 1000;
        // Disabling the hinges detaches head, body, arm, shoulder and both legs, and each part
        // except the head gets an upward push.
        transform.FindChild("Actor").FindChild("Head").gameObject.GetComponent<HingeJoint2D>().enabled = false;
        transform.FindChild("Actor").FindChild("Body").gameObject.GetComponent<HingeJoint2D>().enabled = false;
        transform.FindChild("Actor").FindChild("Body").gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * KICK);
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Arm").gameObject.GetComponent<HingeJoint2D>().enabled = false;
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Arm").gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * KICK);
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Shoulder").gameObject.GetComponent<HingeJoint2D>().enabled = false;
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Shoulder").gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * KICK);
        transform.FindChild("Actor").FindChild("Leg").FindChild("Front").gameObject.GetComponent<HingeJoint2D>().enabled = false;
        transform.FindChild("Actor").FindChild("Leg").FindChild("Front").gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * KICK);
        transform.FindChild("Actor").FindChild("Leg").FindChild("Back").gameObject.GetComponent<HingeJoint2D>().enabled = false;
        transform.FindChild("Actor").FindChild("Leg").FindChild("Back").gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * KICK);

    }
    public void connectJoint()
    {
        transform.FindChild("Actor").FindChild("Head").gameObject.GetComponent<HingeJoint2D>().useLimits = true;
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Arm").gameObject.GetComponent<HingeJoint2D>().useLimits = true;
        transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Shoulder").gameObject.GetComponent<HingeJoint2D>().useLimits = true;
        transform.FindChild("Actor").FindChild("Leg").FindChild("Front").gameObject.GetComponent<HingeJoint2D>().useLimits = true;
    }
    public void posShadow()
    {
        // Only x follows the body, so the shadow keeps its own height and depth.
        Vector3 shadowPos = shadow.transform.position;
        shadowPos.x = this.transform.FindChild("Actor").FindChild("Body").position.x;
        shadow.transform.position = shadowPos;
    }
    protected void autoPlay()
    {
        // Each expiry calls jump, which either jumps or swings the arm depending on onGround.
        if (this.jumpTime.expire())
        {
            jump();
        }
    }
    public void magic()
    {
        // Each Percentage check is rolled on its own, so any mix of head, body, shoulder, legs and
        // arm may lose its sprite.
        if (this.isAuto && this.isMagic)
        {
            if (Percentage.fifty())
            {
                this.transform.FindChild("Actor").FindChild("Head").FindChild("GFX").gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (Percentage.thirty())
            {
                this.transform.FindChild("Actor").FindChild("Body").FindChild("GFX").gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (Percentage.fifty())
            {
                this.transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Shoulder").FindChild("GFX").gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (Percentage.fifty())
            {
                this.transform.FindChild("Actor").FindChild("Leg").FindChild("Front").FindChild("GFX").gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (Percentage.fifty())
            {
                this.transform.FindChild("Actor").FindChild("Leg").FindChild("Back").FindChild("GFX").gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (Percentage.fifty())
            {
                this.transform.FindChild("Actor").FindChild("Hand").FindChild("Font").FindChild("Arm").FindChild("GFX").gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
        }

    }


}
