/*
 * Tag strings used with FindGameObjectWithTag and CompareTag. Each must match a tag defined in the
 * project for those lookups to find anything. Nested groups build theirs as a prefix plus a name,
 * so Hud.Money is "Hud/" followed by "Money".
 */
namespace UnityGame.App
{
	public class Tag
	{
		public const string Player	= "Player";
		public const string Doll	= "Doll";
		public const string Dead	= "Dead";
		
		public class UI
		{
			private	const	string	Prefix		= "UI/";
			public	const	string	Dummy		= Prefix + "Dummy";
		}
		public class Hud
		{
			private	const	string	Prefix		= "Hud/";
			public	const	string	Money		= Prefix + "Money";
		}
		public class Gimmick
		{
			private	const	string	Prefix		= "Gimmick/";
			public	const	string	Wind		= Prefix + "Wind";
			public	const	string	Electric	= Prefix + "Electric";
		}
	}
}
