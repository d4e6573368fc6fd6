// Plays Unity's part for the game: builds the game scene as its scene file would, then turns typed
// commands into taps, frames, collisions and button clicks, with a status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    const float frameLength = 1 / 60f;
    static Text title;

    static void Main()
    {
        start();
        Console.WriteLine(status());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = run(line);
            if (answer != null)
            {
                Console.WriteLine(answer);
            }
            Console.WriteLine(status());
        }
    }

    /// <summary>Registers the game scene, loads it and runs its first frame.</summary>
    public static void start()
    {
        SceneManager.register("GameScene", buildScene);
        SceneManager.LoadScene("GameScene");
        Host.frame(frameLength);
    }

    static void buildScene()
    {
        GameController controller = add<GameController>("GameController");
        controller.uiPanels = new List<GameObject> { make("WaitingToStartPanel"), make("InGamePanel"), make("OneMoreChancePanel"), make("GameOverPanel") };
        controller.obstacleParent = make("Obstacles");
        controller.obstacleParent.AddComponent<MoveDownSlowlyScript>();
        controller.obstaclePrefab = buildPlatformPrefab();
        controller.baseObject = make("Base", null, "bastObject");
        controller.baseObject.AddComponent<Collider>();
        controller.colorArray = new List<Color> { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f) };
        controller.distanceBetweenObstacles = 1.11f;
        controller.numberOfObstacleToInstantiateAtBegining = 6;
        controller.diamondsForGameOver = add<Text>("DiamondsLabel");
        controller.currentScoreForGameOver = add<Text>("GameOverScoreLabel");
        controller.highScoreForGameover = add<Text>("BestScoreLabel");

        GameObject ball = make("Ball", null, "player");
        ball.AddComponent<Player>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        make("Shadow", ball);
        make("Stars", ball);

        add<BottomDetector>("BottomDetector");
        ScoreManager score = add<ScoreManager>("ScoreManager");
        score.scoreLabel = add<Text>("ScoreLabel");
        score.multiplierLabel = add<Text>("MultiplierLabel");
        GameObject sounds = make("SoundsManager");
        sounds.AddComponent<AudioSource>();
        sounds.AddComponent<SoundsManager>().landedClip = new AudioClip { name = "landed" };
        add<AdsManager>("AdsManager");
        add<AdRemover>("AdRemover").androidRemoveAdsId = "removeads";
        add<LeaderboardIds>("LeaderboardIds").androidLeaderdId = "best_scores";

        MuteScript mute = add<MuteScript>("MuteScript");
        mute.muteButtonImage = add<Image>("MuteButton");
        mute.imageOnSprite = new Sprite { name = "soundOn" };
        mute.imageOffSprite = new Sprite { name = "soundOff" };
        mute.settingsPanel = make("SettingsPanel");
        mute.settingsPanel.SetActive(false);

        title = add<Text>("Title");
        title.alignment = TextAnchor.MiddleCenter;
        title.fontSize = 40;
        title.gameObject.AddComponent<bl_TextSpace>().spacing = 10;
        title.text = "HOP";
        add<RotateUI>("Spinner").rotationSpeed = 45;
    }

    // The platform: a spinning root, the ring that is landed on (child 1 is its landing mark), and
    // the child obstacles, of which one is shown.
    static GameObject buildPlatformPrefab()
    {
        GameObject prefab = make("Platform");
        prefab.isPrefab = true;
        prefab.AddComponent<Spin>();
        GameObject ring = make("Ring", prefab);
        ring.AddComponent<PlatformColliderScript>();
        ring.AddComponent<Collider>();
        ring.AddComponent<Renderer>();
        make("Edge", ring);
        make("LandingMark", ring);
        for (int i = 0; i < 3; i++)
        {
            make("Obstacle" + i, prefab, "childObstacles").AddComponent<Collider>();
        }
        return prefab;
    }

    static GameObject make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            made.transform.parent = parent.transform;
        }
        return made;
    }

    static T add<T>(string name) where T : Component
    {
        return make(name).AddComponent<T>();
    }

    /// <summary>Does what one typed line asks; returns what to say about it, or null.</summary>
    public static string run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1].Trim() : "";
        if (GameController.instance == null && command != "wait" && command != "tap" && command != "click")
        {
            return "no game scene is loaded";
        }

        switch (command)
        {
            case "tap":
                Host.frame(frameLength, true);
                return null;
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    return "wait needs a number of seconds";
                }
                for (int i = 0; i < Math.Round(seconds / frameLength); i++)
                {
                    Host.frame(frameLength);
                }
                return null;
            case "land":
                List<GameObject> stack = platforms();
                if (!int.TryParse(argument, out int n) || n < 1 || n > stack.Count)
                {
                    return "land needs a platform number from 1 to " + stack.Count;
                }
                stack[n - 1].GetComponentInChildren<PlatformColliderScript>().gameObject
                    .SendMessage("OnCollisionEnter", new Collision(Player.instance.GetComponent<Collider>()));
                return null;
            case "bottom":
                GameObject reaching = argument == "base" ? GameController.instance.baseObject
                    : platforms()[0].transform.Cast<Transform>().First(t => t.tag == "childObstacles" && t.gameObject.activeSelf).gameObject;
                UnityEngine.Object.FindObjectsOfType<BottomDetector>()[0].gameObject.SendMessage("OnTriggerEnter", reaching.GetComponent<Collider>());
                return null;
            case "fall":
                Player.instance.gameObject.SendMessage("OnBecameInvisible");
                return null;
            case "click":
                List<MonoBehaviour> handlers = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => button(b, argument) != null).ToList();
                if (handlers.Count == 0)
                {
                    return "no button calls '" + argument + "'";
                }
                handlers.ForEach(b => button(b, argument).Invoke(b, null));
                Host.frame(frameLength);
                return null;
            case "title":
                title.text = argument.Replace("\\n", "\n");
                return "title x: " + string.Join(" ", Enumerable.Range(0, title.text.Length)
                    .Select(i => title.vertices[i * 6].position.x.ToString(CultureInfo.InvariantCulture)));
            default:
                return "unknown command '" + command + "'";
        }
    }

    static MethodInfo button(MonoBehaviour behaviour, string name)
    {
        return behaviour.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
    }

    /// <summary>The scene's platforms, lowest first.</summary>
    public static List<GameObject> platforms()
    {
        return GameController.instance.obstacleParent.transform.Cast<Transform>()
            .Select(t => t.gameObject).OrderBy(g => g.transform.position.y).ToList();
    }

    public static string status()
    {
        GameController game = GameController.instance;
        if (game == null)
        {
            return "[" + SceneManager.GetActiveScene().name + "]";
        }
        ScoreManager score = ScoreManager.instance;
        return string.Format(CultureInfo.InvariantCulture,
            "[{0}] state {1}, panel {2}, ball {3}, score {4}, multiplier {5}, score colour {6}, pitch {7:0.##}, volume {8}, "
            + "stack y {9:0.###}, platforms y {10}, timeScale {11}, ads removed {12}, base shown {13}, settings shown {14}",
            SceneManager.GetActiveScene().name, game.state, game.uiPanels.Find(p => p.activeSelf)?.name, Player.instance.playerState,
            score.score, score.multiplierLabel.text, score.scoreLabel.color, SoundsManager.instance.landedSoundCurrentPitch,
            AudioListener.volume, game.obstacleParent.transform.position.y,
            string.Join(" ", platforms().Select(p => p.transform.position.y.ToString("0.##", CultureInfo.InvariantCulture))),
            Time.timeScale, PlayerPrefs.GetInt("ADSREMOVED", 0) == 1, game.baseObject.activeSelf,
            UnityEngine.Object.FindObjectsOfType<MuteScript>()[0].settingsPanel.activeSelf);
    }
}
