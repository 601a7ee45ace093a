/*
 * Checks the Game scene's screen-level behaviour through the shared World base class. It covers
 * fade timing and callbacks, layout per aspect ratio, and popup opening, closing and dimming. It
 * also covers button and effect states that follow play, the title doll's hinge motor, effect
 * pooling, and the GameObject and Transform helper extensions. Most tests call Start() and wait a
 * second before acting. The event and pool tests load the Test scene and build their own objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.App;
using UnityGame.App.UI;
using UnityGame.Core;
using UnityGame.Utility;
using Xunit;

namespace Tests
{
    /// <summary>Fades, layout, UI helpers, effects and the object helpers of the Game scene.</summary>
    public class ScreenTests : World
    {
        [Fact]
        public void FadesRunTheirTimeThenCallBack()
        {
            Start();
            Player.Wait(1);
            var fade = FadeManager.Instance;
            var calls = 0;
            // BlackOut runs over 0.5 s. At 0.25 s the level reads about 0.5 and the callback has
            // not run. By 0.55 s it reads 1.00 and the callback has run once.
            fade.BlackOut(0.5f, () => calls++);
            Player.Wait(0.25f);
            Assert.Contains("fade: black 0.5", Screen);
            Assert.Equal(0, calls);
            Player.Wait(0.3f);
            Assert.Equal(1, calls);
            Assert.Contains("fade: black 1.00", Screen);
            // The WhiteIn callback starts a WhiteOut, so a fade must be able to start from inside
            // another fade's completion callback. By 0.8 s both callbacks have run, which makes
            // three calls in total.
            fade.WhiteIn(0.5f, () => { calls++; fade.WhiteOut(0.2f, () => calls++); });
            Player.Wait(0.3f);
            Assert.Contains("fade: white 0.4", Screen);
            Player.Wait(0.5f);
            Assert.Equal(3, calls);
            Assert.Contains("fade: white 1.00", Screen);
        }

        [Fact]
        public void TallScreensMoveTheLayoutAndOtherScreensKeepIt()
        {
            // There are two cases. A 1080×1920 screen keeps the header at 860, the footer at 750
            // and a match of 1, which scales by height. A taller 1125×2436 screen moves them to
            // 728 and 826, switches to a match of 0, which scales by width, and moves the
            // rectangle popup ad.
            foreach (var (width, height, header, footer, match, popup) in new[] { (1080, 1920, 860f, 750f, 1f, "(30, 256)"), (1125, 2436, 728f, 826f, 0f, "(37, 389)") })
            {
                Start(width: width, height: height);
                Player.Wait(1);
                Assert.Equal(header, Go("Hud/Header").GetComponent<RectTransform>().anchoredPosition.y);
                Assert.Equal(footer, Go("Hud/Footer").GetComponent<RectTransform>().anchoredPosition.y);
                Assert.Equal(match, Go("Hud").GetComponent<CanvasScaler>().matchWidthOrHeight);
                // Center sits midway between header and footer; on the first screen that is (860 +
                // 750) / 2 = 805.
                Assert.Equal((header + footer) / 2, Go("Hud/Center").transform.position.y);
                AdRectanglePopup.Show();
                Player.Frame();
                Assert.Contains($"ad: YOUR_RECTANGLE_POPUP_AD_UNIT_ID 300x250 at {popup}", Screen);
            }
        }

        [Fact]
        public void APopupTakesClicksAfterItsFadeClosesOnceCallsBackAfterClosingAndStaysWhenReopenedWhileClosing()
        {
            Start();
            Player.Wait(1);
            var closed = 0;
            UIManager.Instance.Show("AdPopup", new UnityGame.Core.UI.PopupParam().SetClose(() => closed++));
            // Click returns false while the popup is still fading in, so its close button takes no
            // input yet.
            Assert.False(Player.Click("AdPopup/Root/ButtonClose"));
            Player.Wait(0.3f);
            var button = Go("Canvas/AdPopup/Root/ButtonClose").GetComponent<Button>();
            // onClick is invoked twice directly. A single Cancel sound and a single close callback
            // show that the second invoke is ignored.
            button.onClick.Invoke();
            button.onClick.Invoke();
            Player.Wait(0.2f);
            Assert.Single(Screen.Split('\n'), l => l == "sound: Cancel");
            // The close callback waits for the closing fade: it has not run at 0.2 s and has run
            // once by 0.4 s.
            Assert.Equal(0, closed);
            Player.Wait(0.2f);
            Assert.Equal(1, closed);
            Assert.DoesNotContain("AdPopup/Root", Screen);
            // Ranking is reopened 0.1 s after its close click, while it is still fading out. It
            // must stay shown, and the finishing close must not hide it.
            Player.Click("Top/Root/ButtonRanking");
            Player.Wait(0.5f);
            Player.Click("Ranking/Root/ButtonClose");
            Player.Wait(0.1f);
            Player.Click("Top/Root/ButtonRanking");
            Player.Wait(1);
            Assert.Contains("Ranking/Root/ButtonClose [button]", Screen);
        }

        [Fact]
        public void TheBackgroundDimsBehindTheFrontmostPopup()
        {
            Start();
            Player.Wait(1);
            var bg = Go("Canvas/PopupBg").transform;
            Assert.Null(Go("Canvas/PopupBg/Root"));
            Player.Click("Top/Root/ButtonStore");
            Player.Frame();
            // PopupBg is moved to one sibling index below the frontmost popup, so it dims only
            // what lies behind that popup.
            Assert.Equal(Go("Canvas/Store").transform.GetSiblingIndex() - 1, bg.GetSiblingIndex());
            // 50 is enough to release the first store item, whose cost shows as 30.
            Game.TotalMoney = 50;
            Player.Wait(0.5f);
            Player.Click("StoreItem(Clone)/ButtonRelease");
            Player.Frame();
            Assert.Equal(Go("Canvas/StorePopup").transform.GetSiblingIndex() - 1, bg.GetSiblingIndex());
            // Behind the store popup the background is dimmed to half alpha.
            Assert.Equal(0.5f, Go("Canvas/PopupBg/Root").GetComponent<Image>().color.a);
        }

        [Fact]
        public void ButtonHelpersFollowTheButtonsState()
        {
            ToPlay();
            Fall();
            // The GameOver root is expected to appear within 2 s of the fall.
            Assert.True(Until(() => Go("Canvas/GameOver/Root") != null, 2));
            var icon = Go("Canvas/GameOver/Root/ButtonVideo/Icon").GetComponent<Image>();
            var locked = Go("Canvas/GameOver/Root/ButtonVideo/Lock").GetComponent<Image>();
            Player.Frame();
            // On the first frame the video icon is at 128/255 = 0.5019608 alpha and its lock is
            // shown. Once the icon reaches full alpha, the lock is hidden on the next frame.
            Assert.Equal((0.5019608f, true), (icon.color.a, locked.enabled));
            Assert.True(Until(() => icon.color.a == 1, 1));
            Player.Frame();
            Assert.False(locked.enabled);
        }

        [Fact]
        public void TheContinueBalloonAndCutinStartAfterTheirDelays()
        {
            ToPlay();
            // With 100 money, closing GameOver leads to the Continue screen, which the rest of
            // this test checks.
            Game.TotalMoney = 100;
            Fall();
            CloseGameOver();
            var balloon = Go("Canvas/Continue/Balloon");
            // The balloon starts invisible with its animator off, and the animator is turned on
            // within 0.6 s.
            Assert.Equal((0f, false), (balloon.GetComponent<Image>().color.a, balloon.GetComponent<Animator>().enabled));
            Player.Wait(0.6f);
            Assert.True(balloon.GetComponent<Animator>().enabled);
            Player.Click("Continue/Root/ButtonDecide");
            var zawa = Go("Canvas/Continue/Root/Cutin/Zawa1").GetComponent<Image>();
            // After decide, the cut-in image is still transparent at 0.2 s and fully opaque by 1.2
            // s, so the cut-in starts only after its delay.
            Player.Wait(0.2f);
            Assert.Equal(0, zawa.color.a);
            Assert.Contains("sound: Continue", Screen);
            Player.Wait(1);
            Assert.Equal(1, zawa.color.a);
            Player.Wait(1);
            // The balloon animator runs again in the continued run and is switched off by the next
            // fall.
            Assert.True(balloon.GetComponent<Animator>().enabled);
            Fall(1);
            Assert.False(balloon.GetComponent<Animator>().enabled);
        }

        [Fact]
        public void EffectsFollowThePlay()
        {
            Start();
            Player.Wait(1);
            var topLight = Go("BgCanvas/TopLight").GetComponent<Image>();
            var bg = Go("BgCanvas").GetComponent<Canvas>();
            var moya = Go("BgCanvas/Moya").GetComponent<Image>();
            var zawa = Go("EffectZawa").GetComponent<ParticleSystem>();
            // On the title, TopLight is on and Moya is partway through its fade by 2.5 s. Starting
            // play turns TopLight off and moves BgCanvas to the Ground sorting layer.
            Assert.True(topLight.enabled);
            Player.Wait(1.5f);
            Assert.InRange(moya.color.a, 0.01f, 0.99f);
            Player.Click("Top/Root/ButtonDecide");
            Player.Wait(0.5f);
            Player.Click("Tutorial/Root/ButtonClose");
            Player.Wait(0.5f);
            Assert.False(topLight.enabled);
            Assert.Equal("Ground", bg.sortingLayerName);
            Taps(4);
            var score = Game.Score;
            // The particle cap follows the score as ceil((score − 30) × 0.5), capped at 100. For
            // example, a score of 41 gives ceil(5.5) = 6.
            Assert.Equal(Mathf.Min(Mathf.CeilToInt((score - 30) * 0.5f), 100), zawa.main.maxParticles);
            Fall();
            Player.Wait(0.8f);
            // After the fall, BgCanvas returns to the UI layer and the particle cap drops to 0.
            Assert.Equal("UI", bg.sortingLayerName);
            Assert.Equal(0, zawa.main.maxParticles);
        }

        [Fact]
        public void TheTitleDollsMotorTurnsOnWhenHangingSlowAndOffWhenFast()
        {
            Start();
            Player.Wait(1);
            var doll = Go("TitleDoll");
            var hinge = doll.GetComponent<HingeJoint2D>();
            // With the motor off, tilting the doll to 200 degrees turns the motor on within one
            // frame. An angular velocity of 150 turns it off on the next frame.
            hinge.useMotor = false;
            doll.transform.rotation = Quaternion.Euler(0, 0, 200);
            Player.Frame();
            Assert.True(hinge.useMotor);
            doll.GetComponent<Rigidbody2D>().angularVelocity = 150;
            Player.Frame();
            Assert.False(hinge.useMotor);
        }

        [Fact]
        public void PooledEffectsPlayAndGoBackToTheirPool()
        {
            Start();
            Player.Wait(1);
            var parent = Go("Main Camera").transform;
            // Activate places the effect at the given world position under the given parent. After
            // 1.1 s it is inactive and reparented under EffectManager, and the next Activate
            // reuses that same instance.
            EffectManager.Instance.Activate(EffectType.SampleParticle, new Vector3(3, 4, 0), parent);
            var particle = parent.GetComponentInChildren<ParticleSystem>();
            Assert.Equal(new Vector3(3, 4, 0), particle.transform.position);
            Player.Wait(1.1f);
            Assert.False(particle.gameObject.activeSelf);
            Assert.Equal(Go("EffectManager").transform, particle.transform.parent);
            EffectManager.Instance.Activate(EffectType.SampleParticle, Vector3.zero);
            Assert.True(particle.gameObject.activeSelf);
        }

        /// <summary>
        /// Records both kinds of event: the plain one as a count, the object one as the last
        /// payload.
        /// </summary>
        sealed class Receiver : MonoBehaviour, IReceiveEvent, IRecieveEventObject
        {
            public int Count;
            public object Got;
            public void OnReceive() => Count++;
            public void OnReceive(object obj) => Got = obj;
        }

        [Fact]
        public void EventsReachTheObjectsHandlerOrElseItsChildren()
        {
            Start("Test");
            var root = new GameObject("Root");
            var child = new GameObject("Child").AddComponent<Receiver>();
            child.transform.SetParent(root.transform);
            var grandchild = new GameObject("Grandchild").AddComponent<Receiver>();
            grandchild.transform.SetParent(child.transform);
            // Root has no receiver, so both events reach Child. Grandchild gets nothing, because
            // delivery stops at the nearest handling children.
            root.SendEvent();
            root.SendEvent("hello");
            Assert.Equal((1, "hello"), (child.Count, child.Got));
            Assert.Equal((0, null), (grandchild.Count, grandchild.Got));
            grandchild.gameObject.SetActive(false);
            // FindObject still finds an inactive descendant, whereas FindEx returns null for it.
            Assert.Equal(grandchild.gameObject, root.FindObject("Grandchild"));
            Assert.Null(root.FindEx("Grandchild"));
        }

        [Fact]
        public void PoolsReuseFreedObjectsAndDestroyWhatTheyHold()
        {
            Start("Test");
            var prefab = GameObject.CreatePrefab("Unit");
            var parent = new GameObject("Pool").transform;
            var pool = new Pooler(prefab, parent, 1);
            var a = pool.Get();
            var b = pool.Get();
            pool.Free(a);
            // Getting after a Free hands back the freed instance rather than creating a new one.
            Assert.Same(a, pool.Get());
            pool.Free(b);
            // Destroy removes b, which the pool holds, and a is destroyed when freed afterwards.
            // Unity destroys objects at the end of the frame, so both compare equal to null only
            // after Player.Frame().
            pool.Destroy();
            pool.Free(a);
            Player.Frame();
            Assert.True(a == null && b == null);
            // SetPosition(1, 2, 3) followed by AddPositionX(1) gives (2, 2, 3). AddScale(0.5, 0,
            // 0) on a scale of 1 gives an x of 1.5.
            parent.SetPosition(1, 2, 3);
            parent.AddPositionX(1);
            parent.AddScale(0.5f, 0, 0);
            Assert.Equal((new Vector3(2, 2, 3), 1.5f), (parent.position, parent.localScale.x));
        }
    }
}
