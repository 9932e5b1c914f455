// The start: it plays the Unity player's part. It builds the two scenes that the editor would hold,
// opens the menu, then reads one user action a line and prints the game's status after it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using SgLib;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// AddComponent sends banner its Awake and OnEnable before returning, so load is assigned after
    /// Awake but before Start, which the next frame sends.
    /// </summary>
    public static void BuildMenu()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<banner>().load = new GameObject("Loading");
        canvas.AddComponent<IAPManager>();
    }

    public static void BuildMain()
    {
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        var player = new GameObject("Player").AddComponent<PlayerController>();
        player.gameManager = gameManager;
        // A prefab: it stays out of the scene and gets no messages of its own.
        var spawner = new GameObject("Spawner", true);
        spawner.AddComponent<SpawnerController>();
        // Instantiate copies the tag and localScale, so each cloned plane is found by its tag and
        // is 4 wide. A player within 4 / 2 = 2 of its centre in x lands on it.
        var plane = new GameObject("Plane", true) { tag = "Plane" };
        plane.AddComponent<PlaneController>();
        plane.transform.localScale = new Vector3(4, 1, 1);
        var uiManager = new GameObject("UI").AddComponent<UIManager>();
        uiManager.loadingUI = new GameObject("Loading");
        gameManager.playerController = player;
        gameManager.firstPlane = new GameObject("FirstPlane");
        gameManager.spawnerPrefab = spawner;
        gameManager.planes = new[] { plane };
        gameManager.uiManager = uiManager;
        var sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().gameOver = new AudioClip { name = "gameOver" };
        new GameObject("Score").AddComponent<ScoreManager>();
        new GameObject("Ads").AddComponent<Ads>();
    }

    public static void Main()
    {
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Main"] = BuildMain;
        // LoadScene only marks Menu to load. The first frame ends by running its builder, and the
        // second sends the menu's behaviours Start and Update.
        SceneManager.LoadScene("Menu");
        Engine.Step(2);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            // These are looked up anew for each line, since a scene load replaces every object.
            var menu = Object.FindObjectOfType<banner>();
            var game = Object.FindObjectOfType<GameManager>();
            float seconds = 0;
            if (command == "play" && menu != null)
                menu.aqleveli();
            else if (command == "buy" && menu != null)
                IAPManager.Instance.BuyNoAds();
            else if (command == "start" && game != null)
                game.StartGame();
            else if (command == "restart" && game != null)
                game.RestartGame();
            else if (command == "tap")
                Input.buttonDown = true;
            else if (command != "wait" || words.Length != 2 || !float.TryParse(words[1], out seconds))
            {
                // An empty line, a wait without exactly one number, or a command whose scene
                // object is absent steps no frame.
                Console.WriteLine("not a command here: " + line);
                continue;
            }
            // A touch is pressed in one frame and released in the next; a restart loads in its second frame.
            Engine.Step();
            Input.buttonDown = false;
            // Example: wait 2 adds (int)(2 / (1/32)) = 64 frames. Other commands, or wait 0, still
            // add one, so each accepted line advances at least two frames.
            Engine.Step(Math.Max(1, (int)(seconds / Time.deltaTime)));
            game = Object.FindObjectOfType<GameManager>();
            // GameCount is static and keeps counting across scene loads.
            var status = "scene " + SceneManager.GetActiveScene().name + ", games played " + GameManager.GameCount;
            if (game != null)
                status += $", {game.GameState}, jumps {game.playerController.count}, player at {game.playerController.transform.position}";
            Console.WriteLine(status);
        }
    }
}
