// The host's part of the engine (not Unity's code): builds the game's two scenes as the editor
// would, then plays them from standard input, a line a frame, printing what the HUD shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static MainMenu menu;
    public static HUD hud;

    //scene 0: the main menu with its two buttons
    public static GameObject[] Menu()
    {
        GameObject menuObject = new GameObject("MainMenu");
        menu = menuObject.AddComponent<MainMenu>();
        return new[] { menuObject };
    }

    //scene 1: the game
    public static GameObject[] Game()
    {
        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<GameManager>();

        GameObject particles = new GameObject("ParticleManager");
        ParticleManager particleManager = particles.AddComponent<ParticleManager>();
        particleManager.particlePrefabs.Add(Body("Red", "Particle", 0, 0, 2).AddComponent<Red>());
        particleManager.particlePrefabs.Add(Body("Green", "Particle", 0, 0, 2).AddComponent<Green>());
        particleManager.particlePrefabs.Add(Body("Blue", "Particle", 0, 0, 2).AddComponent<Blue>());
        particleManager.particlePrefabs.Add(Body("Grey", "Particle", 0, 0, 2).AddComponent<Grey>());

        // 1 + 0.58 is the contact distance that the particles use.
        GameObject fighter = Body("SpaceFighter", "Player", 4, 12, 1.16f);
        fighter.AddComponent<SpaceFighter>();

        GameObject window = new GameObject("GameWindow");
        GameWindow gameWindow = window.AddComponent<GameWindow>();
        gameWindow.message = window.AddComponent<Text>();
        gameWindow.background = new GameObject("Background");
        gameWindow.background.AddComponent<SpriteRenderer>();

        GameObject hudObject = new GameObject("HUD");
        hud = hudObject.AddComponent<HUD>();
        hud.textUP = hudObject.AddComponent<Text>();
        hud.textDown = hudObject.AddComponent<Text>();

        //floor of the storage: its top is at y = -1, from x = -1 to 9
        GameObject floor = new GameObject("Floor");
        floor.transform.position = new Vector2(4, -2);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(10, 2);

        return new[] { manager, particles, fighter, window, gameWindow.background, hudObject, floor };
    }

    static GameObject Body(string name, string tag, float x, float y, float size)
    {
        GameObject body = new GameObject(name) { tag = tag };
        body.transform.position = new Vector2(x, y);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return body;
    }

    // In the menu a line Play or Quit presses that button; in the game a line lists the keys held
    // in that frame. Ends at Application.Quit or at the end of input.
    public static void Run(TextReader input, TextWriter output)
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Engine.scenes = new List<Func<GameObject[]>> { Menu, Game };
        SceneManager.LoadScene(0);
        output.WriteLine("Play");
        output.WriteLine("Quit");
        string shown = null;
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            if (Engine.loadedScene == 0)
            {
                if (line == "Play") menu.PlayGame();
                else if (line == "Quit") menu.QuitGame();
                continue;
            }
            Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
            string message = GameWindow.instance.message.text;
            string state = hud.textUP.text + " | " + hud.textDown.text + (message == "" ? "" : " | " + message);
            if (state != shown)
            {
                output.WriteLine(Engine.frameCount + " " + state);
                shown = state;
            }
        }
        Application.quitting -= onQuit;
    }

    static void Main() => Run(Console.In, Console.Out);
}
