/*
 * Holds the product name, the bundle identifier and every scene, each named and paired with its
 * Build method.
 */
using UnityEngine;

namespace UnityGame.Scenes
{
	/// <summary>
	/// ビルド設定: シーン一覧 (build index 順) とアプリ情報
	/// </summary>
	public static class BuildSettings
	{
		public const string ProductName = "Doll Walk";
		public const string Identifier = "com.example.dollwalk";

		/// <summary>
		/// Array position is the build index: Init 0, Game 1, Sample 2, Develop 3.
		/// </summary>
		public static readonly SceneDef[] Scenes =
		{
			new SceneDef("Init", InitScene.Build),
			new SceneDef("Game", GameScene.Build),
			new SceneDef("Sample", SampleScene.Build),
			new SceneDef("Develop", DevelopScene.Build),
		};
	}
}
