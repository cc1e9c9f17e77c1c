/*
 * Resets the world and builds each script's objects by hand. It then sends the trigger and mouse
 * messages a scene would send, or advances the engine clock, and checks health, positions, texts,
 * logged scene loads and labels. The last test instead plays the word game up to the review level
 * and checks the rating popup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scripts from the other small games, each run as its scene would run it.</summary>
public class OtherGamesTests : World
{
    static GameObject With(string name, params System.Type[] components)
    {
        // All listed components are created inside one BeginDeferred/EndDeferred pair. Tests that
        // read what a script sets up call Engine.Step before checking.
        Engine.BeginDeferred();
        var go = new GameObject(name, components);
        Engine.EndDeferred();
        return go;
    }

    [Fact]
    public void ASwordHitsOnlyWhileItsOwnerIsAliveAndAttacking()
    {
        Host.ResetWorld();
        var knight = With("Knight", typeof(Animator), typeof(KnightController));
        knight.tag = "Knight";
        var skeleton = With("Skeleton", typeof(Animator), typeof(SkeletonController), typeof(BoxCollider));
        skeleton.tag = "Skeleton";
        var sword = With("Sword", typeof(SwordKnightAttack));
        Engine.Step();
        var hit = skeleton.GetComponent<BoxCollider>();
        var health = skeleton.GetComponent<SkeletonController>();

        // The knight is not attacking yet, so this hit leaves health at 100.
        sword.SendMessage("OnTriggerEnter", hit);
        Assert.Equal(100, health.health);
        knight.GetComponent<Animator>().Play("Attack");
        // Once the knight's Animator plays "Attack", the same hit takes 20, from 100 to 80.
        sword.SendMessage("OnTriggerEnter", hit);
        Assert.Equal(80, health.health);
        // Leaving the trigger clears the skeleton's isBeingAttacked flag.
        sword.SendMessage("OnTriggerExit", hit);
        Assert.False(health.isBeingAttacked);

        var skeletonSword = With("SkeletonSword", typeof(SwordSkeletonAttack)).GetComponent<SwordSkeletonAttack>();
        skeletonSword.skeleton = skeleton;
        skeleton.GetComponent<Animator>().Play("Attack");
        // The skeleton is attacking but its health is 0, so its sword must not hurt. The knight
        // keeps 100 health.
        health.health = 0;
        // A BoxCollider is added to the knight on the spot, because OnTriggerEnter is passed a
        // collider.
        skeletonSword.SendMessage("OnTriggerEnter", knight.AddComponent<BoxCollider>());
        Assert.Equal(100, knight.GetComponent<KnightController>().health);
    }

    [Fact]
    public void TriggersSpawnTheSplashAndDestroyWhatEnters()
    {
        Host.ResetWorld();
        var splash = With("Poopsplash");
        var floor = With("Floor", typeof(Delete_Poop)).GetComponent<Delete_Poop>();
        floor.Poopsplash = splash;
        var poop = With("Poop", typeof(BoxCollider2D));
        poop.transform.position = new Vector3(2.5f, 4, 0);
        // The poop enters at (2.5, 4, 0). The splash copy keeps x = 2.5 but lands at y = -3.888,
        // so only the height is fixed.
        floor.SendMessage("OnTriggerEnter2D", poop.GetComponent<Collider2D>());
        Engine.Step();
        // Unity's overloaded == treats a destroyed object as null, and the destruction shows only
        // after the Step.
        Assert.True(poop == null);
        var copy = Engine.AllObjects().Single(g => g.name == "Poopsplash(Clone)");
        Assert.Equal(new Vector3(2.5f, -3.888f, 0), copy.transform.position);

        var player = With("Player", typeof(BoxCollider2D));
        With("Edge", typeof(Delete_playerpop)).SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Engine.Step();
        Assert.True(player == null);
    }

    [Fact]
    public void ScoreLivesClockAndScenesOfTheScoreGame()
    {
        Host.ResetWorld();
        var score = With("Score", typeof(Text), typeof(Score));
        score.GetComponent<Score>().Update_Score(7);
        Assert.Equal("Score: 7", score.GetComponent<Text>().text);
        var lives = With("Lives", typeof(Text), typeof(Lives));
        lives.GetComponent<Lives>().UpdateLives(2);
        // The text must match exactly, including the six spaces after "Lives:".
        Assert.Equal("Lives:      2", lives.GetComponent<Text>().text);
        var keeper = With("Keeper", typeof(Score_keeper)).GetComponent<Score_keeper>();
        keeper.Score = 7; keeper.HiScore = 12;
        var end = With("End", typeof(Text), typeof(End_Score));
        Engine.Step();
        // End_Score writes the keeper's Score and HiScore on two lines once the Step has run.
        Assert.Equal("Score: 7\nHiScore: 12", end.GetComponent<Text>().text);

        var master = With("Master", typeof(Game_master)).GetComponent<Game_master>();
        var clock = With("Clock", typeof(Text), typeof(Clock)).GetComponent<Clock>();
        // With 1 second left, after 0.5 s the label shows whole seconds ("Time: 0") but the game
        // is not over. After 1.1 s in total the game is over.
        clock.remTime = 1;
        Engine.Run(0.5f);
        Assert.Equal("Time: 0", clock.GetComponent<Text>().text);
        Assert.False(master.isGameOver);
        Engine.Run(0.6f);
        Assert.True(master.isGameOver);

        With("Change", typeof(Change_scene));
        // The scene change is due after 4 seconds: nothing is logged at 3.9 s, and the Menu load
        // is logged at 4.1 s.
        Engine.Run(3.9f);
        Assert.DoesNotContain("LoadScene Menu", Engine.Log);
        Engine.Run(0.2f);
        Assert.Contains("LoadScene Menu", Engine.Log);
        With("Start", typeof(Press_Start)).GetComponent<Press_Start>().click();
        Assert.Contains("LoadScene test_Scene", Engine.Log);
        With("Exit", typeof(Press_Exit)).GetComponent<Press_Exit>().quit();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PathsAndTweenDemosMoveTheirTargetsAndFpsLabelsTheFrameTime()
    {
        Host.ResetWorld();
        var mover = With("Mover");
        var mid = With("Mid"); mid.transform.position = new Vector3(5, 5, 0);
        var end = With("End"); end.transform.position = new Vector3(10, 0, 0);
        var path = With("Path", typeof(TestPath)).GetComponent<TestPath>();
        // Scenes.Set assigns the named fields of the TestPath by name.
        Scenes.Set(path, "moveObj", mover);
        Scenes.Set(path, "midPoint", mid.transform);
        Scenes.Set(path, "endPoint", end.transform);
        Scenes.Set(path, "duration", 1f);
        path.Animate();
        Engine.Run(0.5f);
        // Halfway through the 1-second animation the mover is between the ends. After 1.1 s it
        // sits exactly on the end point.
        Assert.InRange(mover.transform.position.x, 0.5f, 9.5f);
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(10, 0, 0), mover.transform.position);

        var a = With("CubeA"); var b = With("CubeB");
        var basics = With("Basics", typeof(Basics)).GetComponent<Basics>();
        basics.cubeA = a.transform; basics.cubeB = b.transform;
        var target = With("Target");
        With("Sequences", typeof(Sequences)).GetComponent<Sequences>().target = target.transform;
        Engine.Run(1f);
        // After one second both cubes are at (-2, 2, 0). After the second second cube A is back at
        // the origin.
        Assert.Equal(new Vector3(-2, 2, 0), a.transform.position);
        Assert.Equal(new Vector3(-2, 2, 0), b.transform.position);
        // With two steps, index 1 is the midpoint of the quadratic Bezier at t = 0.5: 0.25·(0,0,0)
        // + 0.5·(5,10,0) + 0.25·(10,0,0) = (5, 5, 0).
        Assert.Equal(new Vector3(5, 5, 0), GUIBezierPathTool.bezierPathForTwoPointWithControlPoint(Vector3.zero, new Vector3(10, 0, 0), new Vector3(5, 10, 0), 2)[1]);
        // After one second the target is at x 3 and y 2 with y scale 1. After two seconds it is at
        // x 4 with y scale 0.2.
        Assert.Equal(2, target.transform.position.y, 3);
        Assert.Equal(3, target.transform.position.x, 3);
        Assert.Equal(1, target.transform.localScale.y, 3);
        Engine.Run(1f);
        Assert.True(a.transform.position == Vector3.zero);
        Assert.Equal(0.2f, target.transform.localScale.y, 3);
        Assert.Equal(4, target.transform.position.x, 3);

        With("FPS", typeof(FPS));
        Engine.Run(1f);
        // FPS draws exactly one GUI label of the form "<ms> ms (<n> fps)".
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", UnityEngine.GUI.Labels.Single());
    }

    [Fact]
    public void TheBezierDemoDrawsAlongTheDragThroughItsLettersAndClearsOnRelease()
    {
        Host.ResetWorld();
        var canvas = Scenes.UI("Canvas", null);
        var line = With("Bezier", typeof(LineRenderer), typeof(GUIBezierPath));
        var test = canvas.AddComponent<Test>();
        test.targetRect = canvas.transform as RectTransform;
        var letter = Scenes.Box("Letter", canvas.transform, 100, 100).AddComponent<wordObject>();
        ((RectTransform)letter.transform).anchoredPosition = new Vector2(200, 0);
        Engine.Step();
        // Pressing and then dragging to (200, 100) leaves a single anchor at the pointer, with z =
        // 1.
        Input.PressMouse(Vector3.zero);
        Engine.Step();
        Input.MoveMouse(new Vector3(200, 100, 0));
        Engine.Step();
        var path = line.GetComponent<GUIBezierPath>();
        Assert.True(path.anchorPointsList.Single() == new Vector3(200, 100, 1));
        // Entering the letter at anchored position (200, 0) adds it to the words, and its position
        // becomes the first anchor, with z = 0.
        letter.SendMessage("OnMouseEnter");
        Assert.Contains(letter, test.words);
        Assert.True(path.anchorPointsList.First() == new Vector3(200, 0, 0));
        // Releasing the mouse clears both the anchors and the word list, and resets the letter's
        // didAddToList.
        Input.ReleaseMouse(Vector3.zero);
        Engine.Step();
        Assert.Empty(path.anchorPointsList);
        Assert.Empty(test.words);
        Assert.False(letter.didAddToList);
    }

    [Fact]
    public void FiveStarsOnTheReviewLevelOpenTheStorePage()
    {
        PlayLevels(3);
        Do("tap Next", "wait 1");
        Assert.True(GameObject.Find("PopupCanvas/RateView") != null);
        // Submitting with no star chosen leaves the rating popup open.
        Do("tap Submit");
        Assert.True(GameObject.Find("PopupCanvas/RateView") != null);
        // Five stars and Submit log the store-page intent, set isRated and close the popup.
        Do("tap Star 5", "tap Submit");
        Assert.Contains("startActivity Intent(action=android.intent.action.VIEW, data=market://details?id=com.example.wordgame)", Engine.Log);
        Assert.True(GameData.Instance.isRated);
        Assert.True(GameObject.Find("PopupCanvas/RateView") == null);
    }
}
