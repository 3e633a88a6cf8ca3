/*
 * Drives a fresh Scene frame by frame through RunFrame and checks player movement, road and block
 * scrolling, score display, the result screen and a few UI helpers. The constructor wipes the
 * engine's static state and the saved endless data, so every test starts from an empty scene and
 * an empty ranking. Helpers place the player and add blocks directly, and they share the scene
 * field. Tests that open the result go through PlayAndWait, which blocks until the listener has
 * received the posts and the ranking has been saved, so that background work cannot spill into the
 * next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using ObveZa.Basic;
using ObveZa.Scene.Main;
using Cross.NGUI;
using Xunit;

using GameObject = UnityEngine.GameObject;

// The scene is the example's: the player stands at x -120 with a 60 by 80 hit, the road's top is at
// y -250, the roof's bottom at 440; gravity is 0.5 and a jump 12 a frame at 60 frames a second.
public class GameTests
{
    /// <summary>
    /// Built anew for each test, since xUnit creates a new GameTests instance for every test it
    /// runs.
    /// </summary>
    readonly Scene scene;

    public GameTests()
    {
        // Runs before the Scene below is built, so that no state from the previous test is left in
        // the engine.
        Engine.Clear();
        Application.isPlaying = true;
        Application.persistentDataPath = AppContext.BaseDirectory;
        // Removes the previous test's ranking so the result tests start from an empty record list;
        // File.Delete does not throw when the file is absent.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "EndlessData.xml"));
        scene = new Scene();
    }

    /// <summary>
    /// Frames run in order on the same scene; a count of zero or less runs none.
    /// </summary>
    void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            scene.RunFrame();
        }
    }

    /// <summary>
    /// The two-argument Vector3 leaves z at 0, so each placement also resets the player's depth.
    /// </summary>
    void Place(float x, float y)
    {
        scene.player.transform.localPosition = new Vector3(x, y);
    }

    Block AddBlock(float x, float y)
    {
        Block block = UnityEngine.Object.Instantiate(scene.blockSpawner.prefab);
        // The parent is set before localPosition so the coordinates below are read in the root's
        // scaled space, like the scene's own objects.
        block.transform.parent = scene.root.transform;
        block.transform.localPosition = new Vector3(x, y);
        // The block is registered in blockList, which is the list the spawner tests count.
        scene.blockSpawner.blockList.Add(block);
        return block;
    }

    // Runs play, which opens the result, and waits until both posts have arrived and the ranking's
    // thread has saved the listener's answer, so that nothing of it reaches the next test.
    static SaveAndLoad.EndlessData PlayAndWait(Action play, string answer)
    {
        // Set before play so that the listener replies with this text to each post.
        Listener.answer = answer;
        // The listener thread adds to requests under the same lock, so clearing it here is not
        // interleaved with an add.
        lock (Listener.requests)
        {
            Listener.requests.Clear();
        }
        play();
        // Polls every 10 ms for at most 500 rounds, about five seconds, until two requests have
        // arrived and the saved record count matches the number of lines in the answer; "30\n12",
        // for example, waits for two records. After a timeout it returns whatever was saved, and
        // the test's asserts then report the failure.
        for (int i = 0; i < 500 && (Listener.requests.Count < 2 || SaveAndLoad.GetEndlessData().recordList.Length != answer.Split('\n').Length); i++)
        {
            Thread.Sleep(10);
        }
        return SaveAndLoad.GetEndlessData();
    }

    [Fact]
    public void Player_FallsAndLandsOnTheRoad()
    {
        Frames(30);

        Assert.Equal(Player.Mode.Run, scene.player.mode);
        Assert.Equal(-253.75f, scene.player.transform.localPosition.y, 3);
        Assert.StartsWith("run", scene.playerSprite.spriteName);
    }

    [Fact]
    public void Player_JumpRises()
    {
        Frames(30);
        scene.Tap();
        // One frame after the tap, the height is the landed -253.75 plus the jump of 12 minus
        // gravity of 0.5, which gives -242.25.
        scene.RunFrame();

        Assert.Equal(Player.Mode.Up, scene.player.mode);
        Assert.Equal(-253.75f + 12f - 0.5f, scene.player.transform.localPosition.y, 3);
        Assert.Equal("up1", scene.playerSprite.spriteName);
    }

    [Fact]
    public void Player_BumpsTheRoofAndFalls()
    {
        Place(-120f, 420f);
        // A single frame from y 420 already meets the roof: the expected y works out to 460 - 22 -
        // 80 = 358, and the mode changes to Down.
        scene.RunFrame();

        Assert.Equal(460f - 20f * 1.1f - 80f, scene.player.transform.localPosition.y, 3);
        Assert.Equal(Player.Mode.Down, scene.player.mode);
    }

    [Fact]
    public void Player_LandsOnABlock()
    {
        AddBlock(-120f, 40f);
        Place(-120f, 100f);
        // The player starts at y 100 above a block at y 40, and after 20 frames it must rest at y
        // 82 in Run mode.
        Frames(20);

        Assert.Equal(90f - 8f, scene.player.transform.localPosition.y, 3);
        Assert.Equal(Player.Mode.Run, scene.player.mode);
    }

    // The player, falling or standing on the road, runs into a block that reaches 70 above its feet:
    // the block pushes it aside.
    [Theory]
    [InlineData(-480f, 0f, 80f, -100f - 36f)]
    [InlineData(480f, -240f, 80f, -140f + 30f)]
    [InlineData(-480f, 0f, -253.75f, -100f - 36f)]
    public void Player_IsPushedAsideByABlockInTheDirectionItMoves(float blockSpeed, float blockX, float y, float x)
    {
        // Judging by the SpeedPerTime test, where Speed(0.5) of (2, 10) is 2.5, a speed of -480
        // over a time of 1 moves -8 in a 1/60 s frame.
        scene.blockSpawner.moveSpeed = new SpeedPerTime(1f, blockSpeed);
        AddBlock(blockX, y + 20f);
        Place(-120f, y);
        scene.RunFrame();

        Assert.Equal(x, scene.player.transform.localPosition.x, 3);
    }

    [Fact]
    public void Player_RecoversToTheFrontLine()
    {
        Place(-200f, 0f);
        scene.RunFrame();
        // From x -200 the player gains 2 in one frame; from -121 it stops at -120 and does not
        // pass it.
        Assert.Equal(-198f, scene.player.transform.localPosition.x, 3);

        Place(-121f, 0f);
        scene.RunFrame();
        Assert.Equal(-120f, scene.player.transform.localPosition.x, 3);
    }

    [Fact]
    public void Player_EndAreaDestroysThePlayerAndPlaysTheResult()
    {
        // Sixty frames give a score of 10, the value that the result must then show and save.
        Frames(60);
        SaveAndLoad.EndlessData data = PlayAndWait(() =>
        {
            Place(-120f, -700f);
            scene.RunFrame();
        }, "1");

        Assert.True(scene.player == null);
        Assert.True(scene.resultOffset.activeSelf);
        Assert.Equal("0010", Scene.Read(scene.resultDigits));
        Assert.Equal(10, data.score);
    }

    [Fact]
    public void Road_ScrollsUntilItsEndPassesTheLimitThenStartsTheSpawner()
    {
        // After 90 frames the road sits at x -720 and no block has come; within 10 more frames the
        // road is destroyed and the spawner has sent its first block.
        Frames(90);
        Assert.Equal(-720f, scene.road.transform.localPosition.x, 3);
        Assert.Empty(scene.blockSpawner.blockList);

        Frames(10);
        Assert.True(scene.road == null);
        Assert.Single(scene.blockSpawner.blockList);
    }

    [Fact]
    public void BlockSpawner_SendsMovesAndDropsBlocks()
    {
        // Starts the spawner directly instead of waiting for the road to run out.
        scene.blockSpawner.Play();
        scene.RunFrame();
        Block first = scene.blockSpawner.blockList.Single();
        Assert.Equal(300f - 8f, first.transform.localPosition.x, 3);

        Frames(59);
        Assert.Equal(2, scene.blockSpawner.blockList.Count);

        // The first block passes the limit at x -500 on frame 100; a third one has come by then.
        Frames(50);
        Assert.True(first == null);
        Assert.Equal(2, scene.blockSpawner.blockList.Count);
    }

    [Fact]
    public void Score_CountsTenASecondAndShowsTheLowestDigits()
    {
        // One second at 60 frames gives 10 points, shown with zero padding to four digits.
        Frames(60);
        Assert.Equal("0010", Scene.Read(scene.scoreDigits));

        // Only the lowest four digits are shown, so 12345 reads as 2345.
        scene.player.score.Set(12345.0);
        Assert.Equal("2345", Scene.Read(scene.scoreDigits));
    }

    [Fact]
    public void Result_SavesPostsAndShowsNewRecordForAnEmptyRanking()
    {
        // A score of 12.7 is shown and saved as 12, so the fraction is dropped and not rounded up.
        // The records come back as 30 then 12, in the same order as the lines of the answer.
        SaveAndLoad.EndlessData data = PlayAndWait(() => scene.result.Play(12.7), "30\n12");

        Assert.True(scene.resultOffset.activeSelf);
        Assert.Equal("0012", Scene.Read(scene.resultDigits));
        Assert.True(scene.newRecord.gameObject.activeSelf);
        Assert.True(scene.iconAd.activeSelf);
        Assert.Equal(12, data.score);
        Assert.Equal(new[] { 30, 12 }, data.recordList.Select(record => record.score));
        Assert.Contains("http://203.0.113.10:8080/superninjaweb/rest/user/updateUserStatus distance=0&score=12", Listener.requests);
        Assert.Contains("http://203.0.113.10:8080/superninjaweb/rest/ranking/insertUserScore score=12", Listener.requests);
    }

    [Theory]
    [InlineData(40.0, false)]
    [InlineData(60.0, true)]
    public void Result_ShowsNewRecordOnlyAboveTheBestKnownScore(double score, bool shown)
    {
        // With a known best of 50, a score of 40 must leave the new-record mark hidden and 60 must
        // show it.
        SaveAndLoad.SaveEndlessData(new SaveAndLoad.EndlessData { recordList = new[] { new SaveAndLoad.Record { score = 50 } } });
        PlayAndWait(() => scene.result.Play(score), "50\n7");

        Assert.Equal(shown, scene.newRecord.gameObject.activeSelf);
    }

    [Fact]
    public void SpriteAnimation_LoopsOverBothEndsOfTheRange()
    {
        GameObject gameObject = new GameObject();
        SpriteAnimation animation = gameObject.AddComponent<SpriteAnimation>();
        animation.sprite = gameObject.AddComponent<UISprite>();
        animation.status = new List<SpriteAnimation.Status>
        {
            new SpriteAnimation.Status { tag = "Run", baseName = "run", indexRange = new Point { x = 1, y = 2 } },
        };
        // A tag with no entry, before any state is set, leaves the sprite as it is.
        animation.Set("Up");
        List<string> names = new List<string>();
        // Over the range 1 to 2 the three frames read run2, run1, run2, so the index wraps at both
        // ends on successive frames.
        for (int i = 0; i < 3; i++)
        {
            scene.RunFrame();
            names.Add(animation.sprite.spriteName);
        }

        Assert.Equal(new[] { "run2", "run1", "run2" }, names);
    }

    // In edit mode the collider and sprite are taken from the object; the box is 100 by 40.
    [Theory]
    [InlineData(UIWidget.Pivot.Top, 0f, -20f)]
    [InlineData(UIWidget.Pivot.Bottom, 0f, 20f)]
    [InlineData(UIWidget.Pivot.TopLeft, 50f, -20f)]
    [InlineData(UIWidget.Pivot.Center, 0f, 0f)]
    public void SpriteCollider_MovesTheBoxAwayFromThePivot(UIWidget.Pivot pivot, float x, float y)
    {
        // Changed after the constructor has set it to true; the next test's constructor sets it
        // back.
        Application.isPlaying = false;
        GameObject gameObject = new GameObject();
        gameObject.AddComponent<UISprite>().pivot = pivot;
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(100f, 40f, 1f);
        gameObject.AddComponent<SpriteCollider>();
        scene.RunFrame();

        // Top moves the center down by half the height of 40, to -20, and TopLeft also moves it
        // right by half the width of 100, to 50.
        Assert.Equal((x, y), (box.center.x, box.center.y));
    }

    [Fact]
    public void UIRootAndRootScale_ScaleTheRootToTheCameraAndTheSpriteToOneUnit()
    {
        // A camera 4/3 by 2 wide over a 640 by 960 design.
        Assert.Equal(1f / 480f, scene.root.transform.localScale.x, 6);
        // Both axes come to 1/480: 2 / 960 vertically and (4/3) / 640 horizontally.
        Assert.Equal(1f / 480f, scene.root.transform.localScale.y, 6);
        Assert.Equal((640f, 960f), (scene.background.transform.localScale.x, scene.background.transform.localScale.y));
        // The sprite's scale is the inverse of its transform's scale, so the two together give one
        // unit on each axis.
        Assert.Equal((1f / 640f, 1f / 960f), (scene.background.scale.x, scene.background.scale.y));
    }

    [Fact]
    public void SpeedPerTime_ScalesByTimeAndSetsUnsetRangesFromTheFirstValue()
    {
        SpeedPerTime speed = new SpeedPerTime(2f, 10f);
        Assert.Equal(2.5f, speed.Speed(0.5f));
        Assert.True(speed.RangeDistance(-10f));
        Assert.False(speed.RangeDistance(10f, false));
        Assert.False(speed.RangeTime(3f));

        // The asserts below call one shared instance, so each result may depend on the calls made
        // before it.
        SpeedPerTime unset = new SpeedPerTime();
        Assert.True(unset.RangeDistance(-5f));
        Assert.False(unset.RangeDistance(6f));
        Assert.True(unset.RangeTime(4f));
        Assert.False(unset.RangeTime(-5f));
    }
}
