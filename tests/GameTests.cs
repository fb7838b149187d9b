/*
 * Each test replays the game from a fresh start, driving it only through the text commands that
 * Program.run accepts and then checking the game's singletons, fighter parts and printed output.
 * The constructor sends standard output into a StringWriter before calling start, so every line
 * the game prints during a test can be counted by prefix with heard. start resets Host, seeds
 * Random with 7 and sets the screen size before Program.start, so random choices repeat from run
 * to run. Tests run one at a time, as the assembly attribute sets, because they all share static
 * state: Console output, GameManager.instance, Time and the random generator.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start command does, then plays it with the start's commands: a
// player's taps and the contacts physics would report.
public class GameTests
{
    // What a player sees and hears, as the start prints it.
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Redirected before start so that lines printed while starting up are counted too.
        Console.SetOut(output);
        // 1920 by 1080 matches the default values that Screen already holds.
        start(1920, 1080);
    }

    /// <summary>
    /// Read on each use rather than stored, so after a second start, as in cameraFitsTheScreen,
    /// these still return the current instance.
    /// </summary>
    static GameManager game { get { return GameManager.instance; } }
    static UIManager ui { get { return UIManager.instance; } }

    static void start(int width, int height)
    {
        // Order matters: every setting is in place before Program.start reads it. InitState swaps
        // in a new System.Random(7), so Range and value give the same sequence in every test.
        Host.clear();
        UnityEngine.Random.InitState(7);
        Screen.SetResolution(width, height, true);
        Program.start();
    }

    static void run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // A reply that does not begin with "STATE_" fails the test at the command that
            // produced it.
            Assert.StartsWith("STATE_", Program.run(command));
        }
    }

    // The menu button, then the 3 s countdown.
    static void play(string mode)
    {
        // Waits 0.1 s past the 3 s countdown, so the game is expected to be in play by then.
        run("menu " + mode, "wait 3.1");
        Assert.Equal(GameState.STATE_PLAY, game.gameState);
    }

    static Player1 fighter(string name) { return Program.fighter(name).GetComponent<Player1>(); }

    static GameObject part(string name, string path)
    {
        // Walks the path one segment at a time. For example, "Actor/Hand/Font/Arm" goes from the
        // fighter to Actor, then Hand, then Font, then Arm.
        Transform part = Program.fighter(name).transform;
        foreach (string child in path.Split('/'))
        {
            part = part.FindChild(child);
        }
        return part.gameObject;
    }

    static Vector3 velocity(string name, string path) { return part(name, path).GetComponent<Rigidbody2D>().velocity; }

    static void punch(string attacker, string target, int times)
    {
        for (int i = 0; i < times; i++)
        {
            run("punch " + attacker + " " + target);
        }
    }

    /// <summary>
    /// Counts on-screen effects by clone name, such as "Power_01(Clone)", among the objects tagged
    /// "Untagged".
    /// </summary>
    static GameObject[] shown(string name) { return GameObject.FindGameObjectsWithTag("Untagged").Where(go => go.name == name).ToArray(); }

    /// <summary>
    /// output is never reset within a test, so counts add up. Tests that need a count for one step
    /// compare two readings.
    /// </summary>
    int heard(string line) { return output.ToString().Split('\n').Count(l => l.StartsWith(line)); }

    [Fact]
    public void startUpShowsTheMenuAndZeroesTheCounters()
    {
        Assert.Equal(GameState.STATE_MAIN_MENU, game.gameState);
        Assert.True(ui.menuPanel.activeSelf);
        // Nonzero counters go in first, so the single frame that follows must be the thing that
        // clears them.
        game.curRound = 2;
        game.player1Win = 3;
        game.player2Win = 1;
        run("wait 0.1");
        Assert.Equal(0, game.curRound + game.player1Win + game.player2Win);
    }

    [Theory]
    [InlineData(1920, 1200, 5.3f)]
    [InlineData(1920, 1080, 5f)]
    public void cameraFitsTheScreen(int width, int height, float size)
    {
        // Starts again at a different screen size. A 1920x1200 screen is expected to give size 5.3
        // and 1920x1080 to give 5, compared exactly as floats.
        start(width, height);
        Assert.Equal(size, GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>().orthographicSize);
    }

    [Fact]
    public void onePlayerMatchRunsFromMenuToGameOver()
    {
        run("menu 1p", "wait 0.1");
        Assert.Equal(GameState.STATE_COUNT_DOWN, game.gameState);
        Assert.False(ui.menuPanel.activeSelf);
        // Exactly one arena is expected to be active, and the music is expected to start once.
        Assert.Equal(1, MySceneManager.instance.scenes.Count(arena => arena.activeSelf));
        Assert.Equal("3", ui.countDownText.text);
        Assert.Equal(1, heard("music: "));
        Assert.Equal("BOT(Clone)", game.player2.name);

        // A single punch gives player 1 the only score. The clock reads "0" while play goes on,
        // and the round ends only when the next second passes.
        run("wait 3", "punch p1 p2", "wait 44.5");
        Assert.Equal(GameState.STATE_PLAY, game.gameState);
        Assert.Equal("0", ui.timeText.text);
        run("wait 1");
        Assert.Equal(GameState.STATE_ROUND_FINISH, game.gameState);
        Assert.True(ui.finishPanel.activeSelf);

        // Four seconds after the finish panel, the game-over and ads panels replace it.
        run("wait 4");
        Assert.Equal(GameState.STATE_GAME_OVER, game.gameState);
        Assert.False(ui.finishPanel.activeSelf);
        Assert.True(ui.gameOverPanel.activeSelf && ui.myAdsPanel.activeSelf);
        Assert.Equal("PLAYER 1 WINS", ui.resultText.text);
        Assert.Equal(1, game.player1Win);
        Assert.Equal(1, heard("music stops"));
        Assert.Equal(1, heard("sound: finish"));
    }

    [Fact]
    public void twoPlayerMatchGivesPlayerTwoItsButtonAndEndsInADraw()
    {
        play("2p");
        Assert.Equal("Player2(Clone)", game.player2.name);
        // Tap 2 must move only player 2's arm; player 1's arm stays still.
        run("tap 2");
        Assert.Equal(-1000, velocity("p2", "Actor/Hand/Font/Arm").y);
        Assert.Equal(0, velocity("p1", "Actor/Hand/Font/Arm").y);

        // Fifty seconds with no hits is expected to end in a draw that adds no win to either
        // counter.
        run("wait 50");
        Assert.Equal(GameState.STATE_GAME_OVER, game.gameState);
        Assert.Equal("DRAW", ui.resultText.text);
        Assert.Equal(0, game.player1Win + game.player2Win);
    }

    [Fact]
    public void multiBotOnePlayerSendsBotsOneByOneUntilTheyAreBeaten()
    {
        play("multi1p");
        // In this mode the player has 5 HP and each bot has 3, and the second HP label is hidden.
        Assert.Equal(5, fighter("p1").HP);
        Assert.Equal(3, fighter("bot").HP);
        Assert.False(ui.player2HPText.gameObject.activeSelf);
        // Bots arrive over time: two by 7.5 s and three by a further 16 s.
        run("wait 7.5");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("MULTI_BOT_TAG").Length);
        run("wait 16");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("MULTI_BOT_TAG").Length);

        for (int bot = 0; bot < 3; bot++)
        {
            // Three punches take one bot's 3 HP. The 2.3 s wait gives the bot time to leave the
            // field before the next count.
            punch("p1", "bot", 3);
            run("wait 2.3");
            Assert.Equal(2 - bot, GameObject.FindGameObjectsWithTag("MULTI_BOT_TAG").Length);
        }
        Assert.Equal(3, game.killedBotNum);
        Assert.Equal(GameState.STATE_ROUND_FINISH, game.gameState);
        run("wait 4");
        Assert.Equal("YOU WIN", ui.resultText.text);
    }

    [Fact]
    public void multiBotOnePlayerEndsWhenThePlayerDies()
    {
        play("multi1p");
        // Five bot punches match player 1's 5 HP.
        punch("bot", "p1", 5);
        run("wait 0.1");
        Assert.Equal(1, game.killedPlayerNum);
        Assert.Equal(GameState.STATE_ROUND_FINISH, game.gameState);
        run("wait 4.5");
        Assert.Equal("YOU LOSE", ui.resultText.text);
    }

    [Fact]
    public void multiBotTwoPlayersEndsWhenBothPlayersAreDead()
    {
        play("multi2p");
        Assert.Equal(5, fighter("p2").HP);
        punch("bot", "p1", 5);
        run("wait 0.1");
        // One dead player out of two is expected to leave the round in play.
        Assert.Equal(GameState.STATE_PLAY, game.gameState);
        punch("bot", "p2", 5);
        run("wait 0.1");
        Assert.Equal(2, game.killedPlayerNum);
        Assert.Equal(GameState.STATE_ROUND_FINISH, game.gameState);
    }

    [Fact]
    public void tapJumpsOnTheGroundAndPunchesInTheAir()
    {
        play("1p");
        // Seven seconds lets player 1 land. The first tap on the ground jumps; the second, made
        // straight after, punches.
        run("wait 7");
        Assert.True(fighter("p1").onGround);
        run("tap 1");
        Assert.Equal(new Vector3(1000, 5000, 0), velocity("p1", "Actor/Body"));
        Assert.Equal(-1000, velocity("p1", "Actor/Leg/Front/Shoe").x);
        Assert.Equal(1, heard("sound: jump"));
        run("tap 1");
        Assert.Equal(-1000, velocity("p1", "Actor/Hand/Font/Arm").y);
    }

    [Fact]
    public void tapDoesNothingWhileHurtDeadFinishedLockedOrOutsidePlay()
    {
        // A tap during the countdown is expected to do nothing.
        run("menu 1p", "wait 1", "tap 1");
        Player1 player = fighter("p1");
        run("wait 3");
        foreach (Player1.STATE state in new[] { Player1.STATE.HURT, Player1.STATE.DEAD, Player1.STATE.FINISH_ROUND })
        {
            player.state = state;
            run("tap 1");
        }
        Assert.Equal(0, velocity("p1", "Actor/Hand/Font/Arm").y);

        // Right after taking a hit, a tap does nothing even when the player's state is set back to
        // FIGHT. Taps work again only after 0.7 s, once timeScale is back to 1.
        run("punch p2 p1");
        player.state = Player1.STATE.FIGHT;
        run("tap 1");
        Assert.Equal(0, velocity("p1", "Actor/Hand/Font/Arm").y);
        run("wait 0.7");
        Assert.Equal(1f, Time.timeScale);
        run("tap 1");
        Assert.Equal(-1000, velocity("p1", "Actor/Hand/Font/Arm").y);
    }

    [Fact]
    public void gloveOnAHeadScoresAndHurts()
    {
        play("2p");
        // A punch is expected to score 1, slow time to 0.75 and hurt the target. It pushes the
        // head up at 4000 and takes the HP label from 5000 to 4999.
        run("punch p1 p2");
        Assert.Equal(1, fighter("p1").score);
        Assert.Single(shown("Power_01(Clone)"));
        Assert.Equal(1, heard("sound: hit"));
        Assert.Equal(0.75f, Time.timeScale);
        Assert.Equal(Player1.STATE.HURT, fighter("p2").state);
        Assert.True(part("p2", "Actor/Head/Hurt").activeSelf);
        Assert.Equal(4000, velocity("p2", "Actor/Head").y);
        Assert.Equal("4999", ui.player2HPText.text);
        run("wait 0.7");
        Assert.Equal(1f, Time.timeScale);

        // With 1 HP left, one punch kills: the player gets the Power_02 effect, and the head's
        // hinge is released.
        fighter("p1").HP = 1;
        run("punch p2 p1");
        Assert.Single(shown("Power_02(Clone)"));
        Assert.Equal(Player1.STATE.DEAD, fighter("p1").state);
        Assert.False(part("p1", "Actor/Head").GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(1, game.killedPlayerNum);
        // The button stops: even a fighting player 1 would no longer punch.
        run("wait 0.7");
        fighter("p1").state = Player1.STATE.FIGHT;
        // The arm's speed is recorded before the tap so the test can show the tap changed nothing.
        float arm = velocity("p1", "Actor/Hand/Font/Arm").y;
        run("tap 1");
        Assert.Equal(arm, velocity("p1", "Actor/Hand/Font/Arm").y);
    }

    [Fact]
    public void gloveScoresNothingForAHurtOrDeadAttackerOrADeadTarget()
    {
        play("2p");
        // Three guarded cases follow: a hurt attacker, a dead attacker, and a dead target. None of
        // them may score or cost HP.
        fighter("p1").state = Player1.STATE.HURT;
        run("punch p1 p2");
        fighter("p1").state = Player1.STATE.DEAD;
        run("punch p1 p2");
        fighter("p1").state = Player1.STATE.FIGHT;
        fighter("p2").state = Player1.STATE.DEAD;
        run("punch p1 p2");
        Assert.Equal(0, fighter("p1").score);
        Assert.Equal(5000, fighter("p2").HP);
    }

    [Fact]
    public void killsAreCountedByCloneNameAndTag()
    {
        play("1p");
        fighter("p2").HP = 1;
        run("punch p1 p2");
        Assert.Equal(Player1.STATE.DEAD, fighter("p2").state);
        // A player-2 bot killed in 1p mode is expected to add to neither kill counter.
        Assert.Equal(0, game.killedPlayerNum + game.killedBotNum);
    }

    [Fact]
    public void shoeKicksAHeadUpUnlessTheKickerIsHurtOrOutsidePlay()
    {
        // The kick at 1 s comes during the countdown, and the next one comes from a hurt kicker.
        // Neither may lift the head, and only the final kick makes a sound.
        run("menu 2p", "wait 1", "kick p1 p2", "wait 3");
        fighter("p1").state = Player1.STATE.HURT;
        run("kick p1 p2");
        Assert.Equal(0, velocity("p2", "Actor/Head").y);
        fighter("p1").state = Player1.STATE.FIGHT;
        run("kick p1 p2");
        Assert.Equal(3000, velocity("p2", "Actor/Head").y);
        Assert.Equal(1, heard("sound: kick"));
    }

    [Fact]
    public void knockOutStopsTheClockOnceOnly()
    {
        play("1p");
        run("ko p2");
        Assert.Equal(Player1.STATE.DEAD, fighter("p2").state);
        Assert.Equal(0, fighter("p2").HP);
        Assert.Equal(GameState.STATE_KNOCK_OUT, game.gameState);
        Assert.True(ui.knockOutPanel.activeSelf);
        // The clock text is saved so the test can show it stays frozen for 2 s after the
        // knock-out.
        string time = ui.timeText.text;
        run("wait 2");
        Assert.Equal(time, ui.timeText.text);
        Assert.True(heard("fan ") > 0);

        // With the target already dead, a second knock-out is expected to leave the state at PLAY.
        game.gameState = GameState.STATE_PLAY;
        run("ko p2");
        Assert.Equal(GameState.STATE_PLAY, game.gameState);
    }

    [Fact]
    public void policePutsCrossedFightersBackAfterTwoSeconds()
    {
        play("2p");
        // Crossed fighters are tolerated for 1.9 s. By 2.1 s the police step in.
        run("swap", "wait 1.9");
        Assert.Equal(GameState.STATE_PLAY, game.gameState);
        run("wait 0.2");
        Assert.Equal(GameState.STATE_CORRECT_POS, game.gameState);
        Assert.Equal(1, heard("sound: police"));
        run("wait 2.1");
        Assert.Equal(GameState.STATE_PLAY, game.gameState);
        Assert.Equal("FIGHT!", ui.countDownText.text);
        Assert.Equal(1, heard("sound: fight"));
        // After the correction, player 1's pendulum is expected to sit to the right of player 2's.
        Assert.True(part("p1", "Pendulum").transform.position.x > part("p2", "Pendulum").transform.position.x);
    }

    [Fact]
    public void botWaitsForPlayThenPressesAndRecoversFromHurt()
    {
        run("menu 1p", "wait 2");
        // Two seconds in, the countdown is still running, so the bot sleeps and does not press.
        Assert.Equal(Player1.STATE.SLEEP, fighter("p2").state);
        Assert.Equal(0, velocity("p2", "Actor/Hand/Font/Arm").y);
        run("wait 1.5");
        Assert.Equal(Player1.STATE.FIGHT, fighter("p2").state);
        Assert.True(velocity("p2", "Actor/Hand/Font/Arm").y <= -1000);

        // A hurt fighter is still hurt at 0.3 s and fighting again at 0.8 s, with the hurt overlay
        // off.
        run("punch p1 p2", "wait 0.3");
        Assert.Equal(Player1.STATE.HURT, fighter("p2").state);
        run("wait 0.5");
        Assert.Equal(Player1.STATE.FIGHT, fighter("p2").state);
        Assert.False(part("p2", "Actor/Head/Hurt").activeSelf);
    }

    [Fact]
    public void magicBotHidesSomeBodyParts()
    {
        play("multi1p");
        string[] parts = { "Actor/Head", "Actor/Body", "Actor/Hand/Font/Shoulder", "Actor/Hand/Font/Arm", "Actor/Leg/Front", "Actor/Leg/Back" };
        // At least one of the bot's part graphics is hidden, while every one of player 1's stays
        // shown.
        Assert.Contains(parts, path => !part("bot", path + "/GFX").GetComponent<SpriteRenderer>().enabled);
        Assert.All(parts, path => Assert.True(part("p1", path + "/GFX").GetComponent<SpriteRenderer>().enabled));
    }

    [Fact]
    public void multiBotRespawnsThenFightsWithItsPendulumFree()
    {
        run("menu multi1p", "wait 0.1");
        Assert.Equal(Player1.STATE.RESPAWM, fighter("bot").state);
        Assert.True(part("bot", "Respawn").activeSelf);
        // At 2.4 s the pendulum is still kinematic; by 2.6 s the bot fights and the pendulum is
        // free.
        run("wait 2.3");
        Assert.True(part("bot", "Pendulum").GetComponent<Rigidbody2D>().isKinematic);
        run("wait 0.2");
        Assert.Equal(Player1.STATE.FIGHT, fighter("bot").state);
        Assert.False(part("bot", "Respawn").activeSelf);
        Assert.False(part("bot", "Pendulum").GetComponent<Rigidbody2D>().isKinematic);

        // A glove on a bot that arrives in PLAY does not cut its respawn short.
        run("wait 0.5");
        // Three punches take this bot's 3 HP.
        punch("p1", "bot", 3);
        run("wait 8");
        Assert.Equal(Player1.STATE.RESPAWM, fighter("bot").state);
        run("punch p1 bot", "wait 2.5");
        Assert.Equal(Player1.STATE.FIGHT, fighter("bot").state);
        Assert.False(part("bot", "Respawn").activeSelf);
        Assert.False(part("bot", "Pendulum").GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void hurtPlayerFightsAgainAfterHalfASecond()
    {
        play("2p");
        run("punch p2 p1", "wait 0.3");
        Assert.Equal(Player1.STATE.HURT, fighter("p1").state);
        run("wait 0.5");
        Assert.Equal(Player1.STATE.FIGHT, fighter("p1").state);
        Assert.False(part("p1", "Actor/Head/Hurt").activeSelf);
    }

    [Fact]
    public void fansWaveForThreeSecondsOrJumpInPart()
    {
        // Called from the main menu, the wave prints more than 50 fan lines within 3.1 s and none
        // in the following second.
        Fans.instance.jump();
        run("wait 3.1");
        int waved = heard("fan ");
        Assert.True(waved > 50);
        run("wait 1");
        Assert.Equal(waved, heard("fan "));

        for (int i = 0; i < 200; i++)
        {
            Fans.instance.jump30();
        }
        int jumped = heard("fan ");
        // The ranges leave room for random spread over 200 calls. Each range is measured from the
        // previous reading, because heard adds up.
        Assert.InRange(jumped - waved, 140, 220);
        for (int i = 0; i < 200; i++)
        {
            Fans.instance.jump50();
        }
        Assert.InRange(heard("fan ") - jumped, 260, 340);
    }

    [Fact]
    public void oneHitParticleMovesToEachHit()
    {
        play("2p");
        run("kick p2 p1", "punch p1 p2");
        // Both hits print a line, yet only one Hit clone is expected, placed at player 2's head,
        // the target of the last hit.
        Assert.Equal(2, heard("Hit(Clone) at "));
        Assert.Equal(part("p2", "Actor/Head").transform.position, Assert.Single(shown("Hit(Clone)")).transform.position);
    }

    [Fact]
    public void countDownCountsOnlyTheFramesThatCheckItAndRepeats()
    {
        // The frame before construction gives deltaTime 0.4. The expected results are: false after
        // one checked frame; false after two more frames with only one check; true on a second
        // check in that same frame; then false as the countdown starts over, with 0 whole seconds
        // left.
        Host.frame(0.4f);
        CountDown countDown = new CountDown(1);
        Assert.False(countDown.expire());
        Host.frame(0.4f);
        Host.frame(0.4f);
        Assert.False(countDown.expire());
        Assert.True(countDown.expire());
        Assert.False(countDown.expire());
        Assert.Equal(0, countDown.timeLeftByInt());
    }
}
