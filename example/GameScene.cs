using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's scene and prefabs would hold, built in code since there is no editor here. Art and
/// sound are blank placeholders.
/// </summary>
public static class GameScene
{
    public static GameObject knockOutZone;

    public static void build()
    {
        // AddComponent on an active object wakes the component at once, before the fields set on
        // the lines below.
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.police = new GameObject("Police");
        game.police.AddComponent<Police>();
        game.carLeft = new GameObject("CarLeft");
        game.carRight = new GameObject("CarRight");

        GameObject canvas = new GameObject("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.menuPanel = child(canvas, "menu");
        ui.countDownText = text(canvas, "countdown", false);
        ui.timeText = text(canvas, "time", true);
        ui.player1HPText = text(canvas, "HP 1", false);
        ui.player2HPText = text(canvas, "HP 2", false);
        ui.finishPanel = hidden(canvas, "FINISH");
        ui.gameOverPanel = hidden(canvas, "game over");
        // Shown itself but under the hidden game over panel, so it appears only with that panel.
        ui.resultText = text(ui.gameOverPanel, "result", true);
        ui.knockOutPanel = hidden(canvas, "KNOCK OUT");
        ui.myAdsPanel = hidden(canvas, "our other games");
        ui.player1Btn = child(canvas, "button 1").AddComponent<Button>();
        ui.player2Btn = child(canvas, "button 2").AddComponent<Button>();

        GameObject audio = new GameObject("AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // The index is the sound id: 1 is jump, 2 hit, 3 finish, 8 fight, 9 police. The empty
        // names at 0, 6 and 7 keep the later ones at their ids.
        audioManager.sounds = clips("", "jump", "hit", "finish", "intro", "kick", "", "", "fight", "police");
        audioManager.musics = clips("track 1", "track 2", "track 3");
        audioManager.soundSource = audio.AddComponent<AudioSource>();
        audioManager.musicSource = audio.AddComponent<AudioSource>();

        new GameObject("Effect").AddComponent<Effect>();

        Fans fans = new GameObject("Fans").AddComponent<Fans>();
        fans.fans = new GameObject[3];
        for (int i = 0; i < fans.fans.Length; i++)
        {
            fans.fans[i] = child(fans.gameObject, "fan " + (i + 1));
            fans.fans[i].AddComponent<Animator>();
        }

        new GameObject("Level").AddComponent<Level>().chooseLevel = 3;

        MySceneManager arenas = new GameObject("MySceneManager").AddComponent<MySceneManager>();
        arenas.scenes = new[] { child(arenas.gameObject, "arena 1"), child(arenas.gameObject, "arena 2"), child(arenas.gameObject, "arena 3") };

        GameObject camera = new GameObject("Main Camera");
        // The tests find the camera by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControll>();

        knockOutZone = new GameObject("KnockOutZone");
        // Program's ko command reports a fighter's pendulum entering this zone.
        knockOutZone.AddComponent<Collider2D>();
        knockOutZone.AddComponent<KnockOutTrigger>();

        // Player 1 stands right of player 2.
        fighter("Player1", "PLAYER_1_TAG", 3, typeof(Player1));
        fighter("Player2", "PLAYER_2_TAG", -3, typeof(Player1));
        fighter("Player2_2", "PLAYER_2_TAG", -3, typeof(Player1));
        fighter("BOT", "PLAYER_2_TAG", -3, typeof(BOT)).isAuto = true;
        Player1 multiBot = fighter("BOT_2", "MULTI_BOT_TAG", -3, typeof(Player1));
        multiBot.isAuto = true;
        multiBot.isMagic = true;
        // Shown while the bot is respawning.
        hidden(multiBot.gameObject, "Respawn");

        // Made after its parent is hidden, so the particle system is not woken until Hit is shown.
        hidden(prefab("Effect"), "Hit").AddComponent<ParticleSystem>();
        prefab("Power_01");
        prefab("Power_02");
    }

    // The tree the scripts walk: Glove five levels and Shoe four levels below the fighter.
    static Player1 fighter(string name, string tag, float x, System.Type script)
    {
        // script must be Player1 or derive from it, or the cast below throws.
        GameObject root = prefab(name);
        root.tag = tag;
        root.transform.position = new Vector3(x, 0, 0);

        GameObject actor = child(root, "Actor");
        GameObject head = part(actor, "Head", "HEAD_TAG");
        hidden(head, "Hurt");
        GameObject body = part(actor, "Body", "BODY_TAG");
        // Shoulder and Arm hang under Font, the path Program and the tests walk:
        // Actor/Hand/Font/Arm.
        GameObject font = child(child(actor, "Hand"), "Font");
        GameObject shoulder = part(font, "Shoulder", "Untagged");
        GameObject arm = part(font, "Arm", "Untagged");
        child(arm, "Glove").AddComponent<Glove>();
        GameObject leg = child(actor, "Leg");
        GameObject shoe = child(part(leg, "Front", "Untagged"), "Shoe");
        shoe.AddComponent<Rigidbody2D>();
        shoe.AddComponent<Shoe>();
        part(leg, "Back", "Untagged");

        GameObject pendulum = child(root, "Pendulum");
        pendulum.tag = "PENDULUM_TAG";
        // Starts kinematic; the tests see a multi-bot's pendulum freed once it fights.
        pendulum.AddComponent<Rigidbody2D>().isKinematic = true;
        pendulum.AddComponent<Collider2D>();
        pendulum.AddComponent<Pendulum>();

        Player1 player = (Player1)root.AddComponent(script);
        player.jumpBody = body;
        player.shoulderFront = shoulder;
        player.armFront = arm;
        player.shoe = shoe;
        player.shadow = child(root, "Shadow");
        return player;
    }

    /// <summary>
    /// Every limb gets a body, a joint and a GFX sprite child; the magic bot hides some of these
    /// sprites.
    /// </summary>
    static GameObject part(GameObject parent, string name, string tag)
    {
        GameObject part = child(parent, name);
        part.tag = tag;
        part.AddComponent<Rigidbody2D>();
        part.AddComponent<HingeJoint2D>();
        child(part, "GFX").AddComponent<SpriteRenderer>();
        return part;
    }

    static GameObject prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        Host.registerPrefab(name, prefab);
        return prefab;
    }

    /// <summary>
    /// The child keeps local position zero, so it starts at its parent's world position.
    /// </summary>
    static GameObject child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Hidden before anything is added, so components added later stay unwoken until it is shown.
    /// </summary>
    static GameObject hidden(GameObject parent, string name)
    {
        GameObject hidden = child(parent, name);
        hidden.SetActive(false);
        return hidden;
    }

    static Text text(GameObject parent, string name, bool shown)
    {
        Text text = child(parent, name).AddComponent<Text>();
        text.gameObject.SetActive(shown);
        return text;
    }

    static AudioClip[] clips(params string[] names)
    {
        return System.Array.ConvertAll(names, name => new AudioClip(name));
    }
}
