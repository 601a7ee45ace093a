/*
 * Plays the Game scene as a player would, through the test base's helpers. Start or ToPlay brings
 * up the title or a running round, and Player taps, clicks, waits on game time and reads Screen,
 * the shown UI as text. Asserts check that text together with game state: Game's score, money and
 * continue price, SaveManager's saved data, and objects found by path. Tests that run past a fall
 * subscribe to Game.StreamStatus to see GameOver arrive, and they use Fall, CloseGameOver and
 * ToResultFlow to walk the after-fall flow.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGame.App;
using UnityGame.Core;
using Xunit;

namespace Tests
{
    /// <summary>What a player does in the Game scene, played from the start command's first scene.</summary>
    public class GameTests : World
    {
        [Fact]
        public void LaunchStartsTheSdksAndShowsTheTitle()
        {
            Start();
            Player.Wait(1);
            // Launch must log the start of both SDKs and the notification prompt, which is
            // answered as allowed.
            Assert.Contains("[Partytrack] start app 0", Player.Printed);
            Assert.Contains("[Adbrix] start session", Player.Printed);
            Assert.Contains("[phone] asks: allow notifications? (allowed)", Player.Printed);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.False(Debug.unityLogger.logEnabled);
            var s = Screen;
            Assert.Contains("Top/Root/ButtonDecide [button]", s);
            Assert.Contains("sound: Top (loop)", s);
            Assert.Contains("ad: YOUR_BANNER_AD_UNIT_ID 320x50 at Bottom", s);
        }

        [Fact]
        public void DecideAndTutorialStartARun()
        {
            ToPlay();
            var s = Screen;
            Assert.Contains("sound: Game (loop)", s);
            Assert.Contains("Header/TextScore: \"0m\"", s);
            Assert.Contains("Header/TextMoney: \"0万円\"", s);
            Assert.Equal((0, 0), (Game.Score, Game.Money));
            // A fresh run starts with a continue price of 10, which the continue test below raises
            // step by step.
            Assert.Equal(10, Value(Game.StreamContinueMoney));
        }

        [Fact]
        public void TapsSwapTheLegsAndPushTheDollForward()
        {
            ToPlay();
            var fore = Body.Find("LegFore").GetComponent<HingeJoint2D>();
            var hide = Body.Find("LegHide").GetComponent<HingeJoint2D>();
            Player.Tap();
            // The first tap sets up the two legs differently: the fore leg gets limits -45 to 20,
            // motor speed -300 and mass 1, while the hidden leg gets limits -20 to 30, motor speed
            // 200 and mass 2.
            Assert.Equal((-45f, 20f, -300f, 1f), (fore.limits.min, fore.limits.max, fore.motor.motorSpeed, fore.attachedRigidbody.mass));
            Assert.Equal((-20f, 30f, 200f, 2f), (hide.limits.min, hide.limits.max, hide.motor.motorSpeed, hide.attachedRigidbody.mass));
            Player.Tap();
            // The second tap hands the fore leg's settings to the hidden leg, so the legs
            // alternate on each tap.
            Assert.Equal((-45f, -300f), (hide.limits.min, hide.motor.motorSpeed));
            Taps(3);
            var x = Body.position.x;
            Assert.True(x > 3);
            // The score is the doll's x in tenths, rounded down; for example, x 3.47 gives a score
            // of 34.
            Assert.Equal(Mathf.FloorToInt(x * 10), Game.Score);
            // The precision argument 1 means the camera's x must match the doll's x to one decimal
            // place.
            Assert.Equal(x, Camera.main.transform.position.x, 1);
            Assert.Contains($"Header/TextScore: \"{Game.Score}m\"", Screen);
        }

        [Fact]
        public void TheStageIsPlacedAheadAndReturnedBehind()
        {
            // Played on with continues past x = 100, where every pool has handed its pieces out again.
            ToPlay();
            // Enough money that every continue in the loop below can be paid for.
            Game.TotalMoney = 10000;
            var over = false;
            UniRx.ObservableExtensions.Subscribe(Game.StreamStatus, s => over |= s == GameStatus.GameOver);
            // The loop runs at most 40 rounds. It keeps going while the doll is short of x 100, or
            // while a game over is waiting to be answered with a continue.
            for (int i = 0; i < 40 && (over || Body.position.x < 100); i++)
            {
                if (over)
                {
                    over = false;
                    CloseGameOver();
                    Player.Wait(0.5f);
                    Player.Click("Continue/Root/ButtonDecide");
                    Player.Wait(2);
                }
                // Kept at 0 so that no game over becomes the third one, which would bring up the
                // ad popup and hold the close button.
                SaveManager.Instance.Game.AdPopupCount = 0;
                Taps(5);
            }
            var x = Body.position.x;
            foreach (var name in new[] { "MoneyGenerator", "ElectricGenerator", "GroundLightGenerator", "BuildingGenerator" })
            {
                var units = Go(name).transform.Cast<Transform>().ToList();
                // A generator's children are its pooled pieces, and at least one active piece must
                // sit more than 30 units ahead of the doll.
                Assert.Contains(units, u => u.gameObject.activeSelf && u.position.x > x + 30);
            }
            var coins = Go("MoneyGenerator").transform.Cast<Transform>();
            // No active coin may be left more than 10.5 units behind the doll. Coins at y 100 or
            // above are left out of this check.
            Assert.DoesNotContain(coins, c => c.gameObject.activeSelf && c.position.x < x - 10.5f && c.position.y < 100);
            // At least one coin has to be back in the pool, which means inactive.
            Assert.Contains(coins, c => !c.gameObject.activeSelf);
        }

        [Fact]
        public void CoinsAddTheirValueAndGoBackToThePool()
        {
            ToPlay();
            Taps(3);
            Assert.True(Game.Money > 0);
            // With nothing saved beforehand, the run's money and the total are the same.
            Assert.Equal(Game.Money, Game.TotalMoney);
            Assert.Contains("sound: Money", Screen);
            Player.Wait(1);
            Assert.Contains($"Header/TextMoney: \"{Game.Money}万円\"", Screen);
            Assert.Contains($"Header/TextTotal: \"{Game.TotalMoney}万円\"", Screen);
            var values = Go("MoneyGenerator").transform.Cast<Transform>().Select(c => c.GetComponent<SpriteRenderer>().sprite?.name).ToList();
            // Across the pooled coins, Coin1 has to be more common than Coin5, and Coin5 more
            // common than Coin10. A coin with no sprite counts as none of these.
            Assert.True(values.Count(v => v == "Coin1") > values.Count(v => v == "Coin5") && values.Count(v => v == "Coin5") > values.Count(v => v == "Coin10"));
        }
    
        [Fact]
        public void AWindGustBlowsWithItsSoundAndPushesTheSteps()
        {
            ToPlay();
            var wind = Go("Main Camera/Wind").GetComponent<BoxCollider2D>();
            var rigid = Body.GetComponent<Rigidbody2D>();
            // Taps up to eight times, and after each tap waits up to 0.35 s for the wind collider
            // to switch on. The assert passes at the tap that brings a gust.
            Assert.Contains(Enumerable.Range(0, 8), _ => { Player.Tap(); return Until(() => wind.enabled, 0.35f); });
            Assert.Contains("sound: GimmickWind", Screen);
            Assert.True(Go("Main Camera/Wind/Gust").activeSelf);
            Player.Wait(0.05f);
            var before = rigid.velocity.y;
            Player.Tap();
            var step = rigid.velocity.y - before;
            // A plain tap changes the vertical speed by 2.6 to 2.8, so a step outside that band
            // shows the wind acted on it.
            Assert.True(step < 2.6f || step > 2.81f, $"a plain step changes the speed by 2.6 to 2.8, this one {step}");
            Assert.True(Until(() => !wind.enabled, 3));
        }

        [Fact]
        public void AnElectricHazardShocksTheDollAndIsUsedUp()
        {
            ToPlay();
            Taps(1);
            var electric = Go("ElectricGenerator").transform.Cast<Transform>().First(e => e.gameObject.activeSelf);
            var rigid = Body.GetComponent<Rigidbody2D>();
            var before = rigid.velocity.y;
            // Moving the hazard onto the fore leg forces a contact. Two frames follow, so the
            // contact can be found and then handled.
            electric.position = Body.Find("LegFore").position;
            Player.Frame();
            Player.Frame();
            Assert.False(electric.gameObject.activeSelf);
            Assert.Contains("sound: GimmickElectric", Screen);
            // The shock has to raise the vertical speed by more than 1.5.
            Assert.True(rigid.velocity.y > before + 1.5f);
        }

        [Fact]
        public void FallingEndsTheRunOnceSavesTheRecordAndOpensGameOverLater()
        {
            ToPlay();
            int overs = 0;
            UniRx.ObservableExtensions.Subscribe(Game.StreamStatus, s => { if (s == GameStatus.GameOver) overs++; });
            var score = Fall();
            Assert.True(Go("EffectLightning/Lightning").activeSelf);
            Player.Wait(0.5f);
            // After 0.5 s the status has reached GameOver exactly once, and the record is already
            // saved, yet the panel is not open.
            Assert.Equal(1, overs);
            Assert.True(Game.IsNewRecord);
            Assert.Equal((score, Game.TotalMoney), (SaveManager.Instance.Game.Score, SaveManager.Instance.Game.Money));
            Assert.DoesNotContain("GameOver/Root", Screen);
            Player.Wait(0.7f);
            // The panel opens between 0.5 s and 1.2 s after the fall. By then the camera has
            // zoomed in below size 9 and the lightning effect is gone.
            Assert.Contains("GameOver/Root/ButtonClose [button]", Screen);
            Assert.True(Camera.main.orthographicSize < 9f);
            Assert.Null(Go("EffectLightning/Lightning"));
        }

        [Fact]
        public void EveryThirdGameOverShowsTheAdPopupAndHoldsTheCloseButton()
        {
            ToPlay();
            // A count of 2 makes this fall the third game over.
            SaveManager.Instance.Game.AdPopupCount = 2;
            Fall();
            Player.Wait(1.1f);
            // At 1.1 s the close button is held; by 1.9 s the 300x250 popup ad is shown, and
            // closing that popup frees the button.
            Assert.Contains("GameOver/Root/ButtonClose [button, disabled]", Screen);
            Player.Wait(0.8f);
            Assert.Contains("ad: YOUR_RECTANGLE_POPUP_AD_UNIT_ID 300x250 at (30, 256)", Screen);
            Player.Click("AdPopup/Root/ButtonClose");
            Player.Wait(0.5f);
            Assert.Contains("GameOver/Root/ButtonClose [button]", Screen);
            Assert.DoesNotContain("YOUR_RECTANGLE_POPUP_AD_UNIT_ID", Screen);
        }

        [Fact]
        public void ContinuePaysRaisesThePriceRoundedUpAndRespawnsAtTheFall()
        {
            ToPlay();
            Game.TotalMoney = 100;
            // Total money starts at 100. The first continue costs 10, which leaves 90 beyond the
            // run's own coins and raises the price to 15. The second costs 15, which leaves 75,
            // and 15 times 1.5 is 22.5, rounded up to 23.
            foreach (var (paid, price) in new[] { (90, 15), (75, 23) })
            {
                Fall(1, out var fall);
                CloseGameOver();
                Player.Wait(0.5f);
                Assert.Contains("Continue/Root/TextCountdown: \"10\"", Screen);
                Player.Wait(2);
                // The countdown starts at 10 and has dropped to 9 two seconds later.
                Assert.Contains("Continue/Root/TextCountdown: \"9\"", Screen);
                var money = Game.Money;
                Player.Click("Continue/Root/ButtonDecide");
                Player.Wait(2);
                Assert.Equal((paid, price), (Game.TotalMoney - money, Value(Game.StreamContinueMoney)));
                // The doll respawns at height 3, within 0.2 of the x where it fell, and a tap
                // still carries it onward.
                Assert.Equal(3, Body.position.y);
                Assert.InRange(Body.position.x, fall.x - 0.2f, fall.x + 0.2f);
                Taps(1);
                Assert.True(Body.position.x > fall.x);
            }
        }

        [Fact]
        public void WithoutTheCoinsOrAfterTheCountdownTheFlowGoesOnToTheResult()
        {
            ToPlay();
            // With no money for the continue price, the flow skips the continue panel and goes to
            // the result.
            Fall();
            ToResultFlow();
            Player.Wait(0.5f);
            Assert.DoesNotContain("Continue/Root", Screen);
            Assert.Contains("Result/Root/ButtonDecide [button]", Screen);
            Player.Click("Result/Root/ButtonDecide");
            Player.Wait(1.5f);
            Game.TotalMoney = 100;
            Fall();
            CloseGameOver();
            // With money this time, the test ignores the continue offer. The 23 s wait outlasts
            // the countdown, which the test above sees drop by one in 2 s, so the result opens
            // anyway.
            Player.Wait(23);
            Assert.DoesNotContain("Continue/Root", Screen);
            Assert.Contains("Result/Root/ButtonDecide [button]", Screen);
        }

        [Fact]
        public void TheResultCountsUpThenRetriesOrReturnsToTheTitle()
        {
            ToPlay();
            var score = Fall();
            ToResultFlow();
            var panel = Go("Canvas/Result/Root/Panel3").GetComponent<RectTransform>();
            Assert.Contains("Result/Root/Panel1/TextScore: \"0m\"", Screen);
            // Panel3 starts off to the side at x 1080 and has slid to 0 by 1.8 s, while the score
            // counts up from 0 to the final score.
            Assert.Equal(1080, panel.anchoredPosition.x);
            Player.Wait(1.8f);
            Assert.Contains($"Result/Root/Panel1/TextScore: \"{score}m\"", Screen);
            Assert.Contains($"Result/Root/Panel2/TextHighScore: \"{score}m\"", Screen);
            Assert.Equal(0, panel.anchoredPosition.x);
            Assert.DoesNotContain("[Hud]", Screen);
            Player.Click("Result/Root/ButtonDecide");
            Player.Wait(1.5f);
            Assert.Equal(0, Game.Score);
            Assert.Contains("[Hud]", Screen);
            Taps(1);
            Assert.True(Game.Score > 0);
            Fall();
            CloseGameOver();
            Player.Wait(1);
            Player.Click("Result/Root/Footer/ButtonTop");
            Player.Wait(0.3f);
            // At 0.3 s the fade is black but the score has not been reset yet. It only returns to
            // 0 once the title is back.
            Assert.Contains("fade: black", Screen);
            Assert.NotEqual(0, Game.Score);
            Player.Wait(1);
            Assert.Equal(0, Game.Score);
            Assert.Contains("Top/Root/ButtonDecide [button]", Screen);
            Assert.Contains("sound: Top (loop)", Screen);
        }

        [Fact]
        public void TheSoundButtonMutesWithItsIconAndIsSaved()
        {
            Start();
            Player.Wait(1);
            Assert.Contains("Footer/ButtonSound: <Sound on>", Screen);
            Player.Click("Hud/Footer/ButtonSound");
            Assert.Contains("sound: Top (loop) (muted)", Screen);
            Assert.Contains("Footer/ButtonSound: <Sound off>", Screen);
            // Starting again reloads the save, so the mute and its icon must survive the restart.
            Start();
            Player.Wait(1);
            Assert.Contains("sound: Top (loop) (muted)", Screen);
            Assert.Contains("Footer/ButtonSound: <Sound off>", Screen);
        }

        [Fact]
        public void SuspendingDuringPlayPausesUntilClosed()
        {
            ToPlay();
            Taps(1);
            Player.ApplicationPause(true);
            Assert.Contains("Pause/Root/ButtonClose [button]", Screen);
            // Suspending pauses the game by setting timeScale to 0. Resuming the app does not
            // unpause it, so the doll stays where it was until the pause panel is closed.
            Assert.Equal(0, Time.timeScale);
            var x = Body.position.x;
            Player.ApplicationPause(false);
            Player.Wait(1);
            Assert.Equal(x, Body.position.x);
            Player.Click("Pause/Root/ButtonClose");
            Assert.Equal(1, Time.timeScale);
            Assert.DoesNotContain("Pause/Root", Screen);
        }

        [Fact]
        public void ProgressSurvivesARestartInAnEncryptedFile()
        {
            ToPlay();
            Fall();
            var (high, money) = (Game.HighScore, Game.TotalMoney);
            // The save file must not contain the word Score as readable UTF-8 text. Restarting
            // must still bring back the high score and the total.
            Assert.DoesNotContain("Score", System.Text.Encoding.UTF8.GetString(System.IO.File.ReadAllBytes(System.IO.Path.Combine(Data, "save.dat"))));
            Start();
            Player.Wait(1);
            Assert.Equal((high, money), (Game.HighScore, Game.TotalMoney));
        }

        [Fact]
        public void AMissingSaveFileStartsFromDefaultsAndIsWritten()
        {
            Start();
            // Without a save file, the defaults are character 0 released, a fresh non-empty Guid
            // and sound on. The file exists within 1 s.
            Assert.Equal(new[] { 0 }, SaveManager.Instance.Game.CharacterReleaseId);
            Assert.NotEmpty(SaveManager.Instance.Game.Guid);
            Assert.True(SaveManager.Instance.Config.IsSound);
            Player.Wait(1);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Data, "save.dat")));
        }
    }
}
