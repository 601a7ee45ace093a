/*
 * Drives the Sample scene and checks its UI chain from end to end. It covers the timed fades, the
 * score counter in the first popup, the callbacks of the second popup and the pooled particle. It
 * also covers the fill screens with their ad toggles and slide-ins, and the swipe and drag
 * sprites. Each test starts from the scene the constructor loads. The tests assert on the screen
 * text dump, on the printed log and on object positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Scene 2 Sample, started on its own as `dotnet run --project example -- Sample` does.</summary>
    public class SampleTests : World
    {
        /// <summary>
        /// Waits 0.1 s after starting, so each test begins after the scene's first frames have run.
        /// </summary>
        public SampleTests() { Start("Sample"); Player.Wait(0.1f); }

        /// <summary>
        /// A log line must match whole, after the "[log] " prefix, so a partial message never
        /// counts.
        /// </summary>
        static bool Logged(string line) => Player.Printed.Contains("[log] " + line);
        static RectTransform Root(string screen) => GameObject.Find("Canvas/" + screen + "/Root").GetComponent<RectTransform>();
        /// <summary>
        /// First() throws if no screen line names TextScore, so the score popup must be showing
        /// when this is called.
        /// </summary>
        static string Score() => Player.ScreenText().Split('\n').First(l => l.Contains("TextScore")).Trim();

        [Fact]
        public void SampleUiChainsTheFadesCountsInPopup1AnswersPopup2AndPoolsTheParticle()
        {
            Player.Click("ButtonFade");
            // The waits add up: the fade is black at 0.5 s, white at 1.5 s, and has no fade line
            // left by 3.1 s.
            Player.Wait(0.5f);
            Assert.Contains("fade: black", Player.ScreenText());
            Player.Wait(1f);
            Assert.Contains("fade: white", Player.ScreenText());
            Player.Wait(1.6f);
            Assert.DoesNotContain("fade:", Player.ScreenText());

            Player.Click("ButtonPopup");
            Player.Wait(0.5f);
            // The score read 0.5 s after the popup opens must differ a second later, which shows
            // that the popup is still counting.
            var before = Score();
            Player.Wait(1f);
            Assert.NotEqual(before, Score());

            Player.Click("SamplePopup1/Root/ButtonClose");
            Player.Click("ButtonShare");
            Player.Wait(0.4f);
            Player.Click("SamplePopup2/Root/ButtonDecide");
            Player.Wait(0.4f);
            // Decide on the second popup must fire its decide and close callbacks but never its
            // cancel callback.
            Assert.True(Logged("ShowSamplePopup2 decide") && Logged("ShowSamplePopup2 close") && !Logged("ShowSamplePopup2 cancel"));

            Player.Click("ButtonPooler");
            // GetComponentInChildren skips inactive objects. So the particle reads as present
            // right after the click and as null once the pool has taken it back 1.5 s later.
            Assert.NotNull(GameObject.Find("SampleUI").GetComponentInChildren<ParticleSystem>());
            Player.Wait(1.5f);
            Assert.Null(GameObject.Find("SampleUI").GetComponentInChildren<ParticleSystem>());
        }

        [Fact]
        public void FillScreensToggleAdsSlideInAndAnswerTheAlert()
        {
            Player.Click("ButtonSampleFill1");
            Player.Wait(0.4f);
            Player.Click("ButtonAdBanner");
            Player.Click("ButtonAdRectangle");
            // The banner and rectangle toggles are clicked back to back, and the banner must
            // already be shown before any wait.
            Assert.Contains("BANNER", Player.ScreenText());
            Player.Wait(0.4f);
            Player.Click("ButtonAdBanner");
            Player.Click("ButtonAdPopup");
            var shown = Player.ScreenText();
            // A second banner click hides the banner, while the ad popup shows its rectangle and
            // its own close button.
            Assert.True(!shown.Contains("BANNER") && shown.Contains("RECTANGLE_POPUP") && shown.Contains("SamplePopupAd/Root/ButtonClose"));
            Player.Click("SamplePopupAd/Root/ButtonClose");
            Assert.DoesNotContain("RECTANGLE_POPUP", Player.ScreenText());

            Player.Click("ButtonSampleFill2");
            // Mid-slide, the root's x lies strictly between 1 and 1079, so it is still moving.
            // After 0.2 s more it has settled at exactly 0.
            Assert.InRange(Root("SampleFill2").anchoredPosition.x, 1f, 1079f);
            Player.Wait(0.2f);
            Assert.Equal(0f, Root("SampleFill2").anchoredPosition.x);
            // The info texts on Fill2 report dpi 3 and a native 360 by 640 screen.
            Assert.Contains("TextDpi: \"dpi:3\"", Player.ScreenText());
            Assert.Contains("TextScreen: \"native\\nw:360\\nh:640\"", Player.ScreenText());
            Player.Click("ButtonAlert");
            Player.Click("ButtonReview");
            Assert.True(Logged("CallbackAlert decide"));
            Assert.Contains("[phone] store review page of app YOUR_APP_STORE_ID", Player.Printed);

            Player.Click("ButtonSampleFill3");
            // Fill3 slides in vertically in the same way, with y strictly between 1 and 1919, and
            // it rests at 0 after 0.3 s.
            Assert.InRange(Root("SampleFill3").anchoredPosition.y, 1f, 1919f);
            Player.Wait(0.3f);
            Assert.Equal(0f, Root("SampleFill3").anchoredPosition.y);
        }

        [Fact]
        public void SwipeSendsTheSpriteToThatEdgeAndDragCarriesTheOtherByItsGrabPoint()
        {
            var swipe = GameObject.Find("SwipeSprite").transform;
            // A swipe to the right from screen centre sends the sprite to (4.4, 4). The next
            // swipe, towards a larger y, keeps x and moves y to 8.6.
            Player.Swipe(540, 960, 1000, 960);
            Player.Wait(0.6f);
            Assert.Equal((4.4f, 4f), (swipe.position.x, swipe.position.y));
            Player.Swipe(540, 960, 540, 1500);
            Player.Wait(0.6f);
            Assert.Equal((4.4f, 8.6f), (swipe.position.x, swipe.position.y));

            // Grabbed 0.4 left of and 0.4 above its centre (0, -4), carried 3 right and 3 down.
            Player.Drag(500, 600, 800, 300);
            // The centre should end near 0 + 3 = 3, and the lower bound allows it to fall a little
            // short.
            Assert.InRange(GameObject.Find("DragSprite").transform.position.x, 2.8f, 3.01f);
            Assert.True(Logged("OnTouchDown DragSprite") && Logged("OnDragEnd DragSprite"));
            Player.Printed.Clear();
            // A tap away from the sprite's drop point logs nothing, while a tap at the drop point
            // (800, 300) hits it.
            Player.Tap(540, 560);
            Assert.Empty(Player.Printed);
            Player.Tap(800, 300);
            Assert.True(Logged("OnTouchDown DragSprite") && Logged("OnTouchUp DragSprite"));
        }
    }
}
