/*
 * Plays the Develop scene end to end through the test base's Player. It seeds the ranking file
 * under Data, starts the scene by name, advances game time and reads the screen as text. It then
 * checks the money counters, where the doll stands against the camera and the ground, the reset
 * button, and the ranking entry that the decide button writes back to the same file.
 */
using System.IO;
using UnityEngine;
using UnityGame.App;
using Xunit;

namespace Tests
{
    /// <summary>Scene 3 Develop, started on its own as `dotnet run --project example -- Develop` does.</summary>
    public class DevelopTests : World
    {
        [Fact]
        public void ToolsPlayAtOnceWriteTestFiguresRunTheStageSwapTheDollAndRegisterARandomScore()
        {
            // One ranked row of score 0, so any random score of 1 to 99 ranks in.
            Directory.CreateDirectory(Data);
            File.WriteAllText(Path.Combine(Data, "ncmb.json"), "{\"Ranking\":[{\"objectId\":\"seed\",\"Score\":0,\"Name\":\"Seed\",\"Invalid\":false,\"UserId\":\"seed\"}]}");
            Start("Develop");
            Player.Wait(2.5f);
            Assert.Contains($"TextMoney: \"0{TextData.MoneyUnit}\"", Player.ScreenText());
            Player.Wait(1.5f);
            var screen = Player.ScreenText();
            Assert.Contains($"TextMoney: \"100{TextData.MoneyUnit}\"", screen);
            Assert.Contains($"TextTotal: \"200{TextData.MoneyUnit}\"", screen);
            Assert.DoesNotContain($"TextScore: \"0{TextData.ScoreUnit}\"", screen);
            Assert.Contains("Header/CharacterIcon: <Doll icon>", screen);

            var doll = GameObject.FindGameObjectWithTag(Tag.Player);
            Assert.InRange(doll.transform.position.x, 3.5f, 4.5f);
            Assert.Equal(doll.transform.position.x, GameObject.Find("Main Camera").transform.position.x);
            // The third argument is a decimal precision, so the ground sprite's width must equal
            // the doll's x plus 60 to three places; for example, a doll at x 4.2 needs a width of
            // 64.2.
            Assert.Equal(doll.transform.position.x + 60, GameObject.Find("GroundGenerator").GetComponent<SpriteRenderer>().size.x, 3);

            Player.Click("ButtonReset");
            // Looked up again after ButtonReset, because the reset doll is what gets checked: it
            // must carry DollAction and stand at (0, -1, 0), while the StageTestDoll object must
            // be gone.
            doll = GameObject.FindGameObjectWithTag(Tag.Player);
            Assert.True(doll.GetComponent<DollAction>() != null && doll.transform.position == new Vector3(0, -1, 0));
            Assert.Null(GameObject.Find("StageTestDoll"));

            Player.Click("ButtonRegistered");
            Player.Wait(0.4f);
            // Before a name has been typed, the dialog's decide button is listed as disabled.
            Assert.Contains("RankingRegistered/Root/ButtonDecide [button, disabled]", Player.ScreenText());
            Player.Type("InputField", "Dev");
            Player.Click("RankingRegistered/Root/ButtonDecide");
            Player.Wait(0.2f);
            // Success is read back from the ranking file itself: the typed name must show up there
            // as a Name value.
            Assert.Contains("\"Name\": \"Dev\"", File.ReadAllText(Path.Combine(Data, "ncmb.json")));
        }
    }
}
