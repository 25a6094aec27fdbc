/*
 * Checks how the camera, touch gestures, the tap gauge and the background respond. The
 * orthographic size refits when a gear row unlocks, and GearRoot and CutEdge follow it. Pinches
 * zoom between limits, swipes pan only while zoomed in, taps raise a capped wave height that
 * decays, and the background cross-fades. Gestures are raised straight through EasyTouch.
 */
using HedgehogTeam.EasyTouch;
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Starting fitted size: 8.3 over twice the 1080/1920 ratio, that is 8.3 / 1.125 ≈ 7.378.
        /// </summary>
        const float Fitted = 8.3f / (2 * 1080f / 1920f);

        static Camera Camera()
        {
            return Object.FindObjectOfType<Camera>();
        }

        /// <summary>
        /// Runs one frame first. Then it raises a pinch-out to zoom in or a pinch-in to zoom out
        /// with the given delta.
        /// </summary>
        static void Pinch(bool zoomIn, float delta)
        {
            Player.Run(1f / Player.FramesPerSecond);
            if (zoomIn)
            {
                EasyTouch.RaisePinchOut(new Gesture { deltaPinch = delta });
            }
            else
            {
                EasyTouch.RaisePinchIn(new Gesture { deltaPinch = delta });
            }
        }

        [Fact]
        public void CameraRefitsToTheRowAndTheGearRootFollows()
        {
            TestGame.Start();
            Assert.Equal(Fitted, Camera().orthographicSize, 2);
            TestGame.player.AddGoldCount(500);

            Assert.True(TestGame.Click("HomePanel/m_MachineListView/2/m_UnlockRoot/m_UnlockButton"));
            Player.Run(0.25f);
            // A quarter second into the refit the size is strictly between the old fit and the new
            // one. Half a second later it has settled at 10.8 / 1.125 = 9.6.
            Assert.InRange(Camera().orthographicSize, Fitted + 0.1f, Fitted + 2.2f - 0.1f);
            Player.Run(0.5f);

            float fitted = 10.8f / (2 * 1080f / 1920f);
            Assert.Equal(fitted, Camera().orthographicSize, 2);
            // GearRoot's height is the new size over 7.060151 times 3.5, about 4.76, and CutEdge
            // sits 2 below it.
            Assert.Equal(fitted / 7.060151f * 10 * 0.35f, TestGame.World("GearRoot").position.y, 2);
            Assert.Equal(TestGame.World("GearRoot").position.y - 2, TestGame.World("CutEdge").position.y, 3);
            Assert.Equal(-100, Camera().transform.position.z);
        }

        [Fact]
        public void PinchZoomsBetweenItsLimitsAndSwipeMovesOnlyWhileZoomedIn()
        {
            TestGame.Start();
            float x = Camera().transform.position.x;
            EasyTouch.RaiseSwipe(new Gesture { swipeVector = new Vector2(10, 0) });
            Assert.Equal(x, Camera().transform.position.x);

            // A pinch of 6 zooms in by 0.1. Two pinches of 50 reach the floor at or below
            // 7.060151, and the second pinch changes nothing.
            Pinch(true, 6);
            Assert.Equal(Fitted - 0.1f, Camera().orthographicSize, 3);
            Pinch(true, 50);
            float size = Camera().orthographicSize;
            Assert.True(size <= 7.060151f);
            Pinch(true, 50);
            Assert.Equal(size, Camera().orthographicSize);

            EasyTouch.RaiseSwipe(new Gesture { swipeVector = new Vector2(10, 0) });
            // Once zoomed in, a swipe of 10 pans x by 0.2, and a later swipe of 100 leaves x
            // there. Zooming back out restores the original x.
            Assert.Equal(x + 0.2f, Camera().transform.position.x, 3);
            EasyTouch.RaiseSwipe(new Gesture { swipeVector = new Vector2(100, 0) });
            Assert.Equal(x + 0.2f, Camera().transform.position.x, 3);

            Pinch(false, 200);
            Assert.True(Camera().orthographicSize >= Fitted);
            Pinch(false, 200);
            Assert.Equal(x, Camera().transform.position.x, 3);
        }

        [Fact]
        public void TapsFeedTheSpeedGaugeUpToItsCapAndItFallsBack()
        {
            TestGame.Start(null, 7);
            Assert.Equal(0, SimulationValueControl.S.gearWaveHeight.value);

            EasyTouch.RaiseTouchStart(new Gesture());
            // Each tap adds 0.2 and one frame takes 0.001 off. The gauge fills as height over 0.5,
            // so 0.199 / 0.5 = 0.398. More taps stop at 0.599, a tap over GUI adds nothing, and
            // one second of decay brings it to 0.569.
            Assert.Equal(0.2f, SimulationValueControl.S.gearWaveHeight.value, 3);
            Player.Run(1f / Player.FramesPerSecond);
            Assert.Equal(0.199f / 0.5f, TestGame.Find("HomePanel/m_DoubleSpeedImage").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
            for (int i = 0; i < 4; i++)
            {
                EasyTouch.RaiseTouchStart(new Gesture());
            }
            Assert.Equal(0.599f, SimulationValueControl.S.gearWaveHeight.value, 3);
            EasyTouch.RaiseTouchStart(new Gesture { isOverGui = true });
            Assert.Equal(0.599f, SimulationValueControl.S.gearWaveHeight.value, 3);

            Player.Run(1);
            Assert.Equal(0.569f, SimulationValueControl.S.gearWaveHeight.value, 3);
            Assert.NotEqual(TestGame.World("GearRoot/0").localPosition.y, TestGame.World("GearRoot/1").localPosition.y);

            // Once the home panel is closed, a tap no longer raises the height from 0.
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.HomePanel);
            SimulationValueControl.S.gearWaveHeight.SetMultipleValue(0);
            EasyTouch.RaiseTouchStart(new Gesture());
            Assert.Equal(0, SimulationValueControl.S.gearWaveHeight.value);
        }

        [Fact]
        public void DestroyedWorldNoLongerAnswersGesturesOrTheGame()
        {
            TestGame.Start();
            Camera camera = Camera();
            float size = camera.orthographicSize;
            Transform pool = Object.FindObjectOfType<LevelUpStar>().transform.parent;
            int pooled = pool.childCount;
            Transform background = TestGame.World("Background/Bg0");
            SurfaceEffector2D conveyor = TestGame.World("SimulationMgr/BottomEdge").GetComponent<SurfaceEffector2D>();
            float speed = conveyor.speed;
            // Camera, pool, background and conveyor are read before GameplayRoot is destroyed, so
            // the zoom, unlock, level-up and speed change after it can be shown to leave them
            // unchanged.
            Object.Destroy(Object.FindObjectOfType<GameplayRoot>().gameObject);

            Pinch(true, 6);
            TestGame.player.AddGoldCount(500);
            Assert.True(TestGame.Click("HomePanel/m_MachineListView/2/m_UnlockRoot/m_UnlockButton"));
            TestGame.player.AddLevel();
            SimulationValueControl.S.transportSpeed.SetMultipleValue(2);
            // As the gear control of a world made anew would send it.
            TSingleton<EventSystem>.S.Send(EventID.OnGearCountUpdate);

            Assert.Equal(size, camera.orthographicSize);
            Assert.Null(Object.FindObjectOfType<Gear>());
            Assert.Equal(pooled, pool.childCount);
            Assert.Equal(1.3f, background.localScale.x, 3);
            Assert.Equal(speed, conveyor.speed);
        }

        [Fact]
        public void BackgroundCrossFadesEveryTenSecondsAndFollowsTheCamera()
        {
            TestGame.Start(null, 0.1f);
            SpriteRenderer[] renderers = TestGame.World("Background").GetComponentsInChildren<SpriteRenderer>();
            // The first background starts as bg-3. After 12.5 seconds the second shows bg-1, both
            // are mid-fade, and the first keeps scale 1.3 at the camera's x.
            Assert.Equal("bg-3", renderers[0].sprite.name);

            Player.Run(12.5f);

            Assert.Equal("bg-1", renderers[1].sprite.name);
            Assert.InRange(renderers[1].color.a, 0.2f, 0.8f);
            Assert.InRange(renderers[0].color.a, 0.2f, 0.8f);
            Assert.Equal(1.3f, renderers[0].transform.localScale.x, 3);
            Assert.Equal(Camera().transform.position.x, renderers[0].transform.position.x, 3);
        }

        [Fact]
        public void DebugButtonAddsGoldRaisesTheLevelAndChangesTheBackground()
        {
            TestGame.Start();
            long gold = TestGame.player.GetGoldCount();

            Assert.True(TestGame.Click("HomePanel/m_DebugButton"));

            // The debug button adds 1,000,000 gold, raises the level to 2 and sets the second
            // background renderer to bg-1.
            Assert.Equal(gold + 1000000, TestGame.player.GetGoldCount());
            Assert.Equal(2, TestGame.player.GetLevel());
            Assert.Equal("bg-1", TestGame.World("Background").GetComponentsInChildren<SpriteRenderer>()[1].sprite.name);
        }
    }
}
