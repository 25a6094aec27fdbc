/*
 * Covers purchase events, the speed tester's output, colour gradients, UI centring and the guide
 * switch. Purchases are sent as SDK events through the event system, and the tests check what
 * changes. Helpers that need no scene are called directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void PurchaseSuccessGrantsAGearThroughTheGiftPanel()
        {
            TestGame.Start();

            TSingleton<EventSystem>.S.Send(SDKEventID.OnPurchaseSuccess, new TDPurchase { serviceKey = "UnlockOneExtraGear" });

            Assert.True(TestGame.IsOpen(UIID.GiftPanel));
            Assert.Equal(3, TestGame.player.GetGearInfoList().Count);
        }

        [Fact]
        public void UnknownOrEmptyServiceKeyChangesNothing()
        {
            TestGame.Start();
            int errors = Log.errors.Count;

            TSingleton<EventSystem>.S.Send(SDKEventID.OnPurchaseSuccess, new TDPurchase { serviceKey = "NoSuchService" });
            // An unknown service key logs exactly one error, and an empty key logs nothing and
            // opens no panel.
            Assert.Equal(errors + 1, Log.errors.Count);
            TSingleton<EventSystem>.S.Send(SDKEventID.OnPurchaseSuccess, new TDPurchase { serviceKey = "" });

            Assert.Equal(errors + 1, Log.errors.Count);
            Assert.False(TestGame.IsOpen(UIID.GiftPanel));
            Assert.Equal(2, TestGame.player.GetGearInfoList().Count);
        }

        [Fact]
        public void SpeedTesterFindsEveryStarAndPrintsTwoTimings()
        {
            TestGame.Start(null, 0.1f);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured so the timing lines can be checked, and it is restored in
            // finally so other tests still write to the real console.
            Console.SetOut(output);
            MonoSpeedTester tester;
            try
            {
                tester = new GameObject("Tester").AddComponent<MonoSpeedTester>();
                Player.Run(0.1f);
            }
            finally
            {
                Console.SetOut(console);
            }

            // m_StarMap is private, so it is read through reflection. The map is keyed by the
            // GameObject instance id.
            Dictionary<int, Star> map = (Dictionary<int, Star>)typeof(MonoSpeedTester).GetField("m_StarMap", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tester);
            Assert.Equal(10000, tester.transform.childCount);
            // Every 999th child is sampled, which is 11 stars from index 0 to 9990.
            for (int i = 0; i < tester.transform.childCount; i += 999)
            {
                Assert.Same(tester.transform.GetChild(i).GetComponent<Star>(), map[tester.transform.GetChild(i).gameObject.GetInstanceID()]);
            }
            Assert.Contains("[TimeDebugger] GetComponment: ", output.ToString());
            Assert.Contains("[TimeDebugger] TestFind: ", output.ToString());
        }

        [Fact]
        public void GradientBlendsEvenlyAndClampsAtItsEnds()
        {
            Color[] colors = { new Color(0, 0, 0, 0), new Color(1, 0, 0, 1), new Color(1, 1, 0, 1), new Color(0, 1, 1, 1), new Color(1, 1, 1, 1) };

            // The five colours sit at stops 0, 0.25, 0.5, 0.75 and 1. The value 0.6 falls 40% of
            // the way from (1,1,0) to (0,1,1), which gives r 0.6, g 1 and b 0.4.
            Color mid = ColorGradientHelper.CalculateColor(colors, 0.6f);
            Assert.Equal(0.6f, mid.r, 4);
            Assert.Equal(1f, mid.g, 4);
            Assert.Equal(0.4f, mid.b, 4);
            // Values outside 0 to 1 clamp to the first or last colour, and a single colour is
            // returned unchanged.
            Assert.Equal(0f, ColorGradientHelper.CalculateColor(colors, -1).a);
            Assert.Equal(1f, ColorGradientHelper.CalculateColor(colors, 2).b);
            Assert.Equal(0.3f, ColorGradientHelper.CalculateColor(new[] { new Color(0.3f, 0, 0, 1) }, 0.5f).r);
        }

        [Fact]
        public void CenterHelpersLayTheirPairAroundZero()
        {
            TestGame.Start(null, 0.1f);
            Image image = new GameObject("Image").AddComponent<Image>();
            image.sprite = new Sprite("icon");
            Text text = new GameObject("Text").AddComponent<Text>();
            text.text = "abcd";
            Text other = new GameObject("Other").AddComponent<Text>();
            other.text = "ab";

            UICenterHelper.CenterImageWithText(image, text, 10);
            // The figures match an image 100 wide, a 10 gap and "abcd" 28 wide. That makes 138 in
            // all, so the pair starts at -69.
            Assert.Equal(-69 + 50, image.transform.localPosition.x, 3);
            Assert.Equal(-69 + 100 + 10, text.transform.localPosition.x, 3);

            UICenterHelper.CenterTextWithText(text, other, 10);
            // "abcd" at 28, the 10 gap and "ab" at 14 make 52, so the pair starts at -26.
            Assert.Equal(-26 + 14, text.transform.localPosition.x, 3);
            Assert.Equal(-26 + 28 + 10, other.transform.localPosition.x, 3);
        }

        [Fact]
        public void GuideStartsOnlyWhenTheAppConfigTurnsItOn()
        {
            TestGame.Start();
            // The guide is off after a normal start and only tracks once isGuideActive is set and
            // StartGuide is called.
            Assert.False(TMonoSingleton<GuideMgr>.S.isTracking);

            AppConfig.S.isGuideActive = true;
            GameMgr.S.GetCom<GuideModule>().StartGuide();

            Assert.True(TMonoSingleton<GuideMgr>.S.isTracking);
        }
    }
}
