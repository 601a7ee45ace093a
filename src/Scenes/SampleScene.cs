/*
 * Composes the Sample scene in code through SceneKit. Build first builds the kept managers, then
 * the UIManager and SampleUI objects and the effects. It goes on to a camera with two touch
 * sprites, a canvas of test buttons wired to SampleUI's handlers and to
 * UIManager.ShowFromInspector, and the sample screens and popups. Last comes a GameController
 * given the DataGame asset. Sprites and Screens are steps of Build, and Screens needs the canvas
 * and the SampleUI object that Build has already made.
 */
using UnityEngine;
using UnityGame.App;
using UnityGame.App.Sample;
using UnityGame.Core.UI;
using UnityGame.Touch;
using static UnityGame.Scenes.SceneKit;

namespace UnityGame.Scenes
{
	/// <summary>
	/// シーン2 Sample: SampleUI のテストボタン、サンプル画面、スワイプとドラッグのスプライト
	/// Started on its own, so it builds the kept managers, and a GameController for UIManager to
	/// listen to.
	/// </summary>
	public static class SampleScene
	{
		public static void Build()
		{
			InitScene.Managers();
			var ui = Node("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
			var sample = Node("SampleUI", null, typeof(SampleUI));
			GameScene.Effects();

			var camera = Node("Main Camera", null, typeof(Camera));
			// Camera.main finds the enabled camera tagged MainCamera, and Drag2D reads it on each
			// press, so without this tag it would get null.
			camera.tag = "MainCamera";
			// This is half the view's height in world units, which gives the 19.2 units the
			// Sprites comment counts with.
			camera.GetComponent<Camera>().orthographicSize = 9.6f;
			Sprites();

			var canvas = GameScene.Canvas("Canvas");
			var test = sample.GetComponent<SampleUI>();
			Button("ButtonFade", canvas, "Fade", -300, 600).onClick.AddListener(test.OnClickTestFade);
			Button("ButtonPopup", canvas, "Popup", 0, 600).onClick.AddListener(test.OnClickTestPopup);
			Button("ButtonShare", canvas, "Share", 300, 600).onClick.AddListener(test.OnClickTestShare);
			Button("ButtonPooler", canvas, "Pooler", -300, 450).onClick.AddListener(test.OnClickTestPooler);
			for (var i = 1; i <= 3; i++)
			{
				var fill = "SampleFill" + i;
				// fill is declared inside the loop, so each listener keeps its own name: i = 2
				// makes ButtonSampleFill2 at x = 0, which shows SampleFill2.
				Button("Button" + fill, canvas, "Fill" + i, -300 + 300 * (i - 1), 300).onClick.AddListener(() => ui.ShowFromInspector(fill));
			}
			Screens(canvas, sample);

			// Data reads Resources/Data/DataGame as JSON into a new asset, which becomes the
			// controller's _Data field.
			Node("GameController", null, typeof(GameController)).GetComponent<GameController>().Set("_Data", Data<DataGame>("DataGame"));
		}

		/// <summary>
		/// スワイプで端へ動くスプライト (上) と、ドラッグで動くスプライト (下)
		/// Camera at the origin, 19.2 units high: screen (540, 1360) is (0, 4) and (540, 560) is (0, -4).
		/// </summary>
		static void Sprites()
		{
			var swipe = Node("SwipeSprite", null, typeof(SpriteRenderer), typeof(Swipe), typeof(SampleSwipe));
			swipe.GetComponent<SpriteRenderer>().sprite = Blank("Swipe", 200, 200);
			swipe.transform.position = new Vector3(0, 4, 0);

			// Drag2D raycasts with Physics2D and accepts only a hit on this object's own collider,
			// so this sprite needs the BoxCollider2D; the swipe sprite has none.
			var drag = Node("DragSprite", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Touch2D), typeof(Drag2D), typeof(SampleDrag));
			drag.GetComponent<SpriteRenderer>().sprite = Blank("Drag", 200, 200);
			// Blank uses 100 pixels per unit, so the 200 by 200 sprite is 2 by 2 units and this
			// collider covers it exactly.
			drag.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
			drag.transform.position = new Vector3(0, -4, 0);
		}

		/// <summary> サンプル画面: the panels slide or fade, the popups fade in over the dimmed background </summary>
		static void Screens(Transform canvas, GameObject sample)
		{
			var (fill1, root1) = GameScene.Screen<SampleFill1>(canvas);
			Label("TextTitle", root1, "SampleFill1", 0, 600);
			fill1.Set("_BtnAdBanner", Button("ButtonAdBanner", root1, "Banner", 0, 200))
				.Set("_BtnAdRectangle", Button("ButtonAdRectangle", root1, "Rectangle", 0, 0))
				.Set("_BtnAdPopup", Button("ButtonAdPopup", root1, "Ad popup", 0, -200));
			Button("ButtonClose", root1, "Close", 0, -600);

			var (_, root2) = GameScene.Screen<SampleFill2>(canvas, false);
			Label("TextTitle", root2, "SampleFill2", 0, 600);
			Button("ButtonAlert", root2, "Alert", 0, 300);
			Button("ButtonReview", root2, "Review", 0, 100);
			Label("TextDpi", root2, "", 0, -100);
			Label("TextScreen", root2, "", 0, -300);
			Button("ButtonClose", root2, "Close", 0, -600);

			var (_, root3) = GameScene.Screen<SampleFill3>(canvas, false);
			Label("TextTitle", root3, "SampleFill3", 0, 600);
			Button("ButtonClose", root3, "Close", 0, -600);

			var (popup1, pop1) = GameScene.Screen<SamplePopup1>(canvas);
			// This field gets the SampleUI GameObject made in Build, not its component.
			popup1.Set("_SampleUI", sample);
			Label("TextScore", pop1, "", 0, 200);
			Button("ButtonClose", pop1, "Close", 0, -200);

			var (_, pop2) = GameScene.Screen<SamplePopup2>(canvas);
			Label("TextTitle", pop2, "SamplePopup2", 0, 300);
			Button("ButtonDecide", pop2, "Decide", -250, 0);
			Button("ButtonCancel", pop2, "Cancel", 250, 0);
			Button("ButtonClose", pop2, "Close", 0, -300);

			var (_, popAd) = GameScene.Screen<SamplePopupAd>(canvas);
			Label("TextTitle", popAd, "SamplePopupAd", 0, 500);
			Button("ButtonClose", popAd, "Close", 0, -500);

			var bg = Ui("PopupBg", canvas, 0, 0, typeof(PopupBg));
			// The colour (0, 0, 0, 0.5) is black at half opacity.
			Ui("Root", bg.transform, 0, 0, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0.5f);
		}
	}
}
