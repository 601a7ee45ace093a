using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.Scenes
{
	/// <summary>
	/// シーン構築の道具
	/// Scenes are composed in code, as the engine's scene files would hold them: objects, their
	/// components and serialized fields, data assets from Resources and blank placeholder art.
	/// </summary>
	public static class SceneKit
	{
		/// <summary> オブジェクト作成 </summary>
		public static GameObject Node(string name, Transform parent, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			return go;
		}

		/// <summary> UIオブジェクト作成 (RectTransform) </summary>
		public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, params Type[] components)
		{
			var go = Node(name, parent, components);
			if (!(go.transform is RectTransform))
			{
				go.AddComponent<RectTransform>();
			}
			go.GetRectTransform().anchoredPosition = new Vector2(x, y);
			return go;
		}

		/// <summary> テキスト作成 </summary>
		public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
		{
			var label = Ui(name, parent, x, y, typeof(Text)).GetComponent<Text>();
			label.text = text;
			return label;
		}

		/// <summary> ボタン作成 (表示用の子テキスト付き) </summary>
		public static Button Button(string name, Transform parent, string label = null, float x = 0, float y = 0)
		{
			var button = Ui(name, parent, x, y, typeof(Image), typeof(Button)).GetComponent<Button>();
			if (label != null)
			{
				Label("Text", button.transform, label);
			}
			return button;
		}

		/// <summary> データアセット読み込み (Resources/Data/名前) </summary>
		public static T Data<T>(string name) where T : ScriptableObject
		{
			var data = ScriptableObject.CreateInstance<T>();
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Data/" + name).text, data);
			data.name = name;
			return data;
		}

		/// <summary> 空の画像 </summary>
		public static Sprite Blank(string name, float width = 100, float height = 100)
		{
			var texture = new Texture2D((int)width, (int)height) { name = name };
			return Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100);
		}

		/// <summary> 無音のクリップ </summary>
		public static AudioClip Clip(string name, float sec)
		{
			return AudioClip.Create(name, (int)(44100 * sec), 1, 44100, false);
		}
	}
}
