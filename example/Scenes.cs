// The host's part that a Unity project keeps in its scenes and prefabs: the objects of the main
// menu (0), the game (1) and the vehicle screen (2) with the game's components wired as the editor
// would, and prefabs with blank placeholder art.
using System.Collections.Generic;
using Advertisements;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Install builds every prefab once and registers three scene builders. EngineHost calls a builder
/// by index on each scene load, and the builders read the static prefab fields, so Install must run
/// before the first LoadScene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sizes the car, obstacle and sprite arrays, one entry per vehicle index 0 to 2. This matches
    /// the three entries of GameManager.COIN_REQUIRED.
    /// </summary>
    public const int VehicleCount = 3;
    /// <summary>
    /// The top and bottom curves sit this far on either side of the middle curve, so the road is 3
    /// units wide.
    /// </summary>
    public const float RoadHalfWidth = 1.5f;

    static GameObject gameManagerPrefab;
    /// <summary>
    /// Filled once by Install and shared by every later build of the game scene.
    /// </summary>
    static GameObject[] carPrefabs, obstaclePrefabs, roadSegmentPrefabs;

    /// <summary>Makes the prefabs and hands the engine the three scene builders.</summary>
    public static void Install()
    {
        // InAppPurchaseController goes on the same prefab because GameManager.Awake fetches it
        // with GetComponent on its own object.
        gameManagerPrefab = EngineHost.CreatePrefab("GameManager");
        gameManagerPrefab.AddComponent<GameManager>();
        gameManagerPrefab.AddComponent<InAppPurchaseController>();

        // These two particle prefabs are shared by all three car prefabs.
        GameObject coinParticle = Prefab<ParticleSystem>("CoinParticle").gameObject;
        GameObject boostCircle = Prefab<ParticleSystem>("BoostCircle").gameObject;
        carPrefabs = new GameObject[VehicleCount];
        obstaclePrefabs = new GameObject[VehicleCount];
        for (int v = 0; v < VehicleCount; v++)
        {
            carPrefabs[v] = CarPrefab(v, coinParticle, boostCircle);
            obstaclePrefabs[v] = ObstaclePrefab(v);
        }

        // Each trigger box is placed by an offset above the object's origin and a size. The coin's
        // box is 0.5 by 0.5 and centred 1 unit up, the boost's is 1 by 1 at 0.6 up, and the
        // dustbin's is 0.6 by 0.8 at 1 up.
        GameObject coin = RoadObjectPrefab("Coin", RoadObjectController.ROAD_OBJECT_TYPE.COIN, new Vector2(0, 1), new Vector2(0.5f, 0.5f));
        GameObject boost = RoadObjectPrefab("Boost", RoadObjectController.ROAD_OBJECT_TYPE.BOOST, new Vector2(0, 0.6f), new Vector2(1, 1));
        GameObject dustbin = RoadObjectPrefab("Dustbin", RoadObjectController.ROAD_OBJECT_TYPE.DUSTBIN, new Vector2(0, 1), new Vector2(0.6f, 0.8f));
        GameObject band = EngineHost.CreatePrefab("ObstacleBand");
        // The band's MeshBorderRenderer draws through a LineRenderer on the same object.
        band.AddComponent<MeshBorderRenderer>().mLineRenderer = band.AddComponent<LineRenderer>();

        // The pieces' start heading and turn, in degrees, fit the patterns of LevelData: each
        // pattern's pieces join heading to heading, and every pattern ends heading as it began.
        float[,] pieces = { { 0, 0 }, { 0, 90 }, { 0, 59.32f }, { 90, -180 }, { 90, -180 }, { 90, -180 }, { 0, 90 },
            { 0, 90 }, { 0, 0 }, { 0, 0 }, { 0, 0 }, { 0, 0 }, { 0, 90 } };
        // One prefab per row of pieces, so there are 13 segment prefabs. Row i becomes
        // "RoadSegment" followed by i, and that index is the one LevelData receives.
        roadSegmentPrefabs = new GameObject[pieces.GetLength(0)];
        for (int i = 0; i < roadSegmentPrefabs.Length; i++)
            roadSegmentPrefabs[i] = RoadSegmentPrefab(i, pieces[i, 0], pieces[i, 1], coin, boost, dustbin, band);

        // Builders are stored under the scene indices that LoadScene and Player use: 0 for the
        // menu, 1 for the game and 2 for the vehicle screen.
        EngineHost.SceneBuilders[0] = BuildMainMenu;
        EngineHost.SceneBuilders[1] = BuildGame;
        EngineHost.SceneBuilders[2] = BuildVehicleScreen;
    }

    /// <summary>
    /// Passing false to SetParent keeps the default local transform, so the new child sits at its
    /// parent's origin.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Makes a prefab carrying a single component T and returns that component. Callers take
    /// .gameObject when they need the object itself.
    /// </summary>
    static T Prefab<T>(string name) where T : Component
    {
        return EngineHost.CreatePrefab(name).AddComponent<T>();
    }

    static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    /// <summary>
    /// The clip is created by the host under the same name as the child object.
    /// </summary>
    static AudioSource Sound(GameObject parent, string name)
    {
        AudioSource source = Child(parent, name).AddComponent<AudioSource>();
        source.clip = EngineHost.CreateAudioClip(name);
        return source;
    }

    /// <summary>
    /// Makes one 400 by 200 sprite per vehicle, named with the index appended, from "vehicle0" to
    /// "vehicle2" for the name "vehicle".
    /// </summary>
    static Sprite[] Sprites(string name)
    {
        Sprite[] sprites = new Sprite[VehicleCount];
        for (int v = 0; v < VehicleCount; v++)
            sprites[v] = EngineHost.CreateSprite(name + v, 400, 200);
        return sprites;
    }

    static GameObject CarPrefab(int v, GameObject coinParticle, GameObject boostCircle)
    {
        GameObject car = EngineHost.CreatePrefab("Car" + v);
        car.tag = "car";
        SpriteRenderer sprite = car.AddComponent<SpriteRenderer>();
        BoxCollider2D box = car.AddComponent<BoxCollider2D>();
        // The box is twice as wide as it is tall, like the 160 by 80 car sprites.
        box.size = new Vector2(1.6f, 0.8f);
        car.AddComponent<Rigidbody2D>();
        GameObject effect = Child(car, "FlipEffect");
        effect.AddComponent<SpriteRenderer>();
        // The flip effect starts hidden. The physics controller holds it as mCarEffectGameObject.
        effect.SetActive(false);
        CarPhysicsActiveDeactiveController physics = car.AddComponent<CarPhysicsActiveDeactiveController>();
        // The physics controller and the car controller share this one box collider.
        physics.mBoxColliders = new[] { box };
        physics.mCarEffectGameObject = effect;

        CarController controller = car.AddComponent<CarController>();
        controller.mCarSpriteRenderer = sprite;
        controller.mNormalSprite = EngineHost.CreateSprite("car" + v, 160, 80);
        controller.mDamageSprite = EngineHost.CreateSprite("car" + v + "_damaged", 160, 80);
        controller.mCarCompleteSpriteWithWheels = EngineHost.CreateSprite("car" + v + "_wheels", 160, 90);
        controller.mSpriteBoosted = EngineHost.CreateSprite("car" + v + "_boosted", 160, 80);
        controller.mBoxColliderCar = box;
        controller.mSmokeParticleSystem = Child(car, "Smoke").AddComponent<ParticleSystem>();
        controller.mFireParticleSystem = Child(car, "Fire").AddComponent<ParticleSystem>();
        controller.mBoostParticleSystem = Child(car, "Boost").AddComponent<ParticleSystem>();
        controller.mCoinParicleEmitPrefab = coinParticle;
        controller.mBoostCirclePrefab = boostCircle;
        controller.mCarAudioSource = car.AddComponent<AudioSource>();
        // The car's source loops. The idle and motion clips are assigned separately below.
        controller.mCarAudioSource.loop = true;
        controller.mCarIdleAudioClip = EngineHost.CreateAudioClip("car_idle");
        controller.mCarMotionAudioClip = EngineHost.CreateAudioClip("car_motion");
        return car;
    }

    static GameObject ObstaclePrefab(int v)
    {
        GameObject obstacle = EngineHost.CreatePrefab("Obstacle" + v);
        SpriteRenderer sprite = obstacle.AddComponent<SpriteRenderer>();
        sprite.sprite = EngineHost.CreateSprite("obstacle" + v, 60, 150);
        // It stands on the road, its up axis away from it, tall enough to reach the car.
        BoxCollider2D box = obstacle.AddComponent<BoxCollider2D>();
        // As a trigger, the obstacle reports overlaps instead of pushing the car physically.
        box.isTrigger = true;
        // The offset is half of the 1.5 height, so the box spans from the obstacle's origin up to
        // 1.5 units.
        box.offset = new Vector2(0, 0.75f);
        box.size = new Vector2(0.6f, 1.5f);
        FlipImagesHorizontally flip = obstacle.AddComponent<FlipImagesHorizontally>();
        flip.mSpriteRenderers = new[] { sprite };

        GameObject blast = Child(obstacle, "Blast");
        Animator animator = blast.AddComponent<Animator>();
        ObstracleBlastAnimCompleteListner listener = blast.AddComponent<ObstracleBlastAnimCompleteListner>();
        // Puts an event at 0.5 seconds into the "blast" clip. The event calls
        // onObstracleBlastAnimationCompleted on the Blast object, where the listener added above
        // receives it.
        EngineHost.AddAnimationEvent(animator, "blast", "onObstracleBlastAnimationCompleted", 0.5f);

        CarCollisionDetection detection = obstacle.AddComponent<CarCollisionDetection>();
        detection.blastAnimator = animator;
        detection.nameOfCollisionState = "blast";
        detection.mFlipImagesHorizontally = flip;
        detection.mObstracleAudioSource = obstacle.AddComponent<AudioSource>();
        detection.mAudioClipStatic = EngineHost.CreateAudioClip("obstacle_static");
        detection.mAudioClipCollide = EngineHost.CreateAudioClip("obstacle_collide");
        // The same sprite renderer is handed to the flipper and to the collision detection, so
        // both act on one image.
        detection.mObstracleRenderer = new[] { sprite };
        // Links the listener back to the detection component, which it reaches when the blast
        // event fires.
        listener.mCarCollisionDetection = detection;
        return obstacle;
    }

    static GameObject RoadObjectPrefab(string name, RoadObjectController.ROAD_OBJECT_TYPE type, Vector2 offset, Vector2 size)
    {
        GameObject roadObject = EngineHost.CreatePrefab(name);
        // The sprite takes the lowercased prefab name and is 50 by 50.
        roadObject.AddComponent<SpriteRenderer>().sprite = EngineHost.CreateSprite(name.ToLower(), 50, 50);
        BoxCollider2D box = roadObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.offset = offset;
        box.size = size;
        roadObject.AddComponent<RoadObjectController>().mRoadObjectType = type;
        return roadObject;
    }

    /// <summary>
    /// A road piece 20 units long along its middle, turning evenly from the start heading: its top,
    /// bottom and middle curves are four quadratic Bezier triples each.
    /// </summary>
    static GameObject RoadSegmentPrefab(int index, float startHeading, float turn, GameObject coin, GameObject boost, GameObject dustbin, GameObject band)
    {
        // All three curves share the same heading and turn and differ only in side offset: +1.5
        // for the top, -1.5 for the bottom and 0 for the middle.
        GameObject segment = EngineHost.CreatePrefab("RoadSegment" + index);
        MeshShapeController shape = segment.AddComponent<MeshShapeController>();
        segment.AddComponent<MeshRecycler>();
        shape.mTopColliderCreatorScript = Curve(segment, "Top", startHeading, turn, RoadHalfWidth);
        shape.mBottomGroundColliderCreatorScript = Curve(segment, "Bottom", startHeading, turn, -RoadHalfWidth);
        shape.mMiddleColliderCreatorScript = Curve(segment, "Middle", startHeading, turn, 0);
        shape.mMeshRenderScript = Child(segment, "Mesh").AddComponent<MeshRenderScript>();
        shape.mTopMeshBorderRenderer = Line(segment, "TopBorder");
        shape.mBottomMeshBorderRenderer = Line(segment, "BottomBorder");
        shape.mMiddleLineRenderer = Line(segment, "MiddleLine");
        shape.mBuildingTopLineRenderer = Line(segment, "BuildingTop");
        shape.mBuildingBottomLineRenderer = Line(segment, "BuildingBottom");
        // Only the coin goes in the general road-object list. The dustbin and boost have their own
        // fields.
        shape.mPrefabRoadObjects = new[] { coin };
        shape.mPrefabDustbin = dustbin;
        shape.mBoostPrefab = boost;
        shape.mObstracleBGLineRendererPrefab = band;
        shape.mBGObjectTransform = Child(segment, "RoadObjects").transform;
        shape.mObstracleBGTransform = Child(segment, "ObstacleBands").transform;
        return segment;
    }

    static MeshBorderRenderer Line(GameObject segment, string name)
    {
        GameObject line = Child(segment, name);
        MeshBorderRenderer border = line.AddComponent<MeshBorderRenderer>();
        border.mLineRenderer = line.AddComponent<LineRenderer>();
        return border;
    }

    static ColliderRenderScript Curve(GameObject segment, string name, float startHeading, float turn, float sideOffset)
    {
        // Nine samples are taken at u = 0, 1/8, up to 1 along a middle line that is 20 units long.
        const float length = 20;
        Vector2[] samples = new Vector2[9];
        for (int k = 0; k < samples.Length; k++)
        {
            float u = k / 8f;
            float heading = (startHeading + turn * u) * Mathf.Deg2Rad;
            float start = startHeading * Mathf.Deg2Rad;
            // With no turn, the middle runs straight along the start heading. Otherwise it is an
            // arc of signed radius R = 20 / turn in radians. For a start of 0 and a turn of 90, R
            // is about 12.73, and u = 1 gives (12.73, 12.73). For a start of 90 and a turn of
            // -180, R is about -6.37, and the end is (12.73, 0).
            Vector2 middle = turn == 0
                ? new Vector2(Mathf.Cos(start), Mathf.Sin(start)) * (length * u)
                : new Vector2(Mathf.Sin(heading) - Mathf.Sin(start), Mathf.Cos(start) - Mathf.Cos(heading)) * (length / (turn * Mathf.Deg2Rad));
            // (-sin h, cos h) is the left normal to the heading, so a positive offset lies left of
            // travel. At heading 0 that is +y, which puts the top curve above the middle.
            samples[k] = middle + new Vector2(-Mathf.Sin(heading), Mathf.Cos(heading)) * sideOffset;
        }
        List<Vector2> vertex = new List<Vector2>();
        // Builds the triples from samples (0,1,2), (2,3,4), (4,5,6) and (6,7,8). Neighbouring
        // triples share an end sample, giving 12 vertices in all.
        for (int j = 0; j < 4; j++)
            vertex.AddRange(new[] { samples[2 * j], samples[2 * j + 1], samples[2 * j + 2] });

        GameObject curve = Child(segment, name);
        ColliderRenderScript script = curve.AddComponent<ColliderRenderScript>();
        script.colliderEdge = curve.AddComponent<EdgeCollider2D>();
        script.vertex = vertex.ToArray();
        // The editor keeps a prefab's collider points drawn from its vertices.
        script.DrawCurve();
        return script;
    }

    /// <summary>
    /// Every scene gets its own Loader holding the GameManager prefab. GameManager's own comment
    /// says Loader makes the manager only while none exists, so the one from the first scene
    /// carries on.
    /// </summary>
    static void AddLoader()
    {
        new GameObject("Loader").AddComponent<Loader>().gameManager = gameManagerPrefab;
    }

    /// <summary>
    /// Returns three colours, the same count as VehicleCount, with the shade placed in a different
    /// channel each time. A shade of 0.2 gives (0.2, 0.4, 0.6), (0.3, 0.2, 0.5) and (0.6, 0.5,
    /// 0.2).
    /// </summary>
    static Color[] Colors(float shade)
    {
        return new[] { new Color(shade, 0.4f, 0.6f), new Color(0.3f, shade, 0.5f), new Color(0.6f, 0.5f, shade) };
    }

    static void BuildMainMenu()
    {
        AddLoader();
        GameObject menu = new GameObject("MainMenu");
        LeaderBoardManager leaderBoard = menu.AddComponent<LeaderBoardManager>();
        MainMenuButtonController buttons = menu.AddComponent<MainMenuButtonController>();
        buttons.mLeaderBoardManager = leaderBoard;
        buttons.mButtonAudioSource = Sound(menu, "ButtonSound");
        // Player's status line shows the name of the sprite in this image.
        MainMenuSelectedVehicleController selected = menu.AddComponent<MainMenuSelectedVehicleController>();
        selected.mVehicleImage = Child(menu, "VehicleImage").AddComponent<Image>();
        selected.vehicleSpriteSelectedLevel = Sprites("vehicle");
        menu.AddComponent<VehicleSelectButtonContoller>().mVehicleSelectAnimator = Child(menu, "VehicleSelectButton").AddComponent<Animator>();
    }

    static void BuildVehicleScreen()
    {
        AddLoader();
        GameObject screen = new GameObject("VehicleSelect");
        LeveSelectController select = screen.AddComponent<LeveSelectController>();
        select.mPriceManager = screen.AddComponent<PriceManager>();
        select.levelIcon = Child(screen, "VehicleIcon").AddComponent<Image>();
        select.mNextButton = Child(screen, "NextButton");
        select.mPreviousButton = Child(screen, "PreviousButton");
        select.mOkButtonGameobject = Child(screen, "OkButton");
        select.mUnlockButtonGameobject = Child(screen, "UnlockButton");
        select.mCoinRequiredText = Label(select.mUnlockButtonGameobject, "CoinRequired");
        select.mNotSufficientCoinGameobject = Child(screen, "NotEnoughCoinsPopup");
        // The popup starts hidden. Player treats its active state as the popup being open and
        // blocks other commands while it shows.
        select.mNotSufficientCoinGameobject.SetActive(false);
        // The unlocked and locked icon arrays each hold one sprite per vehicle index.
        select.spriteLevelIconUnLock = Sprites("vehicle");
        select.spriteLevelIconLock = Sprites("vehicle_locked");
        select.totalCoinCountText = Label(screen, "TotalCoins");
        select.mUnlockAudioSource = Sound(screen, "UnlockSound");
        select.mUnlockErrorAudioSource = Sound(screen, "UnlockErrorSound");
        select.mButtonAudioSource = Sound(screen, "ButtonSound");
    }

    static void BuildGame()
    {
        AddLoader();
        // At z = -10 the camera sits in front of the 2D scene. The "MainCamera" tag lets Unity's
        // Camera.main find it.
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera mainCamera = cameraObject.AddComponent<Camera>();
        Camera backgroundCamera = Child(cameraObject, "Background Camera").AddComponent<Camera>();

        LevelManager level = cameraObject.AddComponent<LevelManager>();
        CarSpawnController spawn = cameraObject.AddComponent<CarSpawnController>();
        CameraController cameraController = cameraObject.AddComponent<CameraController>();
        CarFlipEffectController flipEffect = cameraObject.AddComponent<CarFlipEffectController>();
        level.mRoadController = cameraObject.AddComponent<RoadController>();
        LevelData levelData = cameraObject.AddComponent<LevelData>();
        CameraZoomInOutController zoom = cameraObject.AddComponent<CameraZoomInOutController>();
        // Zooming acts on the main and background cameras together.
        zoom.mCamerasZoomInOut = new[] { mainCamera, backgroundCamera };

        spawn.mCarPrefabs = carPrefabs;
        spawn.mCarTransform = new GameObject("Cars").transform;
        spawn.mCarCamera = mainCamera;
        cameraController.mCamerasMovingSameVelocity = new[] { mainCamera };
        cameraController.mBackgroundPerspectiveCameras = new[] { backgroundCamera };
        // These two arrays run parallel to mBackgroundPerspectiveCameras, with one entry for its
        // single camera.
        cameraController.perspectiveCameraShiftRelativeVelocity = new[] { 0.5f };
        cameraController.perspectiveCameraMaxYOffset = new[] { 2f };
        cameraController.mCarSpawnController = spawn;
        cameraController.followYAxis = true;
        flipEffect.mCarFadeOutTransform = new GameObject("FlipFadeOuts").transform;
        flipEffect.mCarFadeOutPrefab = Prefab<SpriteRenderer>("CarFadeOut").gameObject;

        GameObject startCanvas = new GameObject("StartCanvas");
        // Only the start canvas starts active. ButtonController swaps the canvases, and Player's
        // commands check which one is showing.
        Label(startCanvas, "TapToStart").text = "Tap to start";
        GameObject scoreCanvas = new GameObject("ScoreCanvas");
        scoreCanvas.SetActive(false);
        GameObject gameOverCanvas = new GameObject("GameOverCanvas");
        gameOverCanvas.SetActive(false);

        levelData.backgroundColor = Colors(0.2f);
        levelData.buildingNearColor = Colors(0.3f);
        levelData.buildingMiddleColor = Colors(0.4f);
        levelData.buildingFarColor = Colors(0.5f);
        levelData.roadInsideColor = Colors(0.6f);
        levelData.roadBorderColor = Colors(0.7f);
        levelData.roadMiddleLineColor = Colors(0.8f);
        levelData.obstraclePrefabsWithLevelIndex = obstaclePrefabs;
        levelData.gameOverBGImage = Child(gameOverCanvas, "Background").AddComponent<Image>();
        levelData.mRoadSegmentsPrefab = roadSegmentPrefabs;
        levelData.mBackgroundCamera = backgroundCamera;

        GameObject managers = new GameObject("Managers");
        level.mAudioManager = managers.AddComponent<AudioManager>();
        level.mAudioManager.mCarFlipAudioSource = Sound(managers, "FlipSound");
        level.mAudioManager.mButtonAudioSource = Sound(managers, "ButtonSound");
        level.mCarSpawnController = spawn;
        level.mCameraZoomInOutController = zoom;
        level.mLevelData = levelData;
        level.mLeaderBoardManager = managers.AddComponent<LeaderBoardManager>();
        level.mAdvertisementManager = managers.AddComponent<AdvertisementManager>();

        // The chained assignment gives LevelManager and the local variable the same
        // ScoreController.
        ScoreController score = level.mScoreController = managers.AddComponent<ScoreController>();
        score.mScoreText = Label(scoreCanvas, "Score");
        // "0" and "000" are the texts shown until the score controller writes new values.
        score.mScoreText.text = "0";
        score.mGemText = Label(scoreCanvas, "Coins");
        score.mGemText.text = "000";
        score.mGameOverScoreText = Label(gameOverCanvas, "Score");
        score.mGameOverBestScoreText = Label(gameOverCanvas, "BestScore");
        score.mGameOverGemText = Label(gameOverCanvas, "Coins");

        // One video button is shared by ButtonController and RewardedAdsController, so hiding it
        // through either is seen by both.
        GameObject videoButton = Child(gameOverCanvas, "RewardedVideoButton");
        ButtonController buttons = level.mButtonController = managers.AddComponent<ButtonController>();
        buttons.mStartCanvas = startCanvas;
        buttons.mScoreCanvas = scoreCanvas;
        buttons.mGameOverCanvas = gameOverCanvas;
        buttons.mRewardedVideoButton = videoButton;
        RewardedAdsController rewarded = level.mRewardedAdsController = managers.AddComponent<RewardedAdsController>();
        rewarded.mRewardedVideoButton = videoButton;
        rewarded.mLevelManager = level;
        GiftBoxController giftBox = level.mGiftBoxController = managers.AddComponent<GiftBoxController>();
        // The gift box is a child of the game-over canvas, so it counts as shown in the hierarchy
        // only while that canvas is active.
        giftBox.mGiftBoxGameObject = Child(gameOverCanvas, "GiftBox");

        PauseAudioManager pauseAudio = managers.AddComponent<PauseAudioManager>();
        // Two audio snapshots made by the host are handed to the pause manager.
        pauseAudio.paused = EngineHost.CreateSnapshot("Paused");
        pauseAudio.un_paused = EngineHost.CreateSnapshot("Unpaused");
    }
}
