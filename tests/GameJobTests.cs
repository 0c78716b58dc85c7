using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The engine stand-in is one player: the tests take turns with it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One test a job of the game, run as the example runs it: its scenes, the engine's frames and
    /// the example's commands; then the rules those jobs rest on.
    /// </summary>
    public class GameJobTests
    {
        /// <summary>
        /// Gives the first component of type T in EngineHost.FindAll's list, or null (the default)
        /// when the list is empty; several tests rely on that list's order.
        /// </summary>
        static T Find<T>() where T : Component => EngineHost.FindAll<T>().FirstOrDefault();
        static GameManager Manager => GameManager.instance;
        /// <summary>
        /// Evaluated anew on each use, so after a restart it yields the new car; a test that needs
        /// the old car copies it into a local first.
        /// </summary>
        static CarController Car => Find<CarSpawnController>().getCarController();
        static ButtonController Buttons => Find<ButtonController>();
        static ScoreController Score => Find<ScoreController>();
        /// <summary>
        /// A key never saved reads as 0, the default passed here.
        /// </summary>
        static int Saved(string key) => PlayerPrefs.GetInt(key, 0);

        static void OpenMenu()
        {
            // Every fact begins here, directly or through OpenGame, so it starts from what
            // EngineHost.Reset leaves rather than from the previous fact's scene.
            EngineHost.Reset();
            Player.Start(3);
        }

        /// <summary>The game scene, with these shares of the road ahead carrying obstacles, boosts and dustbins.</summary>
        static void OpenGame(float obstacles, float boosts = 0, float dustbins = 0)
        {
            OpenMenu();
            Player.Run("play");
            RoadController road = Find<RoadController>();
            // Set only after 'play' has loaded the scene, so any road built during that load came
            // before these shares applied.
            road.obstracleShare = obstacles;
            road.boostShare = boosts;
            road.dustbinShare = dustbins;
        }

        static bool RunUntil(Func<bool> done, float seconds = 30)
        {
            // Checks done after each frame, so even a condition already true costs one frame; with
            // a FrameTime of 0.02 the 30 s default allows 1500 frames before returning false. A
            // FrameTime of zero or less would never end the loop.
            for (float t = 0; t < seconds; t += EngineHost.FrameTime)
            {
                EngineHost.RunFrame();
                if (done())
                    return true;
            }
            return false;
        }

        static void Crash()
        {
            // Fails the fact with this message if GAME_OVER is not reached within RunUntil's 30 s
            // of frames; callers open the road with an obstacle share of 1 so an obstacle lies in
            // the car's way.
            Assert.True(RunUntil(() => Manager.mCurrentGameState == GameManager.STATE.GAME_OVER), "the car crashes");
        }

        [Fact]
        public void LoaderMakesOneGameManagerThatOutlivesSceneLoads()
        {
            OpenMenu();
            GameManager first = Manager;
            Player.Run("play");
            Player.Run("home");
            Player.Run("vehicles");
            // Assert.Single fails unless exactly one GameManager exists after three scene changes,
            // and Assert.Same checks it is the instance the menu scene made.
            Assert.Same(first, Assert.Single(EngineHost.FindAll<GameManager>()));
        }

        [Fact]
        public void GameSceneBuildsTheRoadFromThePatternsWithTheCarOnItsFirstPoint()
        {
            OpenGame(0.5f);
            // The list's order is taken as build order: the first two elements are the first two
            // pieces laid.
            MeshShapeController[] road = EngineHost.FindAll<MeshShapeController>().ToArray();
            Assert.True(road.Length >= 2);
            // The first pattern opens with two pieces of prefab 8.
            Assert.All(road.Take(2), segment => Assert.Equal("RoadSegment8(Clone)", segment.gameObject.name));
            // Gives a top collider point in world space; index -1 wraps to the last point, since
            // (-1 + n) % n is n - 1, so one piece's end can be compared with the next piece's
            // start.
            Vector3 TopPoint(MeshShapeController segment, int index)
            {
                Vector2[] points = segment.mTopColliderCreatorScript.getColliderPoints();
                return segment.mTopColliderCreatorScript.transform.TransformPoint(points[(index + points.Length) % points.Length]);
            }
            Assert.True(Vector3.Distance(TopPoint(road[0], -1), TopPoint(road[1], 0)) < 1e-4f, "segments join");
            // The car starts on the first top point, raised by carDistanceFromGround along world
            // up.
            Assert.True(Vector3.Distance(TopPoint(road[0], 0) + Vector3.up * Car.carDistanceFromGround, Car.transform.position) < 1e-4f);

            // An obstacle band wider than a whole piece ends at the piece's ends, and the road goes on.
            foreach (GameObject prefab in Find<LevelData>().getPrefabArray())
                prefab.GetComponent<MeshShapeController>().obstracleBackgroundWidth = 50;
            // The widened band applies only to pieces built from now on, so the next frame must
            // add exactly one piece and that piece is the one checked below.
            int built = Find<RoadController>().getmeshRenderCount();
            EngineHost.RunFrame();
            Assert.Equal(built + 1, Find<RoadController>().getmeshRenderCount());
            Transform bands = EngineHost.FindAll<MeshShapeController>().Last().mObstracleBGTransform;
            // Exactly one band renderer under the newest piece's obstacle transform means the
            // over-wide band was laid once and clipped, neither repeated nor dropped.
            Assert.Single(EngineHost.FindAll<MeshBorderRenderer>(), band => band.transform.parent == bands);
        }

        [Fact]
        public void StartedRunMovesTheCarAlongThePathAndScoresItsDistance()
        {
            OpenGame(0.5f);
            Player.Run("start");
            Player.Run("wait 1.5");
            Assert.True(Car.transform.position.x > 3);
            // The first pieces are straight, their top curve along y = 0.
            Assert.Equal(1f, Car.transform.position.y, 3);
            // The score is half the distance, truncated: 9.3 units give (int)4.65 = 4, and the
            // text must then read 3 or 4; Math.Max keeps the lower bound at 1 so a score of 0
            // always fails.
            int expected = (int)(Car.getDistanceCoveredByCar() * 0.5f);
            Assert.InRange(int.Parse(Score.mScoreText.text), Math.Max(1, expected - 1), expected);

            // Frames slow enough to pass the end of the road built so far: the car waits there, with
            // no error, and drives on.
            float frameTime = EngineHost.FrameTime;
            // The slow frame time surrounds only the 'status' command and is put back before any
            // assert, so the later 'wait 0.5' runs at the normal rate.
            EngineHost.FrameTime = 5;
            string log = Player.Run("status");
            EngineHost.FrameTime = frameTime;
            // The captured output is searched for the word Error, which is how a failure while the
            // car is past the built road would appear.
            Assert.DoesNotContain("Error", log);
            float distance = Car.getDistanceCoveredByCar();
            Player.Run("wait 0.5");
            // More than 5 units in half a second shows the car drove on instead of staying at the
            // old end of the road.
            Assert.True(Car.getDistanceCoveredByCar() > distance + 5);
        }

        [Fact]
        public void TapFlipsTheCarToFollowTheOtherCurve()
        {
            OpenGame(0.5f);
            Player.Run("start");
            Player.Run("wait 1");
            Player.Run("tap");
            Assert.False(Car.getIsCarAtTop());
            Player.Run("wait 0.5");
            // With the top curve at y = 0 and the car 1 above it, the other curve is expected 2 *
            // RoadHalfWidth lower and the car 1 below that; a half width of 2 would give -5.
            Assert.Equal(-2 * Scenes.RoadHalfWidth - 1, Car.transform.position.y, 3);
            Player.Run("tap");
            // The flip back up is expected to finish within 0.2 s.
            Player.Run("wait 0.2");
            Assert.Equal(1f, Car.transform.position.y, 3);
        }

        [Fact]
        public void CrashEndsTheRunKeepsOnlyABeatenBestAndTheObstacleGoesAfterItsBlast()
        {
            OpenGame(1);
            Player.Run("start");
            Crash();
            Assert.False(Car.gameObject.activeSelf);
            Assert.True(Buttons.mGameOverCanvas.activeSelf);
            Assert.False(Buttons.mScoreCanvas.activeSelf);
            int runScore = int.Parse(Score.mGameOverScoreText.text);
            // On this first run the run's score becomes the saved best and is also shown as the
            // best.
            Assert.Equal(runScore, Saved(Manager.HIGHSCORE_KEY));
            Assert.Equal(runScore.ToString(), Score.mGameOverBestScoreText.text);
            int obstacles = EngineHost.FindAll<CarCollisionDetection>().Count;
            Player.Run("wait 0.6");
            // Counted before the wait: 0.6 s after the crash exactly one CarCollisionDetection is
            // gone, the obstacle that was hit.
            Assert.Equal(obstacles - 1, EngineHost.FindAll<CarCollisionDetection>().Count);

            // A best no run here reaches must survive the next crash unchanged, both in prefs and
            // in the best text.
            PlayerPrefs.SetInt(Manager.HIGHSCORE_KEY, 10000);
            Player.Run("restart");
            Crash();
            Assert.Equal(10000, Saved(Manager.HIGHSCORE_KEY));
            Assert.Equal("10000", Score.mGameOverBestScoreText.text);
        }

        [Fact]
        public void BoostingCarPassesThroughTheObstacleThatStopsItOtherwise()
        {
            OpenGame(1);
            Player.Run("start");
            Crash();
            // Where the unboosted car crashes on this road; the boosted car below must pass this
            // point by 5 units.
            float crashDistance = Car.getDistanceCoveredByCar();

            // The same road again, the car boosted from the start.
            OpenGame(1);
            Player.Run("start");
            Car.showBoostEffect();
            Assert.True(RunUntil(() => Car.getDistanceCoveredByCar() > crashDistance + 5));
            Assert.Equal(GameManager.STATE.RUNNING, Manager.mCurrentGameState);

            // A boost while an earlier one's timers run counts from its own start: a second one within
            // the first one's 3 s keeps the boosted speed for 3 s of its own, and a third, after the
            // second's speed is over, keeps the boost state for 11 s of its own.
            OpenGame(1);
            Player.Run("start");
            Car.showBoostEffect();
            Player.Run("wait 2.5");
            Car.showBoostEffect();
            // At 2.5 + 2.8 = 5.3 s the first boost's 3 s are over, but the second, started at 2.5
            // s, has 0.2 s left, so the speed must still be above normal.
            Player.Run("wait 2.8");
            Assert.True(Car.getCarVelocity() > Car.velocityNormal + 1);
            Player.Run("wait 1");
            Car.showBoostEffect();
            // The third boost starts at 6.3 s; at 6.3 + 7.5 = 13.8 s the first boost's 11 s ended
            // at 11 s and the second's at 13.5 s, so only the third's own timer can keep the state
            // BOOST.
            Player.Run("wait 7.5");
            Assert.Equal(CarController.CARSTATE.BOOST, Car.getCurrentCarState());
        }

        [Fact]
        public void CoinsRaiseTheSavedTotalAndSixRaiseTheSpeed()
        {
            OpenGame(0);
            Player.Run("start");
            // With no obstacles the car runs on until six coins are saved; RunUntil's 30 s bound
            // fails the fact if fewer are collected.
            Assert.True(RunUntil(() => Saved(Manager.STAR_TEXT) >= 6));
            // The coin text is the saved total padded to three digits, so 6 shows as 006.
            Assert.Equal(Saved(Manager.STAR_TEXT).ToString("D3"), Score.mGemText.text);
            Player.Run("wait 1");
            Assert.True(Car.getCarVelocity() > Car.velocityNormal);
        }

        [Fact]
        public void BoostPadBoostsTheCarAndDustbinSlowsTheGame()
        {
            OpenGame(0, boosts: 1);
            Player.Run("start");
            Assert.True(RunUntil(() => Car.getCurrentCarState() == CarController.CARSTATE.BOOST));

            OpenGame(0, dustbins: 1);
            Player.Run("start");
            // The dustbin is detected through the global Time.timeScale dropping to exactly 0.5.
            Assert.True(RunUntil(() => Time.timeScale == 0.5f));
        }

        [Fact]
        public void RestartRebuildsTheRoadWithANewCarAndScoreZero()
        {
            OpenGame(1);
            Player.Run("start");
            Crash();
            CarController crashed = Car;
            Player.Run("restart");
            // Uses == null rather than Assert.Null because in Unity a destroyed object compares
            // equal to null through its overloaded == while the C# reference remains.
            Assert.True(crashed == null, "the crashed car is destroyed");
            Assert.True(Car.gameObject.activeSelf);
            Assert.Equal("0", Score.mScoreText.text);
            Assert.Equal(GameManager.STATE.RUNNING, Manager.mCurrentGameState);
            Assert.True(Vector3.Distance(new Vector3(0, 1, 0), Car.transform.position) < 2, "the car is back at the road's start");
            // Only 2 or 3 pieces right after the restart shows the old road was cleared and
            // rebuilt from its start.
            Assert.InRange(EngineHost.FindAll<MeshShapeController>().Count, 2, 3);
        }

        [Fact]
        public void RewardedVideoContinuesOnceARun()
        {
            OpenGame(1);
            Player.Run("start");
            Crash();
            Player.Run("wait 1");
            Assert.True(Buttons.mRewardedVideoButton.activeSelf);
            Player.Run("video");
            Assert.Equal(GameManager.STATE.RUNNING, Manager.mCurrentGameState);
            Assert.True(Car.gameObject.activeSelf);
            Assert.False(Buttons.mGameOverCanvas.activeSelf);
            Crash();
            Assert.False(Buttons.mRewardedVideoButton.activeSelf);
            // After the continued run crashes again the button stays hidden and the command itself
            // is refused, its refusal matched in Run's output.
            Assert.Contains("'video' is not on", Player.Run("video"));
        }

        [Fact]
        public void GiftBoxComesAfterEnoughGamesAndItsTapAddsTheBonus()
        {
            OpenGame(1);
            // With the count at 9, the first crash leaves the box hidden and the second shows it.
            PlayerPrefs.SetInt(Manager.GAME_COUNT_LAST_GIFT_BOX, 9);
            Player.Run("start");
            Crash();
            Assert.False(Find<GiftBoxController>().mGiftBoxGameObject.activeSelf);
            Player.Run("restart");
            Crash();
            Assert.True(Find<GiftBoxController>().mGiftBoxGameObject.activeSelf);
            int coins = Saved(Manager.STAR_TEXT);
            Player.Run("gift");
            Assert.Equal(coins + 10, Saved(Manager.STAR_TEXT));
            Assert.Equal((coins + 10).ToString("D3"), Score.mGameOverGemText.text);
            // The gift adds 10 coins, shown padded to three digits on the game-over canvas, and
            // sets the games-since-gift count back to 0.
            Assert.Equal(0, Saved(Manager.GAME_COUNT_LAST_GIFT_BOX));
            Assert.False(Find<GiftBoxController>().mGiftBoxGameObject.activeSelf);
        }

        [Fact]
        public void OldRoadSegmentsAreDestroyedAsNewOnesCome()
        {
            OpenGame(0);
            GameObject first = Find<MeshShapeController>().gameObject;
            Player.Run("start");
            Player.Run("wait 10");
            // The first segment's GameObject must compare equal to null after 10 s of driving.
            Assert.True(first == null, "the first segment is recycled");
            Assert.True(Find<RoadController>().getmeshRenderCount() > 8);
            // More than 8 pieces built but exactly 5 alive: older pieces are destroyed as new ones
            // are added.
            Assert.Equal(5, EngineHost.FindAll<MeshShapeController>().Count);
        }

        [Fact]
        public void VehicleScreenBrowsesUnlocksWithEnoughCoinsAndSelects()
        {
            OpenMenu();
            // 30 coins cover the vehicle one step along, which costs 20 (30 falls to 10 below),
            // but not the last one, which needs 40.
            PlayerPrefs.SetInt(Manager.STAR_TEXT, 30);
            Player.Run("vehicles");
            LeveSelectController select = Find<LeveSelectController>();
            Assert.False(select.mPreviousButton.activeSelf);
            Player.Run("next");
            Player.Run("next");
            // Two steps reach the last vehicle, so a third 'next' is refused.
            Assert.Contains("'next' is not on", Player.Run("next"));
            Assert.Equal("040", select.mCoinRequiredText.text);
            Player.Run("unlock");
            // 40 required against 30 held shows the not-enough popup and spends nothing.
            Assert.True(select.mNotSufficientCoinGameobject.activeSelf);
            Assert.Equal(30, Saved(Manager.STAR_TEXT));
            Player.Run("closepopup");
            Player.Run("prev");
            // One vehicle back, the unlock takes 30 - 10 = 20 coins and succeeds.
            Player.Run("unlock");
            Assert.False(select.mNotSufficientCoinGameobject.activeSelf);
            Assert.Equal(10, Saved(Manager.STAR_TEXT));
            Assert.Equal("vehicle1", select.levelIcon.sprite.name);
            Player.Run("ok");
            Assert.Equal(0, EngineHost.ActiveScene);
            // 'ok' switches to scene 0 and the manager keeps index 1, the vehicle just unlocked.
            Assert.Equal(1, Manager.getCurrentLevelIndex());
            Assert.Equal("vehicle1", Find<MainMenuSelectedVehicleController>().mVehicleImage.sprite.name);
        }

        [Fact]
        public void StoreRefusesPurchasesAndNothingChanges()
        {
            OpenMenu();
            Assert.Contains("refused", Player.Run("removeads"));
            Player.Run("restore");
            Player.Run("vehicles");
            // 'unlockall' is issued on the vehicle screen; 'next' then moves to a locked vehicle
            // whose unlock button must still show.
            Player.Run("unlockall");
            Player.Run("next");
            Assert.Equal(0, Saved(Manager.REMOVE_ADS_PURCHASED));
            Assert.False(Manager.hasUnlockedAllVehicles());
            Assert.True(Find<LeveSelectController>().mUnlockButtonGameobject.activeSelf);
        }

        [Fact]
        public void AcceptedPurchasesSetTheirFlagsAndRemoveAdsStopsInterstitials()
        {
            OpenGame(1);
            // An interval of 0 lets the very first crash show an interstitial, which with the
            // default interval it does not (see InterstitialWaitsForTheAdInterval).
            Manager.minimumAdsInterval = 0;
            Player.Run("start");
            Crash();
            Assert.Equal(1, Advertisement.shownCount);
            // Delivers the purchase straight to the store listener, as a paid purchase would
            // arrive.
            UnityPurchasing.CompletePurchaseForTest(InAppPurchaseController.REMOVE_ADS_PRODUCT_ID);
            Player.Run("restart");
            Crash();
            // Still 1 after another crash: with ads removed no interstitial shows, even with an
            // interval of 0.
            Assert.Equal(1, Advertisement.shownCount);
            // Unlock-all, accepted while the vehicle screen shows a locked vehicle, shows at once.
            Player.Run("home");
            Player.Run("vehicles");
            Player.Run("next");
            LeveSelectController select = Find<LeveSelectController>();
            Assert.True(select.mUnlockButtonGameobject.activeSelf);
            // Delivered while the locked vehicle is on screen, so the buttons must change without
            // moving to another vehicle.
            UnityPurchasing.CompletePurchaseForTest(InAppPurchaseController.UNLOCK_ALL_VEHICLES_PRODUCT_ID);
            Assert.True(Manager.hasUnlockedAllVehicles());
            Assert.False(select.mUnlockButtonGameobject.activeSelf);
            Assert.True(select.mOkButtonGameobject.activeSelf);
        }

        [Fact]
        public void MenuOpensTheLinksAndTheLeaderboardShowsTheReportedBest()
        {
            OpenGame(1);
            Player.Run("start");
            Crash();
            int best = Saved(Manager.HIGHSCORE_KEY);
            Player.Run("home");
            // Each link command's output is searched for the 'Open URL:' line with the manager's
            // address.
            Assert.Contains("Open URL: " + Manager.moreGamesUrlAndroid, Player.Run("moregames"));
            Assert.Contains("Open URL: " + Manager.FACEBOOK_URL, Player.Run("facebook"));
            Assert.Contains("Open URL: " + Manager.androidAppUrl, Player.Run("rate"));
            // Matches the line format Social.ShowLeaderboardUI prints, so this also checks that
            // the saved best was reported to that board.
            Assert.Contains("Leaderboard " + GPGSIds.leaderboard_high_score + ": LocalPlayer " + best, Player.Run("leaderboard"));
        }

        [Fact]
        public void AudioUsesThePausedSnapshotWhileNotRunning()
        {
            OpenGame(1);
            Assert.Equal("Paused", EngineHost.ActiveSnapshot.name);
            Player.Run("start");
            Assert.Equal("Unpaused", EngineHost.ActiveSnapshot.name);
            Crash();
            Player.Run("status");
            Assert.Equal("Paused", EngineHost.ActiveSnapshot.name);
        }

        [Fact]
        public void ColourSchemeChangesOnlyOnARestartAfterItsInterval()
        {
            OpenGame(1);
            Camera background = Find<LevelData>().mBackgroundCamera;
            Player.Run("start");
            Crash();
            // Black serves as a marker: a restart that leaves it black kept the old scheme.
            background.backgroundColor = Color.black;
            Player.Run("restart");
            Assert.Equal(Color.black, background.backgroundColor);
            Crash();
            // Waiting 61 s is expected to pass the scheme's interval, so the next restart must
            // replace the black.
            Player.Run("wait 61");
            Player.Run("restart");
            Assert.NotEqual(Color.black, background.backgroundColor);
        }

        [Fact]
        public void InterstitialWaitsForTheAdInterval()
        {
            OpenGame(1);
            Player.Run("start");
            Crash();
            // The first crash comes before the ad interval has passed, so no interstitial shows.
            Assert.Equal(0, Advertisement.shownCount);
            Player.Run("wait 60");
            Player.Run("restart");
            Crash();
            Assert.Equal(1, Advertisement.shownCount);
            Player.Run("restart");
            Crash();
            // The crash right after the 60 s wait shows one ad; this next crash falls within the
            // interval again and shows none.
            Assert.Equal(1, Advertisement.shownCount);
        }

        [Fact]
        public void CameraZoomsOutOnACrashAndBackOnContinueAndRestart()
        {
            OpenGame(1);
            Camera main = Find<LevelManager>().GetComponent<Camera>();
            Player.Run("start");
            Crash();
            Player.Run("wait 1");
            // Zoomed out to an orthographic size of 7.5 one second after a crash, and back to 5
            // within 0.6 s of a continue or a restart, compared to 3 decimals.
            Assert.Equal(7.5f, main.orthographicSize, 3);
            Player.Run("video");
            Player.Run("wait 0.6");
            Assert.Equal(5f, main.orthographicSize, 3);
            Crash();
            Player.Run("wait 1");
            Assert.Equal(7.5f, main.orthographicSize, 3);
            Player.Run("restart");
            Player.Run("wait 0.6");
            Assert.Equal(5f, main.orthographicSize, 3);
        }
    }
}
