using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It builds the scene, announces it loaded and runs frames of
/// 1/30 s, passing on the commands typed, one a line: a player's taps and the contacts physics would
/// report. After each command it prints what a player would see on the screen.
/// </summary>
public static class Program
{
    const float FRAME = 1f / 30;

    public static void Main(string[] args)
    {
        // WxH sets the screen size before the first frame.
        if (args.Length > 0)
        {
            // A size like 1920x1080; a malformed one throws here, outside run's catch, and ends
            // the program.
            string[] size = args[0].Split('x');
            Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
        }
        start();
        Console.WriteLine(status());
        string line;
        // End of input ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(run(line));
        }
    }

    public static void start()
    {
        // The scene must exist before it is announced loaded; one frame then runs before the first
        // command is read.
        GameScene.build();
        Host.sceneLoaded();
        Host.frame(FRAME);
    }

    public static string run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only bad arguments and numbers are caught and answered with their message instead of the
        // status; other exceptions propagate.
        try
        {
            // An empty line falls to default as an unknown command.
            switch (words.Length > 0 ? words[0] : "")
            {
                case "menu":
                    menu(word(words, 1));
                    break;
                case "tap":
                    string button = word(words, 1);
                    UIManager ui = UIManager.instance;
                    (button == "1" ? ui.player1Btn : button == "2" ? ui.player2Btn : throw new ArgumentException("no button " + button)).onClick.Invoke();
                    break;
                case "punch":
                    // The attacker's first active Glove touches the target's head.
                    Host.collide(fighter(word(words, 1)).GetComponentInChildren<Glove>().gameObject, head(fighter(word(words, 2))));
                    break;
                case "kick":
                    Host.collide(fighter(word(words, 1)).GetComponentInChildren<Shoe>().gameObject, head(fighter(word(words, 2))));
                    break;
                case "ko":
                    Host.trigger(GameScene.knockOutZone, pendulum(fighter(word(words, 1))).gameObject);
                    break;
                case "swap":
                    // Exchanging the pendulums' world positions crosses the fighters for the
                    // police.
                    Transform pendulum1 = pendulum(fighter("p1"));
                    Transform pendulum2 = pendulum(fighter("p2"));
                    Vector3 position1 = pendulum1.position;
                    pendulum1.position = pendulum2.position;
                    pendulum2.position = position1;
                    break;
                case "wait":
                    // Seconds are rounded to whole frames: 3.1 s is 93 frames, 0.01 s none. The
                    // invariant culture reads 0.5 the same under any locale.
                    for (int i = (int)Math.Round(float.Parse(word(words, 1), CultureInfo.InvariantCulture) / FRAME); i > 0; i--)
                    {
                        Host.frame(FRAME);
                    }
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            return e.Message;
        }
        return status();
    }

    static void menu(string button)
    {
        GameManager game = GameManager.instance;
        switch (button)
        {
            case "1p": game.load1P(); break;
            case "2p": game.load2P(); break;
            case "multi1p": game.loadMultiBot1P(); break;
            case "multi2p": game.loadMultiBot2P(); break;
            default: throw new ArgumentException("no menu button " + button);
        }
    }

    static string word(string[] words, int index)
    {
        if (index >= words.Length)
        {
            throw new ArgumentException("missing argument: " + string.Join(" ", words));
        }
        return words[index];
    }

    // p1 and p2 are GameManager's player1 and player2 (the bot in 1P); bot is the oldest live multi-bot.
    public static GameObject fighter(string name)
    {
        GameObject fighter = name == "p1" ? GameManager.instance.player1 : name == "p2" ? GameManager.instance.player2
            : name == "bot" ? GameObject.FindGameObjectsWithTag("MULTI_BOT_TAG").FirstOrDefault() : null;
        if (fighter == null)
        {
            throw new ArgumentException("no fighter " + name);
        }
        return fighter;
    }

    static GameObject head(GameObject fighter)
    {
        return fighter.transform.FindChild("Actor").FindChild("Head").gameObject;
    }

    static Transform pendulum(GameObject fighter)
    {
        return fighter.transform.FindChild("Pendulum");
    }

    // The state, the texts and panels shown, then each fighter: state, HP and score.
    public static string status()
    {
        UIManager ui = UIManager.instance;
        string status = GameManager.instance.gameState.ToString();
        foreach (GameObject shown in new[] { ui.menuPanel, ui.countDownText.gameObject, ui.timeText.gameObject, ui.player1HPText.gameObject, ui.player2HPText.gameObject,
            ui.finishPanel, ui.knockOutPanel, ui.myAdsPanel, ui.gameOverPanel, ui.resultText.gameObject })
        {
            // activeInHierarchy skips a shown child of a hidden panel, such as the result text.
            if (shown.activeInHierarchy)
            {
                Text text = shown.GetComponent<Text>();
                status += " | " + shown.name + (text != null ? " " + text.text : "");
            }
        }
        foreach (string tag in new[] { "PLAYER_1_TAG", "PLAYER_2_TAG", "MULTI_BOT_TAG" })
        {
            foreach (GameObject fighter in GameObject.FindGameObjectsWithTag(tag))
            {
                // Every tagged fighter must carry Player1.
                Player1 player = fighter.GetComponent<Player1>();
                status += " | " + fighter.name + " " + player.state + " HP " + player.HP + " score " + player.score;
            }
        }
        return status;
    }
}
