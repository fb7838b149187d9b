using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The canvas: menu, countdown, clock, HP, the panels at the end of a match and the players' buttons.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public GameObject menuPanel;
    public Text countDownText;
    public Text timeText;
    public Text player1HPText;
    public Text player2HPText;
    public GameObject finishPanel;
    public GameObject gameOverPanel;
    public Text resultText;
    public GameObject knockOutPanel;
    public GameObject myAdsPanel;

    public Button player1Btn;
    public Button player2Btn;

    // 3, 2, 1 a second each, then FIGHT! for a second.
    private CountDown countDown = new CountDown(3);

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

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.gameState == GameState.STATE_PLAY && countDownText.gameObject.activeSelf && countDown.expire())
        {
            countDownText.gameObject.SetActive(false);
        }
    }

    public void initMatchUI()
    {
        menuPanel.SetActive(false);
        finishPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        knockOutPanel.SetActive(false);
        myAdsPanel.SetActive(false);

        removePlay1BtnListener();
        removePlay2BtnListener();
        player1Btn.onClick.AddListener(GameManager.instance.p1Jump);

        // Player 2 has a button only in the 2P modes; in 1P the bot is player 2.
        if (GameManager.instance.mode == MODE.MODE_2P || GameManager.instance.mode == MODE.MODE_MULTI_BOT_2P)
        {
            player2Btn.onClick.AddListener(GameManager.instance.p2Jump);
        }
    }

    public void removePlay1BtnListener()
    {
        player1Btn.onClick.RemoveAllListeners();
    }

    public void removePlay2BtnListener()
    {
        player2Btn.onClick.RemoveAllListeners();
    }

    public void prepareRoundUI()
    {
        changeHP();
        countDown = new CountDown(3);
        countDownText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Called every frame of STATE_COUNT_DOWN; when the countdown is over the fighters are let go.
    /// </summary>
    public void showCountDownRound()
    {
        if (countDown.expire())
        {
            GameManager.instance.activePlayer();
            GameManager.instance.gameState = GameState.STATE_PLAY;
            showFightAfterRePosition();
        }
        else
        {
            countDownText.text = (countDown.timeLeftByInt() + 1).ToString();
        }
    }

    public void showFightAfterRePosition()
    {
        countDownText.text = "FIGHT!";
        countDownText.gameObject.SetActive(true);
        countDown = new CountDown(1);
    }

    public void refreshTimeDown(int seconds)
    {
        timeText.text = seconds.ToString();
    }

    public void changeHP()
    {
        showHP(player1HPText, GameManager.instance.player1);
        showHP(player2HPText, GameManager.instance.player2);
        Fans.instance.jump30();
    }

    // A fighter that is not there, as player 2 in multi-bot 1P, has its HP hidden.
    private void showHP(Text hpText, GameObject player)
    {
        hpText.gameObject.SetActive(player != null);
        if (player != null)
        {
            hpText.text = player.GetComponent<Player1>().HP.ToString();
        }
    }

    public void showFinishRound()
    {
        finishPanel.SetActive(true);
        Fans.instance.jump50();
    }

    public void hideFinishRound()
    {
        finishPanel.SetActive(false);
    }

    public void invisibleFinishRound()
    {
        finishPanel.SetActive(false);
    }

    // The game's own ads panel; there is no ad service.
    public void showMyAds()
    {
        myAdsPanel.SetActive(true);
    }

    /// <summary>
    /// In 1P and 2P the higher score wins and is counted; in the multi-bot modes the players win when
    /// they have beaten chooseLevel bots.
    /// </summary>
    public void showGameOverPanel()
    {
        GameManager game = GameManager.instance;
        if (game.mode == MODE.MODE_1P || game.mode == MODE.MODE_2P)
        {
            int score1 = game.player1.GetComponent<Player1>().score;
            int score2 = game.player2.GetComponent<Player1>().score;
            resultText.text = "DRAW";
            if (score1 > score2)
            {
                game.player1Win++;
                resultText.text = "PLAYER 1 WINS";
            }
            else if (score2 > score1)
            {
                game.player2Win++;
                resultText.text = "PLAYER 2 WINS";
            }
        }
        else
        {
            resultText.text = game.killedBotNum >= Level.instance.chooseLevel ? "YOU WIN" : "YOU LOSE";
        }
        gameOverPanel.SetActive(true);
    }

    public void showKnockOutPanel()
    {
        knockOutPanel.SetActive(true);
        Fans.instance.jump();
    }
}
