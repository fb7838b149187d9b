/*
 * Runs the match as a per-frame state machine over gameState, held by one persistent instance.
 * Menu buttons set the mode and ROUND_INIT; Update then picks a scene, rebuilds the fighters
 * through reset and an init method, and enters COUNT_DOWN. In PLAY the timed modes end on the
 * round clock and the multi-bot modes on kill counts, and ROUND_FINISH then waits before
 * GAME_OVER. Other components move some states on by writing the public gameState, and any scene
 * load sends it back to MAIN_MENU.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    //1P or 2P
    public MODE mode;

    private bool isSceneLoaded = false;

    public GameState gameState = GameState.STATE_LOAD_SCENE;
    public GameState preState = GameState.STATE_LOAD_SCENE;

    
    private const int COUNT_DOWN = 3;

    private CountDown roundTransition = new CountDown(1f);

    /// <summary>
    /// The wait after a round ends before the game-over panel appears.
    /// </summary>
    private CountDown roundFinish = new CountDown(4f);

    /// <summary>
    /// Spacing between police re-positions; needReRound checks it, and each reround replaces it
    /// with a fresh delay of 3.
    /// </summary>
    private CountDown delayReRound = new CountDown(2);

    private CountDown knockOutShow = new CountDown(3);

    //Score
    public int curRound = 0;

    public int player1Win = 0;
    public int player2Win = 0;

    /// <summary>
    /// The multi-bot end checks in PLAY read these, and reset() zeroes them.
    /// </summary>
    public int killedBotNum = 0;
    public int killedPlayerNum = 0;

    //Rule
    public const int MAX_ROUND = 1;

    public GameObject player1;
    public GameObject player2;

    public const int ROUND_TIME = 45;
    /// <summary>
    /// Round clock of ROUND_TIME (45); in the timed modes roundLeft copies its whole time left on
    /// each PLAY frame for the UI.
    /// </summary>
    CountDown halfTime = new CountDown(ROUND_TIME);
    public int roundLeft = ROUND_TIME;

    // Sub object

    public GameObject carLeft;
    public GameObject carRight;
    public GameObject police;

    CountDown introTime = new CountDown(3);
    /// <summary>
    /// Bots spawned in this match, counting the first one from an init method; generateMultiBot
    /// stops at Level.instance.chooseLevel.
    /// </summary>
    int botNum = 0;

    CountDown multiBotTime = new CountDown(7.5f);

    // Use this for initialization
    void Awake()
    {

        if (instance == null)
        {
            instance = this;

        }
        else if (instance != this)
        {
            // Returning here keeps the duplicate from subscribing to sceneLoaded.
            Destroy(gameObject);
            return;
        }

        // Any scene load, even during a match, puts gameState back to MAIN_MENU.
        SceneManager.sceneLoaded += SceneLoadNotify;

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Clears the previous match before an init method spawns a new one. The fighters go with
    /// DestroyImmediate, so they are gone before their replacements load in the same frame, while
    /// tagged bots use Destroy, which takes effect later. It then restarts the round clock and
    /// zeroes the spawn and kill counts.
    /// </summary>
    private void reset() {

        if (player1 != null) {
            DestroyImmediate(player1);
        }

        if (player2 != null) {
            DestroyImmediate(player2);
        }

        GameObject[] bots = GameObject.FindGameObjectsWithTag("MULTI_BOT_TAG");

        foreach (GameObject bot in bots) {
            Destroy(bot);
        }

        halfTime = new CountDown(ROUND_TIME);

        roundLeft = ROUND_TIME;

        botNum = 0;

        killedBotNum = 0;
        killedPlayerNum = 0;

        UIManager.instance.initMatchUI();

    }
    public void init1P()
    {
        reset();

        player1 = (GameObject)Instantiate(Resources.Load("Player1"));
        player2 = (GameObject)Instantiate(Resources.Load("BOT"));

        player1.SetActive(true);
        player2.SetActive(true);

        // Only the 1P bot is given player1 as its target.
        player2.GetComponent<BOT>().target = player1;
    }

    public void init2P() {
        reset();

        player1 = (GameObject)Instantiate(Resources.Load("Player1"));
        player2 = (GameObject)Instantiate(Resources.Load("Player2"));

        player1.SetActive(true);
        player2.SetActive(true);
    }

    public void initMultiBot1P()
    {
        reset();

        player1 = (GameObject)Instantiate(Resources.Load("Player1"));
        // The multi-bot modes give fighters 5 HP and each bot 3.
        player1.GetComponent<Player1>().HP = 5;
        player1.SetActive(true);

        // reset() has just zeroed botNum, so the first bot always spawns here; with chooseLevel 3,
        // generateMultiBot adds the other two.
        if (botNum == 0)
        {
            botNum++;
            GameObject bot = (GameObject)Instantiate(Resources.Load("BOT_2"));
            bot.SetActive(true);
            bot.GetComponent<Player1>().HP = 3;
            bot.GetComponent<Player1>().playRespawn();
        }
    }

    public void initMultiBot2P() {
        reset();

        player1 = (GameObject)Instantiate(Resources.Load("Player1"));
        player2 = (GameObject)Instantiate(Resources.Load("Player2_2"));

        player1.GetComponent<Player1>().HP = 5;
        player2.GetComponent<Player1>().HP = 5;

        player1.SetActive(true);
        player2.SetActive(true);

        if (botNum == 0)
        {
            botNum++;
            GameObject bot = (GameObject)Instantiate(Resources.Load("BOT_2"));
            bot.SetActive(true);
            bot.GetComponent<Player1>().HP = 3;
            bot.GetComponent<Player1>().playRespawn();
        }
    }
    /// <summary>
    /// Turns the pendulums from kinematic to physics-driven; player2 is checked because the
    /// single-player multi-bot mode spawns none.
    /// </summary>
    public void activePlayer() {
        
        player1.transform.FindChild("Pendulum").gameObject.GetComponent<Rigidbody2D>().isKinematic = false;

        if (player2 != null) { 
            player2.transform.FindChild("Pendulum").gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }

    // The main menu's buttons.
    public void load1P() {
        // Menu buttons only record the mode; the spawning happens on the next Update, in
        // ROUND_INIT.
        mode = MODE.MODE_1P;
        gameState = GameState.STATE_ROUND_INIT;
    }

    public void load2P() {
        mode = MODE.MODE_2P;
        gameState = GameState.STATE_ROUND_INIT;
    }

    public void loadMultiBot1P() {
        mode = MODE.MODE_MULTI_BOT_1P;
        gameState = GameState.STATE_ROUND_INIT;
    }

    public void loadMultiBot2P() {
        mode = MODE.MODE_MULTI_BOT_2P;
        gameState = GameState.STATE_ROUND_INIT;
    }

    void SceneLoadNotify(Scene scene, LoadSceneMode m)
    {
        isSceneLoaded = true;

        gameState = GameState.STATE_MAIN_MENU;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        switch (gameState)
        {
            case GameState.STATE_LOAD_SCENE:
                break;
            // No case here leaves COUNT_DOWN; showCountDownRound runs every frame until gameState
            // is set from outside.
            case GameState.STATE_COUNT_DOWN:

                UIManager.instance.showCountDownRound();

                
                break;
            // Passes straight to ROUND_TRANSITION on its first frame.
            case GameState.STATE_INTRO:
                gameState = GameState.STATE_ROUND_TRANSITION;
                break;
            case GameState.STATE_PLAY:

                if (mode == MODE.MODE_1P || mode == MODE.MODE_2P){

                    roundLeft = halfTime.timeLeftByInt();
                    UIManager.instance.refreshTimeDown(roundLeft);

                    // When the clock expires, both fighters get finishRound; while time remains, a
                    // reround is checked instead.
                    if (halfTime.expire())
                    {
                        player1.SendMessage("finishRound");

                        if (player2 != null) {
                            player2.SendMessage("finishRound");
                        }

                        gameState = GameState.STATE_ROUND_FINISH;
                        UIManager.instance.showFinishRound();
                    }else if(needReRound()){

                        // A fresh delay of 3 keeps the next reround from firing at once, and the
                        // CORRECT_POS set by reRound halts this branch until CORRECT_POS_DONE.
                        delayReRound = new CountDown(3.0f);
                        reRound();
                    }
                }else if (mode == MODE.MODE_MULTI_BOT_1P || mode == MODE.MODE_MULTI_BOT_2P){
                    // Spawns first, then checks the end rules in turn: all chooseLevel bots
                    // killed, the one player killed in MULTI_BOT_1P, or both killed in
                    // MULTI_BOT_2P.
                    generateMultiBot();
                    if (killedBotNum >= Level.instance.chooseLevel)
                    {
                        gameState = GameState.STATE_ROUND_FINISH;
                        UIManager.instance.showFinishRound();
                    }

                    if (mode == MODE.MODE_MULTI_BOT_1P && killedPlayerNum == 1)
                    {
                        gameState = GameState.STATE_ROUND_FINISH;
                        UIManager.instance.showFinishRound();
                    }

                    if (mode == MODE.MODE_MULTI_BOT_2P && killedPlayerNum == 2)
                    {
                        gameState = GameState.STATE_ROUND_FINISH;
                        UIManager.instance.showFinishRound();
                    }
                }
                break;
            case GameState.STATE_ROUND_FINISH:

                // Once roundFinish expires, the time scale returns to 1, since a hit may have left
                // it slowed; then come the ad, the game-over panel and the finish sound.
                if (roundFinish.expire())
                {
                    Time.timeScale = 1.0f;

                    UIManager.instance.showMyAds();
                    UIManager.instance.hideFinishRound();

                    gameState = GameState.STATE_GAME_OVER;
                    UIManager.instance.showGameOverPanel();
                    AudioManager.instance.stopMusic();
                    AudioManager.instance.play(AudioManager.FINISH_MATCH);
                }
                break;
            // KnockOutTrigger sets this state, and this switch never leaves it.
            case GameState.STATE_KNOCK_OUT:

                break;
            case GameState.STATE_ROUND_INIT:

                // Runs for a single frame: picks the scene, counts the round, spawns the fighters
                // by mode, then enters COUNT_DOWN with the round UI and music.
                MySceneManager.instance.randScene();

                curRound++;

                // This shows roundLeft as it stands before the reset() inside the init method
                // restores it to ROUND_TIME.
                UIManager.instance.refreshTimeDown(roundLeft);

                if (mode == MODE.MODE_1P)
                {
                    init1P();
                }else if (mode == MODE.MODE_2P)
                {
                    init2P();
                }else if (mode == MODE.MODE_MULTI_BOT_1P)
                {
                    initMultiBot1P();
                }else if(mode == MODE.MODE_MULTI_BOT_2P){
                    initMultiBot2P();
                }
                                
                gameState = GameState.STATE_COUNT_DOWN;
                UIManager.instance.prepareRoundUI();
                AudioManager.instance.autoRandMusic();
                break;
            case GameState.STATE_ROUND_TRANSITION:
                if (roundTransition.expire())
                {
                    gameState = GameState.STATE_COUNT_DOWN;
                    UIManager.instance.invisibleFinishRound();
                }
                break;
            case GameState.STATE_GAME_OVER:
                Debug.Log("Player 1:" + player1Win + ", Player 2" + player2Win);
                break;
            case GameState.STATE_OPTION:
                break;
            case GameState.STATE_MAIN_MENU:

                curRound = 0;
                player1Win = 0;
                player2Win = 0;
                
                break;

            // Waits until outside code sets CORRECT_POS_DONE.
            case GameState.STATE_CORRECT_POS:
                
            break;

            case GameState.STATE_CORRECT_POS_DONE:

                // Lasts one frame: shows the fight prompt, resumes PLAY and plays sound 8.
                UIManager.instance.showFightAfterRePosition();
                gameState = GameState.STATE_PLAY;

                AudioManager.instance.play(8);
            break;
        }
    }

    /// <summary>
    /// True only when player1's Pendulum is left of player2's and delayReRound has expired; because
    /// of &amp;&amp;, expiry is checked only while that holds, and with no player2 the result is
    /// false.
    /// </summary>
    bool needReRound() {
        if (player2 != null) { 
            return player1.transform.FindChild("Pendulum").position.x < player2.transform.FindChild("Pendulum").position.x && delayReRound.expire();
        }
        return false;
    }

    public void reRound()
    {
        AudioManager.instance.play(9);
        gameState = GameState.STATE_CORRECT_POS;
        police.SendMessage("go");
    }

    /// <summary>
    /// Sets INTRO, plays sound 4 and resets both cars, then sends each one a target point and the
    /// value 7.
    /// </summary>
    void playIntro() {
        gameState = GameState.STATE_INTRO;
        AudioManager.instance.play(4);
        carLeft.SendMessage("resetPos");
        carRight.SendMessage("resetPos");
        
        carLeft.SendMessage("move", new Vector3(-4f, -2.44f, 0));
        carLeft.SendMessage("move", 7.0f);

        carRight.SendMessage("move", new Vector3(4f, -2.44f, 0));
        carRight.SendMessage("move", 7.0f);

    }

    public void generateMultiBot() {
        // The cap is checked first, so the spawn timer is consulted only while fewer than
        // chooseLevel bots have spawned; each spawn is a BOT_2 with 3 HP and its respawn played.
        if (botNum < Level.instance.chooseLevel && multiBotTime.expire())
        {
            botNum++;
            GameObject bot = (GameObject)Instantiate(Resources.Load("BOT_2"));
            bot.SetActive(true);
            bot.GetComponent<Player1>().HP = 3;
            bot.GetComponent<Player1>().playRespawn(); 
        }
    }

    public void p1Jump()
    {
        if (player1 != null)
        {
            player1.SendMessage("jump");
        }
    }

    public void p2Jump()
    {
        if (player2 != null)
        {
            player2.SendMessage("jump");
        }
    }
}
