/*
 * Exercises the features that reach the backend or the device. These are ranking entry, posting,
 * listing and refetch timing, the play counter, the review prompt, the reward video, the store,
 * sharing, local reminders, and ad loading and retries. Seed fills the backend: its first argument
 * becomes the play count, and each row is a name, a score, an invalid flag and a user id. The
 * flags FailSaves, FailQueries, StandInCancel and FailingUnit make the matching calls fail or
 * cancel, so that the retry and error paths run. Assertions read the Backend JSON, the save data,
 * the screen dump and the printed log.
 */
using System.Linq;
using NCMB;
using UnityEngine;
using UnityGame.App;
using UnityGame.Ad;
using Xunit;
using Text = UnityEngine.UI.Text;

namespace Tests
{
    /// <summary>What runs through the services: ranking, review, reward video, store, share, notifications, ads.</summary>
    public class ServiceTests : World
    {
        [Fact]
        public void ARecordThatRanksInIsEnteredAndPosted()
        {
            // This run's score lands between the seeded 500 and 60, so the expected rank is 2.
            Seed(41, ("Ann", 500, false, "u1"), ("Bob", 60, false, "u2"));
            ToPlay();
            Fall(4);
            ToResultFlow();
            Player.Wait(0.5f);
            Assert.Contains("RankingRegistered/Root/TextRank: \"Rank 2\"", Screen);
            Assert.Contains("RankingRegistered/Root/ButtonDecide [button, disabled]", Screen);
            // Decide stays disabled until a name is typed, and clearing the field disables it
            // again.
            Player.Type("InputField", "Zed");
            Player.Type("InputField", "");
            Assert.Contains("RankingRegistered/Root/ButtonDecide [button, disabled]", Screen);
            Player.Type("InputField", "Zed");
            // A failed save, and then a failed query, each leave Decide enabled so the player can
            // try again.
            NCMBStandIn.FailSaves = true;
            Player.Click("RankingRegistered/Root/ButtonDecide");
            Player.Wait(0.5f);
            Assert.Contains("RankingRegistered/Root/ButtonDecide [button]", Screen);
            NCMBStandIn.FailSaves = false;
            NCMBStandIn.FailQueries = true;
            Player.Click("RankingRegistered/Root/ButtonDecide");
            Player.Wait(0.5f);
            Assert.Contains("RankingRegistered/Root/ButtonDecide [button]", Screen);
            NCMBStandIn.FailQueries = false;
            // Once both calls succeed, the new row is listed and the name is saved locally. The
            // backend also holds exactly one row for this player's Guid, carrying the high score.
            Player.Click("RankingRegistered/Root/ButtonDecide");
            Player.Wait(0.5f);
            Assert.Contains("Content/RankingElement(Clone)/TextName: \"Zed\"", Screen);
            Assert.Equal("Zed", SaveManager.Instance.Game.Name);
            var mine = Backend["Ranking"].AsArray().Where(r => (string)r["UserId"] == SaveManager.Instance.Game.Guid).ToList();
            Assert.Equal(("Zed", Game.HighScore), ((string)Assert.Single(mine)["Name"], (int)mine[0]["Score"]));
            Player.Click("Ranking/Root/ButtonClose");
            Player.Wait(1);
            // Closing the ranking returns to the Result screen.
            Assert.Contains("Result/Root/ButtonDecide [button]", Screen);
        }

        [Fact]
        public void ASavedNameIsFilledInAndThePlayerKeepsOneRow()
        {
            Start();
            var save = SaveManager.Instance.Game;
            save.Name = "Zed";
            // The player's own row already exists with score 20. Posting must update that row
            // rather than add a second one.
            Seed(41, ("Ann", 500, false, "u1"), ("Zed", 20, false, save.Guid));
            Player.Wait(1);
            Player.Click("Top/Root/ButtonDecide");
            Player.Wait(0.5f);
            Player.Click("Tutorial/Root/ButtonClose");
            Fall(3);
            ToResultFlow();
            Player.Wait(0.5f);
            // The saved name is prefilled in the input field.
            Assert.Contains("RankingRegistered/Root/InputField [input \"Zed\"]", Screen);
            Player.Click("RankingRegistered/Root/ButtonDecide");
            Player.Wait(0.5f);
            var mine = Backend["Ranking"].AsArray().Where(r => (string)r["UserId"] == save.Guid);
            Assert.Equal(Game.HighScore, (int)Assert.Single(mine)["Score"]);
        }

        [Fact]
        public void APlayerFlaggedInvalidIsOnlyAddedLocally()
        {
            Start();
            var guid = SaveManager.Instance.Game.Guid;
            Seed(41, ("Ann", 500, false, "u1"), ("Me", 1, true, guid));
            Player.Wait(1);
            // The seeded invalid flag on the player's row has been loaded into IsHack by the time
            // a second has passed.
            Assert.True(SaveManager.Instance.Game.IsHack);
            // PostRanking still reports success but leaves the backend JSON unchanged. The player
            // is only inserted into the local list, after the row with 500 points.
            var before = Backend.ToJsonString();
            var rank = UIManager.Instance.Ranking;
            var posted = false;
            rank.PostRanking(new PlayRecorderData { Name = "Me", Score = 99, Guid = guid }, () => posted = true, () => { });
            Player.Wait(0.1f);
            Assert.True(posted);
            Assert.Equal(before, Backend.ToJsonString());
            Assert.Equal(new[] { "Ann", "Me" }, rank.RankingList.Select(r => r.Name));
        }

        [Fact]
        public void TheRankingListsTheTop200ByScoreWithTheFirstInYellow()
        {
            // 205 valid rows with scores 1 to 205 are seeded, plus one flagged row holding the
            // highest score.
            Seed(41, Enumerable.Range(1, 205).Select(i => ("P" + i, i, false, "u" + i)).Append(("Cheat", 9999, true, "x")).ToArray());
            Start();
            Player.Wait(1);
            Player.Click("Top/Root/ButtonRanking");
            Player.Wait(1);
            var rows = Go("Canvas/Ranking/Root/Content").transform.Cast<Transform>().ToList();
            // Only the top 200 valid rows are listed and the flagged row is left out. The last row
            // is therefore rank 200 with score 205 − 199 = 6.
            Assert.Equal(200, rows.Count);
            Assert.Equal(("1", "P205", "205m"), Row(rows[0]));
            Assert.Equal(("200", "P6", "6m"), Row(rows[199]));
            // Only the first row's name is yellow, and the rest are white.
            Assert.Equal(Color.yellow, rows[0].Find("TextName").GetComponent<Text>().color);
            Assert.Equal(Color.white, rows[1].Find("TextName").GetComponent<Text>().color);
        }

        [Fact]
        public void TheRankingScreenFetchesAgainOnceTenMinutesHavePassed()
        {
            Seed(41, ("Ann", 500, false, "a"));
            Start();
            Player.Wait(1);
            var names = new System.Collections.Generic.List<string>();
            // The list is opened at once and then a second later, and both times it shows the
            // cached list, although the backend gained a row in between. Only after 601 s more,
            // past ten minutes, is the list fetched again, which shows the new top row.
            foreach (var wait in new[] { 0, 1, 601 })
            {
                Player.Wait(wait);
                Player.Click("Top/Root/ButtonRanking");
                Player.Wait(1);
                names.Add(string.Join(",", Go("Canvas/Ranking/Root/Content").transform.Cast<Transform>().Select(r => Row(r).Item2)));
                Player.Click("Ranking/Root/ButtonClose");
                Seed(41, ("Ann", 500, false, "a"), ("Bob", 900, false, "b"));
            }
            Assert.Equal(new[] { "Ann", "Ann", "Bob,Ann" }, names);
        }

        static (string, string, string) Row(Transform row) =>
            (row.Find("TextRank").GetComponent<Text>().text, row.Find("TextName").GetComponent<Text>().text, row.Find("TextScore").GetComponent<Text>().text);

        [Fact]
        public void RankIsBelowTheLastBeatenAndTheListIsRefetchedAfterTenMinutes()
        {
            Seed(41);
            Start("Test");
            var rank = new Ranking();
            // With no rows in the backend, no score counts as ranking in, whether asked before or
            // after the first fetch has had time to finish.
            Assert.False(rank.IsRankin(10));
            Player.Wait(0.1f);
            Assert.False(rank.IsRankin(10));
            // Against 300, 200 and 100, a score of 10 beats nothing and goes below C at 4. 200
            // only ties B, so it goes below B at 3. 201 beats B and takes 2.
            Seed(41, ("A", 300, false, "a"), ("B", 200, false, "b"), ("C", 100, false, "c"));
            Player.Wait(0.1f);
            Assert.True(rank.IsRankin(10));
            Assert.Equal(4, rank.Rank);
            Assert.True(rank.IsRankin(200));
            Assert.Equal(3, rank.Rank);
            Assert.True(rank.IsRankin(201));
            Assert.Equal(2, rank.Rank);
            // 200 rows are seeded, but a fetch made at once keeps the 3 cached rows. A fetch after
            // 600 s replaces them with all 200.
            Seed(41, Enumerable.Range(1, 200).Select(i => ("P" + i, i * 10, false, "u" + i)).ToArray());
            rank.FetchTopRanker();
            Player.Wait(0.1f);
            Assert.Equal(3, rank.RankingList.Count);
            Player.Wait(600);
            rank.FetchTopRanker();
            Player.Wait(0.1f);
            Assert.Equal(200, rank.RankingList.Count);
            // The lowest listed score is now 10. A score of 10 only ties it and falls out at 201,
            // while 11 beats it and takes rank 200.
            Assert.False(rank.IsRankin(10));
            Assert.Equal(201, rank.Rank);
            Assert.True(rank.IsRankin(11));
            Assert.Equal(200, rank.Rank);
        }

        [Fact]
        public void ThePlayCountIsSentOnceAtFirstThenInBatchesOfFive()
        {
            Seed(41);
            Start("Test");
            var rank = new Ranking();
            var count = new System.Collections.Generic.List<int>();
            for (int i = 0; i < 6; i++)
            {
                // The first call adds one play to the server count at once (41 → 42). Later plays
                // are held locally until five have built up and are sent on the sixth call (42 + 5
                // = 47), which resets the local interval count to 0.
                rank.FetchPlayerNum(true);
                Player.Wait(0.1f);
                count.Add((int)Backend["PlayCount"][0]["Count"]);
            }
            Assert.Equal(new[] { 42, 42, 42, 42, 42, 47 }, count);
            Assert.Equal(47, rank.PlayerNum);
            Assert.Equal(0, SaveManager.Instance.Game.IntervalCommunicationPlayNum);
        }

        [Fact]
        public void TheReviewPromptShowsOnTheChosenResultAndOpensTheStore()
        {
            ToPlay();
            // Setting ReviewCount to 2 before the fall makes this result show the review prompt.
            // The next run goes straight to Result.
            SaveManager.Instance.Config.ReviewCount = 2;
            Fall();
            ToResultFlow();
            Player.Wait(0.5f);
            Assert.Contains("Review/Root/TextTitle: \"Do you enjoy the game?\"", Screen);
            // Positive swaps the title for thanks and removes the choice buttons. The review
            // button then opens the store page for the iOS app id.
            Player.Click("Review/Root/ButtonPositive");
            Assert.Contains("Review/Root/TextTitle: \"Thank you!\"", Screen);
            Assert.DoesNotContain("ButtonPositive", Screen);
            Player.Click("Review/Root/ButtonReview");
            Assert.Contains("[phone] store review page of app YOUR_IOS_APP_ID", Player.Printed);
            Player.Wait(1);
            Assert.Contains("Result/Root/ButtonDecide [button]", Screen);
            Player.Click("Result/Root/ButtonDecide");
            Player.Wait(1);
            Fall();
            ToResultFlow();
            Player.Wait(0.5f);
            Assert.Contains("Result/Root/ButtonDecide [button]", Screen);
        }

        [Fact]
        public void TheReviewFeedbackPageOpensTheForm()
        {
            ToPlay();
            SaveManager.Instance.Config.ReviewCount = 2;
            Fall();
            ToResultFlow();
            Player.Wait(0.5f);
            // Negative swaps the title for an apology, and the form button then opens the feedback
            // form in the browser.
            Player.Click("Review/Root/ButtonNegative");
            Assert.Contains("Review/Root/TextTitle: \"Sorry to hear that.\"", Screen);
            Player.Click("Review/Root/ButtonForm");
            Assert.Contains("[browser] open https://example.com/feedback-form", Player.Printed);
        }

        [Fact]
        public void AWatchedVideoMultipliesTheRunsCoinsOnce()
        {
            ToPlay();
            Fall(3);
            Player.Wait(1.2f);
            Assert.Contains("GameOver/Root/ButtonVideo [button]", Screen);
            var (money, total) = (Game.Money, Game.TotalMoney);
            // A cancelled video leaves the total unchanged, and the video button becomes clickable
            // again.
            AdstirVideoReward.StandInCancel = true;
            Player.Click("GameOver/Root/ButtonVideo");
            Player.Wait(0.5f);
            Assert.Equal(total, Game.TotalMoney);
            AdstirVideoReward.StandInCancel = false;
            Assert.True(Until(() => Screen.Contains("GameOver/Root/ButtonVideo [button]"), 1));
            Player.Click("GameOver/Root/ButtonVideo");
            Player.Wait(0.1f);
            // A watched video doubles the run's money and adds the run's money once more to both
            // the total and the save.
            Assert.Equal((money * 2, total + money), (Game.Money, Game.TotalMoney));
            Assert.Equal(total + money, SaveManager.Instance.Game.Money);
            // The money text counts up from money to twice money over the next second. The button
            // stays disabled, so the reward can be claimed only once.
            Assert.Contains($"GameOver/Root/TextMoney: \"{money}万円\"", Screen);
            Assert.Contains("GameOver/Root/ButtonVideo [button, disabled]", Screen);
            Player.Wait(1);
            Assert.Contains($"GameOver/Root/TextMoney: \"{money * 2}万円\"", Screen);
            Player.Wait(1);
            Assert.Contains("GameOver/Root/ButtonVideo [button, disabled]", Screen);
        }

        [Fact]
        public void TheStoreReleasesSelectsAndSwapsCharacters()
        {
            Start();
            Player.Wait(1);
            Player.Click("Top/Root/ButtonStore");
            Player.Wait(0.5f);
            // With no money, the release button is disabled.
            Assert.Contains("StoreItem(Clone)/TextCost: \"30万円\"", Screen);
            Assert.Contains("StoreItem(Clone)/TextCost: \"5兆円\"", Screen);
            Assert.Contains("StoreItem(Clone)/ButtonRelease [button, disabled]", Screen);
            // With 50 and a cost of 30, releasing leaves 20 and selects character 1. It also swaps
            // in that character's player object and header icon and records ids 0 and 1 as
            // released.
            Game.TotalMoney = 50;
            Player.Click("StoreItem(Clone)/ButtonRelease");
            Player.Wait(0.5f);
            Assert.Contains("StorePopup/Root/TextCost: \"Release for 30万円?\"", Screen);
            Player.Click("StorePopup/Root/ButtonDecide");
            Player.Wait(0.5f);
            Assert.Equal((20, 1), (Game.TotalMoney, Game.CharacterId));
            Assert.Equal("Red Doll(Clone)", GameObject.FindGameObjectWithTag(Tag.Player).name);
            Assert.Contains("Header/CharacterIcon: <Red Doll icon>", Screen);
            Assert.Equal(new[] { 0, 1 }, SaveManager.Instance.Game.CharacterReleaseId);
            var items = Go("Canvas/Store/Root/ScrollView/Content").transform.Cast<Transform>().ToList();
            // Clicking the first item's background selects character 0 again without spending
            // anything.
            Player.Click("Canvas/Store/Root/ScrollView/Content/StoreItem(Clone)/ButtonBg");
            Assert.Equal(0, Game.CharacterId);
            Assert.True(items[0].Find("Selected").gameObject.activeSelf);
            // The unbuyable item shows only its description. It has no decide button, and money
            // and selection stay as they were.
            Player.Click("StoreItem(Clone)/ButtonBg#3");
            Player.Wait(0.5f);
            Assert.Contains("StorePopup/Root/TextCost: \"A very special doll.\\nIt cannot be bought.\"", Screen);
            Assert.DoesNotContain("StorePopup/Root/ButtonDecide", Screen);
            Assert.Equal((20, 0), (Game.TotalMoney, Game.CharacterId));
            // After a restart, the money and the released ids come back from the save.
            Start();
            Assert.Equal(20, SaveManager.Instance.Game.Money);
            Assert.Equal(new[] { 0, 1 }, SaveManager.Instance.Game.CharacterReleaseId);
        }

        [Fact]
        public void SharingComposesATweetFromTheResultAndTheTitle()
        {
            ToPlay();
            // Fall returns the run's score, which the result tweet must quote.
            var score = Fall();
            ToResultFlow();
            Player.Wait(1);
            Player.Click("Result/Root/Footer/ButtonShare");
            // Sharing logs in first. The result tweet quotes the distance, while the top screen
            // tweets the title message.
            Assert.Contains("[Twitter] logged in as @player", Player.Printed);
            Assert.Contains($"[Twitter] tweet by @player: I walked {score}m on the beam! Doll Walk https://play.google.com/store/apps/details?id=com.example.dollwalk #DollWalk", Player.Printed);
            Player.Click("Result/Root/Footer/ButtonTop");
            Player.Wait(1.5f);
            Player.Click("Top/Root/ButtonShare");
            Assert.Contains("[Twitter] tweet by @player: Walk the beam as far as you can! Doll Walk https://play.google.com/store/apps/details?id=com.example.dollwalk #DollWalk", Player.Printed);
        }

        [Fact]
        public void SuspendingSchedulesThreeRemindersAndResumingCancelsThem()
        {
            Start();
            Player.Wait(1);
            var now = System.DateTime.Now;
            // Pausing schedules three notifications, with ids 1 to 3, about 8, 22 and 70 hours
            // ahead. Resuming clears them all.
            Player.ApplicationPause(true);
            var n = Device.Phone.Notifications;
            Assert.Equal(new[] { 1, 2, 3 }, n.Keys);
            Assert.Equal(new[] { 8.0, 22, 70 }, n.Values.Select(v => System.Math.Round((v.at - now).TotalHours)));
            Assert.Equal("The beam is waiting for you.", n[1].body);
            Assert.Equal("Doll Walk", n[3].title);
            Player.ApplicationPause(false);
            Assert.Empty(n);
        }

        [Fact]
        public void AdsShowWhereScreensAskAndAFailingBannerGivesUpAfterFourRetries()
        {
            ToPlay();
            Game.TotalMoney = 100;
            Fall();
            CloseGameOver();
            Player.Wait(0.5f);
            Assert.Contains("ad: YOUR_RECTANGLE_AD_UNIT_ID 300x250 at Bottom", Screen);
            Assert.DoesNotContain("YOUR_BANNER_AD_UNIT_ID", Screen);
            // With AdInterstitialCount set to 2, cancelling Continue shows an interstitial. After
            // it closes, a new one has already loaded.
            SaveManager.Instance.Game.AdInterstitialCount = 2;
            Player.Click("Continue/Root/ButtonCancel");
            Player.Wait(0.5f);
            Assert.Contains("[ads] interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown", Player.Printed);
            Assert.Contains("[ads] interstitial YOUR_INTERSTITIAL_AD_UNIT_ID closed", Player.Printed);
            Assert.True(Field<GoogleMobileAds.Api.InterstitialAd>(Object.FindObjectOfType<AdInterstitial>(), "_Interstitial").IsLoaded());
            // Once the interstitial unit fails to load, the next Show destroys the failed ad
            // object.
            GoogleMobileAds.Api.AdStandIn.FailingUnit = "YOUR_INTERSTITIAL_AD_UNIT_ID";
            AdInterstitial.Show();
            Player.Wait(0.1f);
            var failed = Field<GoogleMobileAds.Api.InterstitialAd>(Object.FindObjectOfType<AdInterstitial>(), "_Interstitial");
            AdInterstitial.Show();
            Assert.True(Field<bool>(failed, "_Destroyed"));

            Start();
            Player.Wait(1);
            Assert.Contains("ad: YOUR_BANNER_AD_UNIT_ID", Screen);
            // After the banner unit starts failing, the banner load is tried five times in all,
            // the first try plus four retries. It then gives up and shows no banner.
            GoogleMobileAds.Api.AdStandIn.FailingUnit = "YOUR_BANNER_AD_UNIT_ID";
            AdBanner.Hide();
            Player.Wait(0.5f);
            Assert.Equal(5, Player.Printed.Count(l => l == "[ads] YOUR_BANNER_AD_UNIT_ID: load failed"));
            Assert.DoesNotContain("YOUR_BANNER_AD_UNIT_ID", Screen);
        }
    }
}
