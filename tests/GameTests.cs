/*
 * Tests drive the game through the host and the engine's static state. Run feeds text to Host.Run
 * and returns what it printed, and Play uses it to reach the game scene. From there Frames steps
 * Engine.Frame directly, and Place and Lay put prefab copies into the scene. Each test begins with
 * Run or Play, because Host.Run reloads scene 0 through Engine.Load, which clears the objects,
 * contacts and frameCount.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Host.Run returns when input runs out or Application.Quit fires. Its output is the two menu
    /// lines, then one line each time the HUD text changes, prefixed by the frame count.
    /// </summary>
    static string Run(string input)
    {
        StringWriter output = new StringWriter();
        Host.Run(new StringReader(input), output);
        return output.ToString();
    }

    // Starts the game from the menu as a player does, with one frame and no key.
    static ParticleManager Play()
    {
        // Host.Run returns once input ends but leaves the loaded scene in place, so later calls to
        // Frames go on with this same game.
        Run("Play\n\n");
        return ParticleManager.instance;
    }

    static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            // Frames prints nothing, because it skips the host. Input.Hold marks a key as down
            // only if it was not held in the frame before, so GetKeyDown is true on just the first
            // of these frames.
            Engine.Frame(keys);
        }
    }

    // A copy of prefab 0 red, 1 green, 2 blue or 3 grey, placed as AddPiece places one.
    static ParticleParent Place(int prefab, float x, float y)
    {
        // Instantiate gives the copy memberwise clones of every prefab component and sends Awake
        // right away; Start waits for the next frame. The prefab bodies themselves are never
        // returned as scene objects.
        ParticleParent piece = Object.Instantiate(ParticleManager.instance.particlePrefabs[prefab]);
        piece.transform.position = new Vector2(x, y);
        ParticleManager.instance.particleList.Add(piece);
        return piece;
    }

    // The message shows, and 3 s later the game restarts with no piece left.
    static void ShowsThenRestarts(string message)
    {
        Assert.Equal(message, Message);
        // 150 frames of Time.deltaTime 0.02 make the 3 s.
        Frames(150);
        Assert.Equal("", Message);
        Assert.Empty(ParticleManager.instance.particleList);
    }

    static string Message => GameWindow.instance.message.text;
    static Vector2 Fighter => SpaceFighter.instance.transform.position;

    [Fact]
    public void PlayLoadsTheGameAndTheHudStarts()
    {
        string output = Run("Play\n\n");
        // frameCount is raised at the end of each frame, so the single frame after Play is printed
        // as 1.
        Assert.Equal("Play\nQuit\n1 DH0 IPG0 S0 T0 | R:0 G:0 B:0 RGB:0\n", output.Replace("\r", ""));
        Assert.Equal(1, Engine.loadedScene);
    }

    [Fact]
    public void QuitEndsTheProgramFromTheMenu()
    {
        // Quit raises Application.quitting, which sets the host's quit flag, so the loop stops
        // before it reads Play and no HUD line is printed.
        Assert.Equal("Play\nQuit\n", Run("Quit\nPlay\n\n").Replace("\r", ""));
        Assert.Equal(0, Engine.loadedScene);
    }

    [Fact]
    public void EscapeEndsTheProgramInTheGame()
    {
        // The empty line is frame 1 and Escape is frame 2; the run then stops, and the remaining
        // lines are never read.
        Run("Play\n\nEscape\n\n\n");
        Assert.Equal(2, Engine.frameCount);
    }

    [Fact]
    public void SpacePausesEverythingAndResumes()
    {
        ParticleManager manager = Play();
        Frames(120);
        ParticleParent piece = manager.particleList[0];
        // Holding Space for one frame makes it down once. The 30 LeftArrow frames then check that
        // the piece, the fighter and both clocks stay still.
        Frames(1, KeyCode.Space);
        Vector2 held = piece.transform.position;
        float playTime = manager.PlayTime, timer = manager.timer;
        Frames(30, KeyCode.LeftArrow);
        Assert.Equal(GameState.pause, GameManager.instance.currentGameState);
        Assert.Equal(held.y, piece.transform.position.y);
        Assert.Equal(4, Fighter.x);
        Assert.Equal(playTime, manager.PlayTime);
        Assert.Equal(timer, manager.timer);
        Frames(1, KeyCode.Space);
        // A frame with no key after the second Space lets the piece fall again.
        Frames(1);
        Assert.True(piece.transform.position.y < held.y);
        Assert.True(manager.PlayTime > playTime);
    }

    [Fact]
    public void ArrowsMoveTheFighterOneKeyAtATimeInsideItsBox()
    {
        Play();
        Frames(1, KeyCode.RightArrow, KeyCode.UpArrow);
        // One frame moves x by 0.2, so with UpArrow also held only x changes. After that the
        // bounds are found by pressing past them: left stops at 0.4 instead of 4 - 40 * 0.2 = -4,
        // and the box runs x 0.4 to 7.6 and y 10.4 to 13.6.
        Assert.Equal(4.2f, Fighter.x, 3);
        Assert.Equal(12, Fighter.y);
        Frames(40, KeyCode.LeftArrow);
        Assert.Equal(0.4f, Fighter.x, 3);
        Frames(40, KeyCode.DownArrow);
        Assert.Equal(10.4f, Fighter.y, 3);
        Frames(40, KeyCode.RightArrow);
        Assert.Equal(7.6f, Fighter.x, 3);
        Frames(40, KeyCode.UpArrow);
        Assert.Equal(13.6f, Fighter.y, 3);
    }

    [Fact]
    public void APieceComesEveryTwoSecondsNeverTheSamePrefabTwice()
    {
        ParticleManager manager = Play();
        Frames(100);
        ParticleParent piece = Assert.Single(manager.particleList);
        // 100 frames are 2 s.
        Assert.Equal(22, piece.transform.position.y);
        Assert.Equal(4, piece.transform.position.x);
        Assert.DoesNotContain(piece, manager.particlePrefabs);
        Assert.Equal(piece.type == 4 ? 0 : 1, manager.IPG);
        for (int i = 0; i < 40; i++)
        {
            manager.AddPiece();
            // Each pair of neighbouring pieces across 40 more spawns is compared.
            Assert.NotEqual(manager.particleList[i].type, manager.particleList[i + 1].type);
        }
    }

    [Fact]
    public void AHundredPointsWinsHoldsTheGameAndRestarts()
    {
        ParticleManager manager = Play();
        manager.Scores = 100;
        Frames(1);
        Frames(139, KeyCode.LeftArrow);
        Assert.Equal("<color=yellow>Congratulations! You Won!</color>", Message);
        Assert.Equal(GameState.pause, GameManager.instance.currentGameState);
        Assert.Equal(4, Fighter.x);
        // 1 + 139 + 12 = 152 frames after the score was set.
        Frames(12);
        Assert.Equal("", Message);
        Assert.Equal(0, manager.Scores);
        Assert.Equal(GameState.inGame, GameManager.instance.currentGameState);
    }

    [Fact]
    public void RRestartsTheGame()
    {
        ParticleManager manager = Play();
        Frames(110, KeyCode.LeftArrow);
        ParticleParent piece = manager.particleList[0];
        manager.Scores = 100;
        manager.DH = manager.R = manager.G = manager.B = manager.RGB = 1;
        Frames(1);
        Frames(1, KeyCode.R);
        Assert.Empty(manager.particleList);
        // The leading 0f makes both arrays float[], so the int fields are widened for the
        // comparison.
        Assert.Equal(new[] { 0f, 0, 0, 0, 0, 0, 0, 0 }, new[] { manager.Scores, manager.DH, manager.IPG, manager.R, manager.G, manager.B, manager.RGB, manager.DebrisInStorage });
        // 0.02 is one Time.deltaTime step.
        Assert.Equal(0.02f, manager.PlayTime, 3);
        Assert.Equal(new Vector2(4, 12), Fighter);
        Assert.Equal("", Message);
        Vector2 left = piece.transform.position;
        Frames(5);
        // A piece dropped from particleList stays where it is.
        Assert.Equal(left, piece.transform.position);
    }

    [Fact]
    public void TheHudFollowsTheGameEachFrame()
    {
        // Play followed by 60 newlines gives 60 frames. lines[2..] skips the menu lines, and the
        // trailing empty string comes from the final newline.
        string[] lines = Run("Play\n" + new string('\n', 60)).Replace("\r", "").Split('\n');
        Assert.Equal(new[] { "1 DH0 IPG0 S0 T0 | R:0 G:0 B:0 RGB:0", "25 DH0 IPG0 S0 T1 | R:0 G:0 B:0 RGB:0", "" }, lines[2..]);
        ParticleManager manager = ParticleManager.instance;
        manager.DH = 3;
        manager.IPG = 4;
        manager.Scores = 2.5f;
        manager.R = 1;
        manager.G = 2;
        manager.B = 3;
        manager.RGB = 4;
        // Frames does not print, so the HUD's Text components are read directly; 2.5 shows as
        // S2.5.
        Frames(1);
        Assert.Equal("DH3 IPG4 S2.5 T1", Host.hud.textUP.text);
        Assert.Equal("R:1 G:2 B:3 RGB:4", Host.hud.textDown.text);
    }

    [Fact]
    public void ColouredPiecesStopNearTheFighterAndDebrisFallsOn()
    {
        Play();
        ParticleParent red = Place(0, 2, 16);
        ParticleParent grey = Place(3, 0, 16);
        Frames(100);
        Assert.InRange(red.transform.position.y, 13.6f, 13.7f);
        // The grey at x = 0 passes the fighter at x = 4 and keeps falling to its height.
        Assert.Equal(12, grey.transform.position.y, 1);
        Frames(15, KeyCode.RightArrow);
        Frames(10);
        Assert.True(red.transform.position.y < 13.3f);
        Assert.Equal(2, red.transform.position.x);
    }

    [Fact]
    public void TheFighterPushesAPieceBesideItOneLaneAway()
    {
        Play();
        ParticleParent red = Place(0, 6, 12);
        Frames(1);
        Assert.Equal(12, red.transform.position.y);
        Frames(2, KeyCode.RightArrow);
        // Two frames of RightArrow push the red from x = 6 to 8.
        Assert.Equal(8, red.transform.position.x);
        Frames(10);
        Assert.True(red.transform.position.y < 12);

        // A piece in the right lane touching the fighter from below nudges it off the wall.
        Play();
        Frames(20, KeyCode.RightArrow);
        // After 20 frames of RightArrow the fighter rests on its wall at 7.6. This piece sits
        // below it, one lane to the right.
        Place(0, 8, 10.5f);
        Frames(1);
        Assert.Equal(7.5f, Fighter.x, 3);
    }

    [Fact]
    public void TouchingPiecesSnapToTheGridAndStackFromTheFloor()
    {
        Play();
        ParticleParent red = Place(0, 0, 4);
        ParticleParent green = Place(1, 0, 9);
        Frames(200);
        // The floor's top is at y = -1 and a piece is 2 high, so the bottom piece centres at 0 and
        // the next at 2.
        Assert.Equal(new Vector2(0, 0), red.transform.position);
        Assert.Equal(new Vector2(0, 2), green.transform.position);
        Assert.False(red.fallable || green.fallable);
    }

    [Fact]
    public void AColumnOfThreeClears()
    {
        ParticleManager manager = Play();
        ParticleParent[] reds = { Place(0, 0, 2.5f), Place(0, 0, 6), Place(0, 0, 10) };
        Frames(160);
        Assert.Equal(1, manager.R);
        Assert.Equal(10, manager.Scores);
        // The third red counts as cleared once it is out of particleList.
        Assert.DoesNotContain(reds[2], manager.particleList);
    }

    // Lays prefabs up lanes 0, 2, 4 from the floor in a new game and runs a frame.
    static ParticleManager Lay(params int[][] lanes)
    {
        ParticleManager manager = Play();
        for (int lane = 0; lane < lanes.Length; lane++)
        {
            for (int row = 0; row < lanes[lane].Length; row++)
            {
                // Lane n is at x = 2n and row r at y = 2r, so row 0 rests on the floor.
                Place(lanes[lane][row], lane * 2, row * 2);
            }
        }
        // This frame sends Start to the placed pieces.
        Frames(1);
        return manager;
    }

    // R, G, B on row 2 over pieces that make no column, then over a red column under the R.
    [Fact]
    public void ARedGreenBlueRowScoresOnce()
    {
        ParticleManager manager = Lay(new[] { 1, 2, 0 }, new[] { 0, 2, 1 }, new[] { 0, 1, 2 });
        Assert.Equal((15f, 1), (manager.Scores, manager.RGB));
        // Of the nine pieces, three are removed.
        Assert.Equal(6, manager.particleList.Count);

        manager = Lay(new[] { 0, 0, 0 }, new[] { 2, 0, 1 }, new[] { 0, 1, 2 });
        Assert.Equal((30f, 1), (manager.Scores, manager.RGB));
        // Here five are removed: the red column and the green and blue beside its top red.
        Assert.Equal(4, manager.particleList.Count);
    }

    [Fact]
    public void DebrisComingDownOntoTheFighterIsShot()
    {
        ParticleManager manager = Play();
        ParticleParent grey = Place(3, 4, 16);
        Frames(50);
        Assert.Equal((1, 2.5f), (manager.DH, manager.Scores));
        Assert.DoesNotContain(grey, manager.particleList);
    }

    [Fact]
    public void FiveDebrisInStorageLoseAndRestart()
    {
        // Five greys stand at y = 0 to 8 in lane 0.
        Lay(new[] { 3, 3, 3, 3, 3 });
        Frames(1);
        ShowsThenRestarts("<color=black>Opps! Debris are filled in the storage!</color>");
    }

    [Fact]
    public void APieceRestingOverTheFighterCrushesIt()
    {
        Play();
        Place(0, 4, 16);
        // Both pieces are stacked in the fighter's column, x = 4.
        Place(3, 4, 20);
        Frames(90);
        ShowsThenRestarts("<color=red>Opps! Space Fighter has been destroyed!</color>");
    }

    [Fact]
    public void AFullLaneWithAPieceRestingOnItLoses()
    {
        Lay(new[] { 0, 1, 0, 1, 0 });
        // The blue is placed above the fifth piece, which sits at y = 8.
        Place(2, 0, 12);
        Frames(60);
        ShowsThenRestarts("<color=#FFA500>Opps! Ionisedparticles are not successfully lined in the storage!</color>");
    }
}
