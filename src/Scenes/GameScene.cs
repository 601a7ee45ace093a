/*
 * Builds the Game scene from code. It fetches the game, stage, doll and ad data through Data, then
 * creates each object and hands each component its references through Set calls keyed by field
 * name. Build runs the helpers in a fixed order. Several helpers are internal or public, so
 * DevelopScene can reuse the doll prefab, the character list, the stage generators, the canvas,
 * the screen shell and the HUD. The single DataCharacter built by Characters is passed to the doll
 * generator, the store and the HUD icon, so a change to a character's prefab or sprites reaches
 * all three.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.App.Effect;
using UnityGame.App.UI;
using UnityGame.Core;
using UnityGame.Core.Effect;
using UnityGame.Core.UI;
using UnityStandardAssets.ImageEffects;
using static UnityGame.Scenes.SceneKit;
using Gen = UnityGame.App.Generator;
using Gimmick = UnityGame.App.Gimmick;
using Text = UnityEngine.UI.Text;
using TextId = UnityGame.App.TextData.TextInGame;

namespace UnityGame.Scenes
{
	/// <summary>
	/// シーン1 Game: ステージ、人形、カメラ、UI一式
	/// Objects are named and tagged as the scripts look them up. The doll generator comes before
	/// the objects that look for the doll, and the game controller last, so every handler is
	/// subscribed when it sends Init.
	/// </summary>
	public static class GameScene
	{
		public static void Build()
		{
			// Each data object is fetched once here and passed down to every helper that needs it.
			var game = Data<DataGame>("DataGame");
			var stage = Data<DataStage>("DataStage");
			var doll = Data<DataDoll>("DataDoll");
			var ad = Data<DataAd>("DataAd");
			// Built before anything that takes it, so the doll generator, the screens and the HUD
			// all receive the same list with its Prefab entries already filled in.
			var characters = Characters(doll);

			// UIManager must exist before Screens runs, because Screens looks it up with
			// FindObjectOfType and the Store and Ranking buttons call it later. If it were created
			// after Screens, FindObjectOfType would return null and those clicks would fail.
			Node("UIManager", null, typeof(UIManager));
			Node("TextData", null, typeof(TextData)).GetComponent<TextData>().Set("_Json", Resources.Load<TextAsset>("Text"));
			Effects();
			// Its _Data is the character list, whose Prefab entries are the doll prefabs made in
			// Characters.
			Node("DollGenerator", null, typeof(DollGenerator)).GetComponent<DollGenerator>().Set("_Data", characters);

			Camera(game, stage);
			Stage(stage, doll);
			// PlayRecorder and Share are made before Screens because the screens take references
			// to them: the ranking entry gets the recorder, and the Top and Result screens get the
			// Share component.
			var recorder = Node("PlayRecorder", null, typeof(PlayRecorder));
			var share = Node("Share", null, typeof(Share)).GetComponent<Share>();

			Background(game);
			// Screens go on this canvas; Hud and Background each create their own separate canvas.
			var canvas = Canvas("Canvas");
			Screens(canvas, game, ad, characters, recorder, share);
			Hud(characters);

			Node("GameController", null, typeof(GameController)).GetComponent<GameController>().Set("_Data", game);
		}

		/// <summary> エフェクト管理と、そのパーティクルのプレハブ </summary>
		public static void Effects()
		{
			// A single particle prefab, registered in the manager's prefab list with a Num of 2.
			var particle = GameObject.CreatePrefab("SampleParticle", typeof(ParticleSystem), typeof(EffectParticle));
			Node("EffectManager", null, typeof(EffectManager)).GetComponent<EffectManager>()
				.Set("_Prefabs", new[] { new { Prefab = particle, Num = 2 } });
		}

		/// <summary> キャラクター: each with its doll and blank placeholder sprites </summary>
		internal static DataCharacter Characters(DataDoll doll)
		{
			// Each entry of Characteres gets its own doll prefab named after the character, plus
			// four placeholder sprites. For example, a character named A gets the sprites A store,
			// A icon, A large and A bg.
			var characters = Data<DataCharacter>("DataCharacter");
			foreach (var c in characters.Characteres)
			{
				c.Prefab = Doll(c.Name, doll);
				c.SpriteStore = Blank(c.Name + " store");
				c.SpriteStoreSmall = Blank(c.Name + " icon");
				c.SpriteStoreLarge = Blank(c.Name + " large");
				c.SpriteBg = Blank(c.Name + " bg");
			}
			return characters;
		}

		/// <summary>
		/// 人形のプレハブ: the root is the Player; the body carries the physics and the legs ride on it
		/// without gravity of their own, hinged to it.
		/// </summary>
		public static GameObject Doll(string name, DataDoll data)
		{
			// The root holds the doll's action component and IgnoreCollision, which later receives
			// both leg colliders.
			var root = GameObject.CreatePrefab(name, typeof(DollAction), typeof(IgnoreCollision));
			root.tag = Tag.Player;
			root.GetComponent<DollAction>().Set("_Asset", data);

			// The body carries the physics and the Doll tag. Its collider is 0.8 by 1.4 units
			// against an 80 by 140 pixel sprite, a 100-to-1 ratio that the legs repeat (30 by 100
			// pixels, 0.3 by 1 units).
			var body = Node("Body", root.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(DollBody), typeof(DollCoG), typeof(DollDead));
			body.tag = Tag.Doll;
			body.GetComponent<SpriteRenderer>().sprite = Blank(name + " body", 80, 140);
			body.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.4f);
			body.GetComponent<DollCoG>().Set("_Body", body.transform);

			// Builds one leg under the body and returns its collider, so the caller can hand both
			// colliders to IgnoreCollision.
			Collider2D Leg(string legName, LegType type, float x)
			{
				var leg = Node(legName, body.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(DollLeg));
				leg.tag = Tag.Doll;
				// Legs sit one unit below the body's centre, offset sideways by x: 0.2 for the
				// fore leg and -0.2 for the hidden one.
				leg.transform.localPosition = new Vector3(x, -1f, 0f);
				leg.GetComponent<SpriteRenderer>().sprite = Blank(name + " leg", 30, 100);
				leg.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 1f);
				leg.GetComponent<Rigidbody2D>().gravityScale = 0;
				var hinge = leg.GetComponent<HingeJoint2D>();
				hinge.connectedBody = body.GetComponent<Rigidbody2D>();
				// Limits and the motor are only switched on here; this method sets no limit angles
				// and no motor speed.
				hinge.useLimits = true;
				hinge.useMotor = true;
				leg.GetComponent<DollLeg>().Set("_LegType", type);
				return leg.GetComponent<BoxCollider2D>();
			}

			// The fore leg has the Right leg type and the hidden leg the Left one; they go to
			// _Collider0 and _Collider1 in that order.
			root.GetComponent<IgnoreCollision>()
				.Set("_Collider0", Leg("LegFore", LegType.Right, 0.2f))
				.Set("_Collider1", Leg("LegHide", LegType.Left, -0.2f));
			return root;
		}

		static void Camera(DataGame game, DataStage stage)
		{
			// The MainCamera tag is what Camera.main looks for.
			var go = Node("Main Camera", null, typeof(UnityEngine.Camera), typeof(CameraFollow), typeof(CameraEvent), typeof(Vortex));
			go.tag = "MainCamera";
			// An orthographic size of 9.6 is half the view height, so the view is 19.2 units tall,
			// which is 1920 divided by 100.
			go.GetComponent<UnityEngine.Camera>().orthographicSize = 9.6f;
			go.GetComponent<Vortex>().shader = Shader.Find("Hidden/Twirt");
			// In the camera states passed here, Top and Retry set position (0, 0) with Sec 0,
			// while Play, GameOver and Continue keep the position with Sec 0.5. Only GameOver
			// changes the size, from 9.6 down to 7.
			go.GetComponent<CameraEvent>()
				.Set("_DataGame", game)
				.Set("_CameraTop", new { Pos = new Vector2(0, 0), Size = 9.6f, Sec = 0f })
				.Set("_CameraPlay", new { IsKeepPos = true, Size = 9.6f, Sec = 0.5f })
				.Set("_CameraGameOver", new { IsKeepPos = true, Size = 7f, Sec = 0.5f })
				.Set("_CameraContinue", new { IsKeepPos = true, Size = 9.6f, Sec = 0.5f })
				.Set("_CameraRetry", new { Pos = new Vector2(0, 0), Size = 9.6f, Sec = 0f });

			// The wind covers the view, so a gust reaches the doll wherever it is.
			var wind = Node("Wind", go.transform, typeof(BoxCollider2D), typeof(Gimmick.Wind));
			wind.tag = Tag.Gimmick.Wind;
			// The box is 20 tall against a 19.2-unit view. At a 9:16 aspect the view is 19.2 × 9 /
			// 16 = 10.8 wide, which fits inside the box's 12 units.
			wind.GetComponent<BoxCollider2D>().size = new Vector2(12, 20);
			wind.GetComponent<BoxCollider2D>().isTrigger = true;
			var gust = Node("Gust", wind.transform, typeof(SpriteRenderer));
			gust.GetComponent<SpriteRenderer>().sprite = Blank("Gust");
			// The gust sprite starts hidden and is handed to the wind as _Renderer.
			gust.SetActive(false);
			wind.GetComponent<Gimmick.Wind>().Set("_Data", stage).Set("_Renderer", gust);
		}

		static void Stage(DataStage stage, DataDoll doll)
		{
			// Score and BuildingGoal both read the same stage data.
			Node("Score", null, typeof(App.Score)).GetComponent<App.Score>().Set("_Data", stage);
			var goal = Node("BuildingGoal", null, typeof(SpriteRenderer), typeof(BuildingGoal));
			goal.GetComponent<SpriteRenderer>().sprite = Blank("Goal", 300, 800);
			goal.GetComponent<BuildingGoal>().Set("_Data", stage);

			// DevelopScene calls Generators directly and skips the rest of Stage.
			Generators(stage);

			// The Dead-tagged strip is 30 units wide at y -6, 2.2 units below the ground generator
			// at y -3.8.
			var dead = Node("GroundCollision", null, typeof(BoxCollider2D), typeof(GroundCollision));
			dead.tag = Tag.Dead;
			dead.transform.position = new Vector3(0, -6, 0);
			dead.GetComponent<BoxCollider2D>().size = new Vector2(30, 1);

			// The title doll hangs at y 6 on a kinematic body, so gravity does not move it; only
			// its hinge motor turns it.
			var title = Node("TitleDoll", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(DollPendulum));
			title.transform.position = new Vector3(0, 6, 0);
			title.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			title.GetComponent<HingeJoint2D>().motor = new JointMotor2D { motorSpeed = 100, maxMotorTorque = 1000 };

			// The lightning effect gets the doll data and its flash sprite child.
			var lightning = Node("EffectLightning", null, typeof(EffectLightning));
			var flash = Node("Lightning", lightning.transform, typeof(SpriteRenderer));
			flash.GetComponent<SpriteRenderer>().sprite = Blank("Lightning", 200, 600);
			lightning.GetComponent<EffectLightning>().Set("_DataDoll", doll).Set("_Effect", flash);
			Node("EffectZawa", null, typeof(ParticleSystem), typeof(EffectZawa)).GetComponent<EffectZawa>().Set("_Data", stage);
		}

		/// <summary> ステージの生成: the pooled buildings, hazards, ground, lights and coins, placed ahead of the Player </summary>
		internal static void Generators(DataStage stage)
		{
			// Coin sprites are made for each DropMoney entry and named by value; for example, a
			// value of 10 gives Coin10.
			stage.DropMoney.ForEach(m => m.Sprite = Blank("Coin" + m.Value, 50, 50));
			var building = GameObject.CreatePrefab("Building", typeof(SpriteRenderer), typeof(App.Building));
			building.GetComponent<SpriteRenderer>().sprite = Blank("Building", 300, 600);
			// The last argument becomes each generator's _Num: 10 buildings, 5 electric hazards, 1
			// ground, 7 lights and 25 coins.
			Generator<Gen.Building>("BuildingGenerator", stage, building, 10);

			// The hazard is a kinematic trigger of 0.5 by 3 units, matching its 50 by 300 pixel
			// sprite at the same 100-to-1 ratio.
			var electric = GameObject.CreatePrefab("Electric", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Gimmick.Electric));
			electric.tag = Tag.Gimmick.Electric;
			electric.GetComponent<SpriteRenderer>().sprite = Blank("Electric", 50, 300);
			electric.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			electric.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 3f);
			electric.GetComponent<BoxCollider2D>().isTrigger = true;
			Generator<Gen.Electric>("ElectricGenerator", stage, electric, 5);

			var tile = GameObject.CreatePrefab("GroundTile", typeof(SpriteRenderer), typeof(App.Ground));
			// The ground generator also gets its own SpriteRenderer, added ahead of the generator
			// component.
			var ground = Generator<Gen.Ground>("GroundGenerator", stage, tile, 1, typeof(SpriteRenderer));
			ground.transform.position = new Vector3(0, -3.8f, 0);

			var light = GameObject.CreatePrefab("GroundLight", typeof(App.GroundLight));
			var lamp = Node("Lamp", light.transform, typeof(SpriteRenderer));
			lamp.GetComponent<SpriteRenderer>().sprite = Blank("Lamp", 20, 20);
			// The lamp sprite is a child of the light prefab and goes to GroundLight as
			// _Animation, with _AnimSec 0.5.
			light.GetComponent<App.GroundLight>().Set("_Animation", lamp).Set("_AnimSec", 0.5f);
			Generator<Gen.GroundLight>("GroundLightGenerator", stage, light, 7);

			var coin = GameObject.CreatePrefab("Money", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(App.Money));
			coin.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			coin.GetComponent<CircleCollider2D>().isTrigger = true;
			Generator<Gen.Money>("MoneyGenerator", stage, coin, 25);
		}

		/// <summary>
		/// Creates a root object with any extra component types first and T last, then gives T the
		/// stage data, the prefab and the count. For example, the ground call asks Node for
		/// SpriteRenderer and then Gen.Ground.
		/// </summary>
		static GameObject Generator<T>(string name, DataStage stage, GameObject prefab, int num, params System.Type[] more) where T : Gen.GeneratorBase
		{
			var go = Node(name, null, more.Concat(new[] { typeof(T) }).ToArray());
			go.GetComponent<T>().Set("_Data", stage).Set("_Prefab", prefab).Set("_Num", num);
			return go;
		}

		internal static Transform Canvas(string name, params System.Type[] more)
		{
			// Every canvas gets Canvas, CanvasScaler and CanvasAspectSetter first, then any extra
			// types. For example, Canvas("Hud", typeof(Hud)) adds Hud after those three.
			var go = Node(name, null, new[] { typeof(UnityEngine.Canvas), typeof(CanvasScaler), typeof(CanvasAspectSetter) }.Concat(more).ToArray());
			// The reference size is 1080 by 1920 portrait; a match weight of 1 is the height end
			// of the width/height blend.
			go.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
			go.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
			return go.transform;
		}

		static void Background(DataGame game)
		{
			// The background canvas carries CanvasImageEffect, which reads the game data.
			var bg = Canvas("BgCanvas", typeof(CanvasImageEffect));
			bg.GetComponent<CanvasImageEffect>().Set("_DataGame", game);
			// The haze image starts 300 above centre and gets a range of x -300 to 300, with
			// _ShowSec 2 and _FadeSec 1.
			Ui("Moya", bg, 0, 300, typeof(Image), typeof(EffectMoya)).GetComponent<EffectMoya>()
				.Set("_MinX", -300f).Set("_MaxX", 300f).Set("_ShowSec", 2f).Set("_FadeSec", 1f);
			Ui("TopLight", bg, 0, 600, typeof(Image), typeof(EffectTopLight));
		}

		/// <summary> 文言付きテキスト </summary>
		static Text Say(string name, Transform parent, TextId id, float x = 0, float y = 0)
		{
			// The label starts empty; TextSetter is given the text id to fill it.
			var text = Label(name, parent, "", x, y);
			text.gameObject.AddComponent<TextSetter>().Set("_TextInGame", id);
			return text;
		}

		/// <summary> 文言付きボタン </summary>
		static Button Btn(string name, Transform parent, TextId id, float x = 0, float y = 0)
		{
			// Button gets null as its label; Say adds the worded child named Text instead.
			var button = Button(name, parent, null, x, y);
			Say("Text", button.transform, id);
			return button;
		}

		/// <summary> 画面: クラス名のオブジェクトと、開閉される Root </summary>
		internal static (T ui, Transform root) Screen<T>(Transform canvas, bool group = true) where T : UIBase
		{
			// The screen object is named after T, so Screen<GameOver> makes GameOver with an
			// inactive Root child.
			var go = Ui(typeof(T).Name, canvas, 0, 0, typeof(T));
			var root = Ui("Root", go.transform);
			// Pause passes false, so Pause is the only screen whose Root has no CanvasGroup.
			if (group)
			{
				root.AddComponent<CanvasGroup>();
			}
			root.SetActive(false);
			return (go.GetComponent<T>(), root.transform);
		}

		static void Screens(Transform canvas, DataGame game, DataAd ad, DataCharacter characters, GameObject recorder, Share share)
		{
			// The Store and Ranking lambdas below capture this value and use it only when clicked.
			var ui = Object.FindObjectOfType<UIManager>();

			// The Top component itself is not kept. Only Store, Ranking and Share get listeners
			// here; Start is named ButtonDecide and gets no listener in this method.
			var (_, top) = Screen<Top>(canvas);
			Label("TextTitle", top, UnityEngine.Application.productName, 0, 600);
			Button("ButtonDecide", top, "Start", 0, -300);
			Ui("TotalMoney", top, 0, 400, typeof(Text), typeof(TotalMoney));
			Button("ButtonStore", top, "Store", -300, -600).onClick.AddListener(() => ui.ShowFromInspector("Store"));
			Button("ButtonRanking", top, "Ranking", 0, -600).onClick.AddListener(() => ui.ShowFromInspector("Ranking"));
			Button("ButtonShare", top, "Share", 300, -600).onClick.AddListener(share.OnTop);

			var (_, tutorial) = Screen<Tutorial>(canvas);
			Say("TextTutorial", tutorial, TextId.TutorialStart);
			Button("ButtonClose", tutorial, "OK", 0, -400);

			var (gameOver, over) = Screen<GameOver>(canvas);
			Label("TextTitle", over, "Game Over", 0, 500);
			// The video button carries an Animator, an icon at x -300 and a lock image at x 300;
			// ButtonImage gets the lock image and the button.
			var video = Btn("ButtonVideo", over, TextId.VideoDescription, 0, -200);
			video.gameObject.AddComponent<Animator>();
			var icon = Ui("Icon", video.transform, -300, 0, typeof(Image), typeof(ButtonChildImage));
			icon.GetComponent<Image>().sprite = Blank("Video");
			var locked = Ui("Lock", video.transform, 300, 0, typeof(Image));
			locked.GetComponent<Image>().sprite = Blank("Lock");
			video.gameObject.AddComponent<ButtonImage>().Set("_Image", locked.GetComponent<Image>()).Set("_Button", video);
			// These two labels go to Bonus at the end, not to GameOver, paired with the Result
			// screen's money labels.
			var overMoney = Label("TextMoney", over, "", 0, 200);
			var overTotal = Label("TextTotal", over, "", 0, 100);
			var close = Btn("ButtonClose", over, TextId.AdPopupClose, 0, -500);
			gameOver.Set("_DataAd", ad).Set("_DataGame", game).Set("_BtnClose", close);

			var (cont, contRoot) = Screen<Continue>(canvas);
			var countdown = Label("TextCountdown", contRoot, "", 0, 300);
			var cost = Label("TextCost", contRoot, "", 0, 100);
			var decide = Btn("ButtonDecide", contRoot, TextId.ContinuePositive, 0, -200);
			// The true argument includes inactive objects, so the label is found even when it is
			// inactive; ButtonChildText goes on that label's object.
			decide.GetComponentInChildren<Text>(true).gameObject.AddComponent<ButtonChildText>();
			Btn("ButtonCancel", contRoot, TextId.ContinueNegative, 0, -400);
			// The cut-in holds two Zawa images, starts inactive and reaches Continue as its
			// CanvasGroup.
			var cutin = Ui("Cutin", contRoot, 0, 0, typeof(CanvasGroup));
			Ui("Zawa1", cutin.transform, -200, 200, typeof(Image), typeof(CutinZawa));
			Ui("Zawa2", cutin.transform, 200, -200, typeof(Image), typeof(CutinZawa));
			cutin.SetActive(false);
			cont.Set("_TextCountdown", countdown).Set("_TextCost", cost).Set("_Cutin", cutin.GetComponent<CanvasGroup>());
			// The balloon is a child of the Continue object, not of Root, so an inactive Root does
			// not deactivate it; its _StartDelay is 0.5.
			Ui("Balloon", cont.transform, 0, 600, typeof(Image), typeof(Animator), typeof(Balloon)).GetComponent<Balloon>().Set("_StartDelay", 0.5f);

			var (registered, reg) = Screen<RankingRegistered>(canvas);
			Say("TextTitle", reg, TextId.InRanking, 0, 500);
			var rank = Label("TextRank", reg, "", 0, 300);
			var input = Ui("InputField", reg, 0, 100, typeof(Image), typeof(InputField)).GetComponent<InputField>();
			Say("Placeholder", input.transform, TextId.RankingName);
			var send = Btn("ButtonDecide", reg, TextId.RankingSend, 0, -200);
			// Send starts disabled and reaches RankingRegistered as _BtnSend; ButtonText gets its
			// label and the button.
			send.interactable = false;
			send.gameObject.AddComponent<ButtonText>().Set("_Text", send.GetComponentInChildren<Text>(true)).Set("_Button", send);
			registered.Set("_PlayRecorder", recorder).Set("_InputField", input).Set("_TextRank", rank).Set("_BtnSend", send);

			// The row prefab has rank, name and score labels at x -400, 0 and 400. It goes to
			// Ranking together with the Content layout transform.
			var element = GameObject.CreatePrefab("RankingElement", typeof(RectTransform));
			Label("TextRank", element.transform, "", -400);
			Label("TextName", element.transform, "", 0);
			Label("TextScore", element.transform, "", 400);
			var (ranking, rankRoot) = Screen<App.UI.Ranking>(canvas);
			Say("TextTitle", rankRoot, TextId.RankingTitle, 0, 800);
			var content = Ui("Content", rankRoot, 0, 0, typeof(VerticalLayoutGroup));
			Btn("ButtonClose", rankRoot, TextId.RankingBack, 0, -800);
			ranking.Set("_PrefabRankingElement", element).Set("_Content", content.transform);

			var (review, revRoot) = Screen<Review>(canvas);
			var title = Label("TextTitle", revRoot, "", 0, 400);
			var comment = Label("TextComment", revRoot, "", 0, 200);
			// The six buttons go in this order. Positive, Review and Form share y 0, Normal and
			// Finish share y -150, and ButtonReview and ButtonForm both use the ReviewYes wording.
			var buttons = new[]
			{
				Btn("ButtonPositive", revRoot, TextId.ReviewPositive, 0, 0), Btn("ButtonNormal", revRoot, TextId.ReviewNormal, 0, -150),
				Btn("ButtonNegative", revRoot, TextId.ReviewNegative, 0, -300), Btn("ButtonReview", revRoot, TextId.ReviewYes, 0, 0),
				Btn("ButtonForm", revRoot, TextId.ReviewYes, 0, 0), Btn("ButtonFinish", revRoot, TextId.ReviewFinish, 0, -150),
			};
			review.Set("_DataGame", game).Set("_TextTitle", title).Set("_TextComment", comment).Set("Buttons", buttons);

			var (result, resRoot) = Screen<Result>(canvas);
			Say("TextTitle", resRoot, TextId.ResultTitle, 0, 800);
			// Three panels at y 500 - i * 200, so Panel1 sits at 500, Panel2 at 300 and Panel3 at
			// 100, each with its wording. They are collected as RectTransforms.
			var panels = new[] { TextId.ResultContent1, TextId.ResultContent2, TextId.ResultContent3 }
				.Select((id, i) => { var p = Ui("Panel" + (i + 1), resRoot, 0, 500 - i * 200); Say("Text", p.transform, id); return p.GetRectTransform(); }).ToList();
			// Score, high score and money values sit at x 300 inside panels 0, 1 and 2, matching
			// ResultContent1 to ResultContent3.
			var score = Label("TextScore", panels[0], "", 300);
			var high = Label("TextHighScore", panels[1], "", 300);
			var resMoney = Label("TextMoney", panels[2], "", 300);
			var resTotal = Label("TextTotal", resRoot, "", 0, -100);
			Button("ButtonDecide", resRoot, "Retry", 0, -300);
			var footer = Ui("Footer", resRoot, 0, -800, typeof(SafeAreaSetter));
			// The footer buttons are 240 apart, at x -360, -120, 120 and 360; _Contentes gets the
			// three panels.
			result.Set("_Ad", ad).Set("_TextHighScore", high).Set("_TextScore", score)
				.Set("_BtnTop", Button("ButtonTop", footer.transform, "Top", -360))
				.Set("_BtnRanking", Button("ButtonRanking", footer.transform, "Ranking", -120))
				.Set("_BtnShare", Button("ButtonShare", footer.transform, "Share", 120))
				.Set("_BtnStore", Button("ButtonStore", footer.transform, "Store", 360))
				.Set("_Share", share).Set("_Contentes", panels);

			var (store, storeRoot) = Screen<Store>(canvas);
			Say("TextTitle", storeRoot, TextId.PurchaseTitle, 0, 800);
			Ui("TotalMoney", storeRoot, 0, 700, typeof(Text), typeof(TotalMoney));
			var scroll = Ui("ScrollView", storeRoot, 0, 0);
			// The scroll view's SafeAreaSetter gets _IsScaling true; the item list inside it is a
			// vertical layout with 10 spacing.
			scroll.AddComponent<SafeAreaSetter>().Set("_IsScaling", true);
			var list = Ui("Content", scroll.transform, 0, 0, typeof(VerticalLayoutGroup));
			list.GetComponent<VerticalLayoutGroup>().spacing = 10;
			Btn("ButtonClose", storeRoot, TextId.PurchaseBack, 0, -800);
			// StoreItem builds a new row prefab each time it is called, and the store receives it
			// as _PrefabStoreItem.
			store.Set("_Data", characters).Set("_PrefabStoreItem", StoreItem()).Set("_ScrollViewContent", list.GetRectTransform());

			var (popup, popRoot) = Screen<StorePopup>(canvas);
			var popName = Label("TextName", popRoot, "", 0, 300);
			var popCost = Label("TextCost", popRoot, "", 0, 100);
			var popImage = Ui("ImageCharacter", popRoot, 0, 500, typeof(Image)).GetComponent<Image>();
			Btn("ButtonDecide", popRoot, TextId.PurchaseYes, -200, -200);
			Btn("ButtonCancel", popRoot, TextId.PurchaseNo, 200, -200);
			Btn("ButtonClose", popRoot, TextId.StoreSpecialClose, 0, -400);
			popup.Set("_TextName", popName).Set("_TextCost", popCost).Set("_ImageCharacter", popImage);

			// The ad popup's component is not kept; it gets only a close button.
			var (_, adRoot) = Screen<AdPopup>(canvas);
			Btn("ButtonClose", adRoot, TextId.AdPopupClose, 0, -600);

			var (_, pauseRoot) = Screen<Pause>(canvas, false);
			Label("TextPause", pauseRoot, "Pause", 0, 200);
			Button("ButtonClose", pauseRoot, "Resume", 0, -200);

			// The popup backdrop is a black image at alpha 0.5, placed after all the screens on
			// the same canvas.
			var bg = Ui("PopupBg", canvas, 0, 0, typeof(PopupBg));
			Ui("Root", bg.transform, 0, 0, typeof(Image)).GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);

			// Bonus gets the money and total labels of GameOver and Result as two arrays in the
			// same order, GameOver first, plus the single video button.
			Node("Bonus", canvas, typeof(Bonus)).GetComponent<Bonus>()
				.Set("_TextMoney", new[] { overMoney, resMoney })
				.Set("_TextMoneyTotal", new[] { overTotal, resTotal })
				.Set("_BtnVideo", new[] { video });
		}

		/// <summary> ストアの1行のプレハブ </summary>
		static GameObject StoreItem()
		{
			var item = GameObject.CreatePrefab("StoreItem", typeof(RectTransform), typeof(StoreItem));
			// Each row is 900 by 200: the background button, the character at x -300, name and
			// cost at y 40 and -40, the selected mark at x 350 and the release button at x 300.
			item.GetRectTransform().sizeDelta = new Vector2(900, 200);
			var bg = Button("ButtonBg", item.transform);
			var character = Ui("ImageCharacter", item.transform, -300, 0, typeof(Image));
			var name = Label("TextName", item.transform, "", 0, 40);
			var cost = Label("TextCost", item.transform, "", 0, -40);
			var selected = Ui("Selected", item.transform, 350, 0, typeof(Image));
			selected.GetComponent<Image>().sprite = Blank("Selected");
			var release = Btn("ButtonRelease", item.transform, TextId.PurchaseRelease, 300, 0);
			item.GetComponent<StoreItem>()
				.Set("_BtnBg", bg).Set("_ImageBg", bg.GetComponent<Image>()).Set("_ImageCharacter", character.GetComponent<Image>())
				.Set("_TextName", name).Set("_TextCost", cost).Set("_Selected", selected).Set("_BtnRelease", release)
				.Set("_MaterialSilhouette", new Material(Shader.Find("Silhouette")));
			return item;
		}

		internal static void Hud(DataCharacter characters)
		{
			var hud = Canvas("Hud", typeof(Hud));
			// The header sits at y 860 and the footer at y -860, each 100 inside the 960 half
			// height of the 1920 reference.
			var header = Ui("Header", hud, 0, 860, typeof(SafeAreaSetter));
			Ui("TextScore", header.transform, -300, 0, typeof(Text), typeof(App.UI.Score));
			var money = Ui("TextMoney", header.transform, 0, 0, typeof(Text), typeof(App.UI.Money));
			// Only the money text gets a HUD tag; the score, total and icon do not.
			money.tag = Tag.Hud.Money;
			Ui("TextTotal", header.transform, 300, 0, typeof(Text), typeof(TotalMoneyHud));
			Ui("CharacterIcon", header.transform, 450, 0, typeof(Image), typeof(CharacterIcon)).GetComponent<CharacterIcon>().Set("_DataCharacter", characters);

			var footer = Ui("Footer", hud, 0, -860, typeof(AnchorFooter));
			var sound = Ui("ButtonSound", footer.transform, 400, 0, typeof(Image), typeof(UnityEngine.UI.Button), typeof(Sound));
			sound.GetComponent<Sound>().Set("_Image", sound.GetComponent<Image>())
				.Set("_SpriteOn", Blank("Sound on")).Set("_SpriteOff", Blank("Sound off"));

			// AnchorCenter receives the header and footer rects as _Rect0 and _Rect1.
			Ui("Center", hud, 0, 0, typeof(AnchorCenter)).GetComponent<AnchorCenter>()
				.Set("_Rect0", header.GetRectTransform()).Set("_Rect1", footer.GetRectTransform());
		}
	}
}
