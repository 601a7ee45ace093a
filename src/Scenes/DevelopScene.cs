using UnityEngine;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.App.Develop;
using UnityGame.App.UI;
using static UnityGame.Scenes.SceneKit;

namespace UnityGame.Scenes
{
	/// <summary>
	/// シーン3 Develop: 開発用ツール
	/// ProgressTest plays at once; StageTestDoll stands in for the doll as the Player and walks
	/// forward, so the camera follows and the stage generators place the stage ahead;
	/// ButtonReset swaps it for a doll; NCMBTest posts a random score through RankingRegistered.
	/// No distance Score here, so the test score that ProgressTest writes stays on the HUD. DevelopSystem
	/// destroys itself in Awake in this build.
	/// </summary>
	public static class DevelopScene
	{
		public static void Build()
		{
			var stage = Data<DataStage>("DataStage");
			InitScene.Managers();
			Node("UIManager", null, typeof(UIManager));
			Node("TextData", null, typeof(TextData)).GetComponent<TextData>().Set("_Json", Resources.Load<TextAsset>("Text"));
			Node("ProgressTest", null, typeof(ProgressTest));
			Node("DevelopSystem", null, typeof(UnityGame.Develop.DevelopSystem));

			var doll = Node("StageTestDoll", null, typeof(SpriteRenderer), typeof(StageTestDoll));
			doll.tag = Tag.Player;
			doll.GetComponent<SpriteRenderer>().sprite = Blank("StageTestDoll", 80, 140);
			var camera = Node("Main Camera", null, typeof(UnityEngine.Camera), typeof(CameraFollow));
			camera.tag = "MainCamera";
			camera.GetComponent<UnityEngine.Camera>().orthographicSize = 9.6f;
			GameScene.Generators(stage);

			var recorder = Node("PlayRecorder", null, typeof(PlayRecorder));
			var canvas = GameScene.Canvas("Canvas");
			Button("ButtonReset", canvas, "Reset", -300, -800).gameObject.AddComponent<ButtonReset>()
				.Set("_Prefab", GameScene.Doll("Doll", Data<DataDoll>("DataDoll")));
			Button("ButtonRegistered", canvas, "Ranking", 300, -800);
			Node("NCMBTest", null, typeof(NCMBTest)).GetComponent<NCMBTest>().Set("_PlayRecorder", recorder);
			Registered(canvas, recorder);
			GameScene.Hud(GameScene.Characters(Data<DataDoll>("DataDoll")));

			Node("GameController", null, typeof(GameController)).GetComponent<GameController>().Set("_Data", Data<DataGame>("DataGame"));
		}

		/// <summary> ランキング登録画面: name entry, rank, and Send </summary>
		static void Registered(Transform canvas, GameObject recorder)
		{
			var (registered, root) = GameScene.Screen<RankingRegistered>(canvas);
			Label("TextTitle", root, "Ranking entry", 0, 500);
			var rank = Label("TextRank", root, "", 0, 300);
			var input = Ui("InputField", root, 0, 100, typeof(Image), typeof(InputField)).GetComponent<InputField>();
			var send = Button("ButtonDecide", root, "Send", 0, -200);
			send.interactable = false;
			registered.Set("_PlayRecorder", recorder).Set("_InputField", input).Set("_TextRank", rank).Set("_BtnSend", send);
		}
	}
}
