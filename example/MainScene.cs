using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the Unity scene would hold it: the objects, their components
/// and serialized fields, the button wiring and the prefabs under an inactive root. Sprites and
/// audio clips are blank placeholders named after what they stand for.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        var camera = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        var background = Make("Background", null, typeof(ParallaxBackground));
        var layers = new[] { "Sky", "Hills", "Trees" }.Select(n => Picture(Make(n, background.transform), n).transform).ToArray();
        var ground = Make("Ground", null, typeof(BoxCollider2D));
        ground.tag = "Ground";
        ground.transform.position = new Vector3(0f, -1f, 0f);
        ground.GetComponent<BoxCollider2D>().size = new Vector2(24f, 1f);
        var zone = Make("EliminationZone", null, typeof(BoxCollider2D));
        zone.tag = "EliminationZone";
        zone.transform.position = new Vector3(0f, -8f, 0f);
        zone.GetComponent<BoxCollider2D>().size = new Vector2(200f, 2f);
        zone.GetComponent<BoxCollider2D>().isTrigger = true;

        var cat = Picture(Make("Cat", null, typeof(Animator), typeof(CircleCollider2D), typeof(CatBehaviour)), "Cat");
        cat.layer = 8;
        cat.tag = "Player";
        cat.GetComponent<CircleCollider2D>().isTrigger = true;

        var preGameOverlay = Make("PreGameOverlay", null);
        var nameInput = Make("NameInput", preGameOverlay.transform, typeof(TMP_InputField));
        var startButton = Make("StartButton", preGameOverlay.transform, typeof(Button));

        var gameCanvas = Make("GameCanvas", null, typeof(Tutorial));
        var score = Make("Score", gameCanvas.transform, typeof(TextMeshProUGUI), typeof(ScoreManager));
        score.GetComponent<TextMeshProUGUI>().text = "0";
        var healthPanel = Make("HealthPanel", gameCanvas.transform, typeof(HealthHeartPanel)).GetComponent<HealthHeartPanel>();
        var tutorialPanel = Make("TutorialPanel", gameCanvas.transform);
        var pages = new[] { "Page1", "Page2", "Page3" }.Select(n => Picture(Make(n, tutorialPanel.transform, typeof(Image)), n)).ToArray();
        gameCanvas.SetActive(false);

        var gameOverCanvas = Make("GameOverCanvas", null);
        var finalScore = Make("FinalScore", gameOverCanvas.transform, typeof(TextMeshProUGUI));
        var leaderboardButton = Make("LeaderboardButton", gameOverCanvas.transform, typeof(Button));
        var restartButton = Make("RestartButton", gameOverCanvas.transform, typeof(Button));
        var leaderboardCanvas = Make("LeaderboardCanvas", null);
        var leaderboardList = Make("LeaderboardList", leaderboardCanvas.transform, typeof(VerticalLayoutGroup));

        var pauseOverlay = Make("PauseOverlay", null);
        var resumeButton = Make("ResumeButton", pauseOverlay.transform, typeof(Button));
        var pauseRestartButton = Make("PauseRestartButton", pauseOverlay.transform, typeof(Button));
        var exitButton = Make("ExitButton", pauseOverlay.transform, typeof(Button));
        pauseOverlay.SetActive(false);

        var gameManager = Make("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        var uiManager = Make("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
        Make("LeaderboardManager", null, typeof(LeaderboardManager));
        Make("SaveSystem", null, typeof(SaveSystem));
        var controller = Make("Controller", null, typeof(Controller)).GetComponent<Controller>();
        var audioManager = Make("AudioManager", null, typeof(AudioManager)).GetComponent<AudioManager>();
        var bubbleSystem = Make("BubbleSystem", null, typeof(BubbleSystem)).GetComponent<BubbleSystem>();
        var spawner = Make("Spawner", null, typeof(Spawner)).GetComponent<Spawner>();
        var pauseManager = Make("PauseManager", null, typeof(PauseManager)).GetComponent<PauseManager>();
        var gameOverManager = Make("GameOverManager", null, typeof(GameOverManager)).GetComponent<GameOverManager>();
        var preGameManager = Make("PreGameOverlayManager", null, typeof(PreGameOverlayManager)).GetComponent<PreGameOverlayManager>();

        var prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);
        var bubble = Picture(Make("Bubble", prefabs.transform, typeof(BubbleController)), "Bubble").GetComponent<BubbleController>();
        var explosion = Make("Explosion", prefabs.transform, typeof(ParticleSystem), typeof(Destroyer));
        var heart = Make("Heart", prefabs.transform, typeof(Image), typeof(HealthHeart)).GetComponent<HealthHeart>();

        Set(camera.GetComponent<CameraFollow>(), ("target", cat.transform));
        Set(background.GetComponent<ParallaxBackground>(), ("_backgrounds", layers), ("_parallaxScales", new float[0]));
        var catBehaviour = cat.GetComponent<CatBehaviour>();
        catBehaviour.animator = cat.GetComponent<Animator>();
        Set(catBehaviour, ("_spriteRenderer", cat.GetComponent<SpriteRenderer>()));
        Set(gameManager, ("UIManager", uiManager));
        uiManager.healthPanel = healthPanel;
        uiManager.scoreManager = score.GetComponent<ScoreManager>();
        uiManager.scoreManager.scoreText = score.GetComponent<TextMeshProUGUI>();
        Set(controller, ("cat", cat.transform));
        audioManager.sounds = new[] { "FlipPage", "PageFlip", "CatWalk1", "CatWalk2", "CatMeow" }
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1f, pitch = 1f, loop = n.StartsWith("CatWalk") }).ToArray();
        Set(bubbleSystem,
            ("_castLayerMask", (LayerMask)(1 << 9)),
            ("_enemyTag", "Enemy"),
            ("_bubblePrefab", bubble),
            ("_mainCamera", camera.GetComponent<Camera>()),
            ("catTrans", cat.transform),
            ("_primaryBubbles", new List<Bubble> { BubbleAsset("BubbleBig", 1f, 1.5f, 0.5f) }),
            ("_secondaryBubbles", new List<Bubble> { BubbleAsset("BubbleSmall", 2f, 1f, -1f) }));
        Set(bubble, ("_explosionParticlePrefab", explosion.GetComponent<ParticleSystem>()));
        spawner.spiderObj = SpiderPrefab<Spider>("Spider", prefabs.transform);
        spawner.jumpingSpiderOBJ = SpiderPrefab<JumpingSpider>("JumpingSpider", prefabs.transform);
        spawner.toughSpiderOBJ = SpiderPrefab<ToughSpider>("ToughSpider", prefabs.transform);
        spawner.cameraPos = camera.transform;
        // ready is saved false, so the first spider waits for the delay that Start begins.
        Set(spawner, ("catTransform", cat.transform), ("ready", false));
        pauseManager.pauseOverlay = pauseOverlay;
        gameOverManager.gameOverCanvas = gameOverCanvas;
        Set(gameOverManager, ("leaderboardList", leaderboardList.GetComponent<VerticalLayoutGroup>()));
        gameOverManager.finalScoreText = finalScore.GetComponent<TextMeshProUGUI>();
        gameOverManager.leaderboardCanvas = leaderboardCanvas;
        gameOverManager.leaderboardButton = leaderboardButton.GetComponent<Button>();
        preGameManager.preGameOverlayCanvas = preGameOverlay;
        preGameManager.nameInputField = nameInput.GetComponent<TMP_InputField>();
        preGameManager.gameCanvas = gameCanvas;
        preGameManager.leaderboardCanvas = leaderboardCanvas;
        Set(gameCanvas.GetComponent<Tutorial>(), ("panel", tutorialPanel), ("image1", pages[0]), ("image2", pages[1]), ("image3", pages[2]));
        healthPanel.heartPrefab = heart.gameObject;
        healthPanel.health = 3f;
        healthPanel.maxHealth = 3f;
        heart.fullHeart = new Sprite { name = "HeartFull" };
        heart.emptyHeart = new Sprite { name = "HeartEmpty" };
        heart.heartImage = heart.GetComponent<Image>();

        startButton.GetComponent<Button>().onClick.AddListener(preGameManager.StartGame);
        restartButton.GetComponent<Button>().onClick.AddListener(gameOverManager.RestartGame);
        resumeButton.GetComponent<Button>().onClick.AddListener(pauseManager.ResumeGame);
        pauseRestartButton.GetComponent<Button>().onClick.AddListener(pauseManager.RestartGame);
        exitButton.GetComponent<Button>().onClick.AddListener(pauseManager.ExitGame);
    }

    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    /// <summary>
    /// Shows a placeholder sprite of that name: on the Image if there is one, else on a new
    /// SpriteRenderer.
    /// </summary>
    private static GameObject Picture(GameObject gameObject, string sprite)
    {
        var image = gameObject.GetComponent<Image>();
        if (image)
        {
            image.sprite = new Sprite { name = sprite };
        }
        else
        {
            gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        }
        return gameObject;
    }

    private static T SpiderPrefab<T>(string name, Transform prefabs) where T : Spider
    {
        var spider = Make(name, prefabs, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(LineRenderer), typeof(T));
        spider.layer = 9;
        spider.tag = "Enemy";
        var script = spider.GetComponent<T>();
        Set(script,
            ("animator", spider.GetComponent<Animator>()),
            ("_lineRenderer", spider.GetComponent<LineRenderer>()),
            ("_castLayerMask", (LayerMask)(1 << 8)),
            ("_playerTag", "Player"));
        return script;
    }

    private static Bubble BubbleAsset(string sprite, float speed, float size, float blowUpTime)
    {
        var bubble = ScriptableObject.CreateInstance<Bubble>();
        bubble.Sprite = new Sprite { name = sprite };
        bubble.Speed = speed;
        bubble.EmptyLifespan = 3f;
        bubble.FilledLifespan = 4f;
        bubble.Size = size;
        bubble.BlowUpTime = blowUpTime;
        return bubble;
    }

    /// <summary>
    /// Sets serialized fields by name, private ones and those of base classes included, as the
    /// scene file does.
    /// </summary>
    private static void Set(object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            FieldInfo info;
            for (var type = target.GetType(); (info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) == null; type = type.BaseType)
            {
            }
            info.SetValue(target, value);
        }
    }
}
