// The engine's part of the game: builds the scene as the editor's scene and prefabs would hold it,
// runs frames of 1/60 s and turns typed input into taps on the jump button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ObveZa.Basic;
using ObveZa.MonoBehaviour.Camera;
using ObveZa.MonoBehaviour.TK2D.Sprite;
using Cross.NGUI;

using GameObject = UnityEngine.GameObject;

/// <summary>
/// Owns the whole test scene: Build fills every field during construction, and Tap, RunFrame and
/// Describe work only through these references.
/// </summary>
public class Scene
{
    public GameObject root;
    public Player player;
    public UISprite playerSprite;
    public Road road;
    public BlockSpawner blockSpawner;
    public List<UISprite> scoreDigits;
    public Result result;
    public GameObject resultOffset;
    public List<UISprite> resultDigits;
    public UISprite newRecord;
    public GameObject iconAd;
    public tk2dBaseSprite background;
    public BoxCollider jumpButton;
    public int frame;

    public Scene()
    {
        // Engine.Load holds back each Awake until Build returns, so every behaviour wakes with its
        // references already set. A behaviour added outside Load would wake before Build gave it
        // its fields.
        Engine.Load(Build);
        // The editor validated the button when its pivot was set.
        jumpButton.gameObject.SendMessage("OnValidate");
    }

    void Build()
    {
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        // With size 1 and aspect 640/960, and the camera at the origin, ViewportToWorldPoint
        // covers x from -0.6667 to 0.6667 and y from -1 to 1.
        camera.orthographicSize = 1f;
        camera.aspect = 640f / 960f;
        Camera.mainCamera = camera;

        // The UI root makes the screen 640 by 960 units.
        root = new GameObject("UI Root");
        UIRoot uiRoot = root.AddComponent<UIRoot>();
        uiRoot.width = 640f;
        uiRoot.height = 960f;

        background = Add("Background", 0f, 0f).AddComponent<tk2dBaseSprite>();
        background.Collection = background.gameObject.AddComponent<tk2dSpriteCollectionData>();
        background.Collection.textures = new[] { new Texture() };
        // The only sprite definition's untrimmed bounds run from (0, 0, 0) to (640, 960, 0), the
        // same size as the UI root.
        background.Collection.spriteDefinitions = new[] { new tk2dSpriteDefinition { untrimmedBoundsData = new[] { Vector3.zero, new Vector3(640f, 960f) } } };
        background.gameObject.AddComponent<RootScale>().isRisize = true;

        GameObject playerObject = Add("Player", -120f, -200f);
        player = playerObject.AddComponent<Player>();
        player.target = playerObject;
        // The 60 by 80 box centred at y 40 spans local y 0 to 80, so its bottom edge lies on the
        // player's position.
        player.hit = Box(playerObject, 60f, 80f);
        player.hit.center = new Vector3(0f, 40f);
        player.jumpSpeed = 12f;
        player.gravity = new SpeedPerTime(1f, -30f);
        player.recoverySpeed = new SpeedPerTime(1f, 120f);
        player.frontLine = Add("FrontLine", -120f, 0f);
        // The roof box spans y 440 to 480, the top 40 units of the 960-high screen.
        player.roof = Area("Roof", 0f, 460f, 640f, 40f).gameObject;

        playerSprite = Sprite(playerObject, "PlayerSprite", "run1");
        player.sa = playerSprite.gameObject.AddComponent<SpriteAnimation>();
        player.sa.sprite = playerSprite;
        player.sa.status = new List<SpriteAnimation.Status>
        {
            new SpriteAnimation.Status { tag = "Run", baseName = "run", indexRange = new Point { x = 1, y = 4 }, span = 0.1f },
            new SpriteAnimation.Status { tag = "Up", baseName = "up", indexRange = new Point { x = 1, y = 1 }, span = 1f },
            new SpriteAnimation.Status { tag = "Down", baseName = "down", indexRange = new Point { x = 1, y = 1 }, span = 1f },
        };

        // The template is made with new GameObject rather than Add, so it has no parent.
        // BlockSpawner instantiates it and puts each copy under the spawn point's parent.
        GameObject blockPrefab = new GameObject("Block");
        Block block = blockPrefab.AddComponent<Block>();
        block.hit = Box(blockPrefab, 200f, 100f);
        blockSpawner = Add("BlockSpawner", 0f, 0f).AddComponent<BlockSpawner>();
        blockSpawner.prefab = block;
        // A block's 200 by 100 box at y -300 spans y -350 to -250, the same band as the road's hit
        // box.
        blockSpawner.spawnPoint = Add("SpawnPoint", 300f, -300f);
        blockSpawner.limit = Add("BlockLimit", -500f, 0f);
        blockSpawner.interval = 0.8f;
        blockSpawner.moveSpeed = new SpeedPerTime(1f, -480f);
        player.blockSpawner = blockSpawner;

        // The runway's hit is 1200 wide; its last marker is at its right end.
        GameObject runway = Add("Road", 0f, 0f);
        road = player.road = runway.AddComponent<Road>();
        road.target = runway;
        road.hit = Area("RoadHit", 0f, -300f, 1200f, 100f, runway);
        road.last = Add("RoadLast", 600f, -250f, runway);
        road.limit = Add("RoadLimit", -150f, -250f);
        road.blockSpawner = blockSpawner;
        road.moveSpeed = blockSpawner.moveSpeed;

        // EndBottom spans x -1000 to 1000 and y -800 to -600, below the screen's bottom edge at
        // -480. EndLeft spans x -600 to -400, left of the edge at -320.
        player.endArea = new List<BoxCollider> { Area("EndBottom", 0f, -700f, 2000f, 200f), Area("EndLeft", -500f, 0f, 200f, 2000f) };

        player.score = Add("Score", 0f, 420f).AddComponent<Score>();
        scoreDigits = Digits(player.score);

        result = Add("Result", 0f, 0f).AddComponent<Result>();
        resultOffset = Add("Offset", 0f, 0f, result.gameObject);
        // Starts hidden; Describe adds the result part only while this object is active.
        resultOffset.SetActive(false);
        Score resultScore = Add("ResultScore", 0f, 100f, resultOffset).AddComponent<Score>();
        resultDigits = Digits(resultScore);
        newRecord = Sprite(resultOffset, "NewRecord", "newrecord");
        iconAd = Add("IconAd", 0f, -100f, resultOffset);
        iconAd.SetActive(false);
        // Result keeps these references in private fields, so each name here must match a field
        // declared on Result itself.
        Serialize(result, "offset", resultOffset);
        Serialize(result, "score", resultScore);
        Serialize(result, "newRecord", newRecord);
        Serialize(result, "iconAd", iconAd);
        player.result = result;

        UISprite button = Sprite(root, "JumpButton", "jump");
        // y -480 is the bottom edge of the 960-high screen, and with the Bottom pivot the sprite
        // sits on that edge. Its 640 by 300 box goes to SpriteCollider together with the sprite.
        button.transform.localPosition = new Vector3(0f, -480f);
        button.pivot = UIWidget.Pivot.Bottom;
        jumpButton = Box(button.gameObject, 640f, 300f);
        SpriteCollider spriteCollider = button.gameObject.AddComponent<SpriteCollider>();
        spriteCollider.targetSprite = button;
        spriteCollider.targetCollider = jumpButton;
    }

    /// <summary>
    /// Without a parent the object goes under root, so root must exist before the first Add; Build
    /// creates it before any other object.
    /// </summary>
    GameObject Add(string name, float x, float y, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = (parent ?? root).transform;
        gameObject.transform.localPosition = new Vector3(x, y);
        return gameObject;
    }

    static BoxCollider Box(GameObject gameObject, float width, float height)
    {
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1f);
        return box;
    }

    // A box of size 1 scaled to the area, as the roof, the road and the end areas are read.
    BoxCollider Area(string name, float x, float y, float width, float height, GameObject parent = null)
    {
        // For the roof this gives bounds of 640 by 40, since BoxCollider.bounds multiplies the
        // size of 1 by the transform's scale.
        BoxCollider area = Box(Add(name, x, y, parent), 1f, 1f);
        area.transform.localScale = new Vector3(width, height, 1f);
        return area;
    }

    UISprite Sprite(GameObject parent, string name, string spriteName)
    {
        UISprite sprite = Add(name, 0f, 0f, parent).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    // Four digit sprites, the lowest first, named num0 to num9.
    List<UISprite> Digits(Score score)
    {
        // Every digit starts as num0, so Read gives 0000 until the names change.
        List<UISprite> digits = Enumerable.Range(0, 4).Select(i => Sprite(score.gameObject, "Digit" + i, "num0")).ToList();
        Serialize(score, "baseName", "num");
        Serialize(score, "sprite", digits);
        return digits;
    }

    // Sets a private serialized field, as the engine does when it loads a scene.
    public static void Serialize(object target, string field, object value)
    {
        // GetField finds only fields declared on the target's own runtime type. A misspelled name
        // makes it return null, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public void RunFrame()
    {
        Engine.RunFrame(1f / 60f);
        frame++;
    }

    // NGUI's button message: a tap on the jump button sends Jump to the player.
    public void Tap()
    {
        // Once the engine has destroyed the player it compares equal to null, so a tap after that
        // does nothing.
        if (player != null)
        {
            player.gameObject.SendMessage("Jump");
        }
    }

    /// <summary>
    /// Takes the last character of each name and reverses the order. So num7, num2, num0, num0 read
    /// as 0027, and each name contributes only its final character.
    /// </summary>
    public static string Read(List<UISprite> digits) => string.Concat(digits.Select(d => d.spriteName.Last()).Reverse());

    public string Describe()
    {
        // Player and road read as gone through the destroyed-equals-null rule, and playerSprite is
        // read only while the player exists.
        string text = $"frame {frame}: player "
            + (player == null ? "gone" : $"{player.transform.localPosition} {player.mode} {playerSprite.spriteName}")
            + $", score {Read(scoreDigits)}, blocks {blockSpawner.blockList.Count}, road {(road == null ? "gone" : "there")}";
        if (resultOffset.activeSelf)
        {
            text += $"; result: score {Read(resultDigits)}, new record {(newRecord.gameObject.activeSelf ? "shown" : "hidden")}, ad {(iconAd.activeSelf ? "shown" : "hidden")}";
        }
        return text;
    }
}

public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        // Printed once before the first frame, so the values show what Awake and the OnValidate
        // message left behind.
        Console.WriteLine($"root scale {scene.root.transform.localScale}, background scale {scene.background.transform.localScale}, jump button collider center {scene.jumpButton.center}");
        string line;
        // ReadLine returns null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // TryParse accepts surrounding spaces and a sign. Zero or a negative count runs no
            // frame, but the scene is still printed.
            if (int.TryParse(line, out int frames))
            {
                for (int i = 0; i < frames; i++)
                {
                    scene.RunFrame();
                }
            }
            else if (line.Trim() == "jump")
            {
                scene.Tap();
            }
            else
            {
                Console.WriteLine("Type a number of frames to run, or jump to tap the jump button.");
            }
            Console.WriteLine(scene.Describe());
        }
    }
}
