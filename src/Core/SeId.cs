namespace UnityGame.Core
{
	/// <summary>
	/// 共通SE
	/// Ids into the same SE table as the game's sound manager: decide reuses the open sound and
	/// cancel the close sound.
	/// </summary>
	public static class SeId
	{
		public const int PopupOpen = 0;
		public const int PopupClose = 1;
	}
}
