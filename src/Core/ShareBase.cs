using TwitterKit.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Core
{
	/// <summary> シェアの基底 </summary>
	public class ShareBase : MonoBehaviour
	{
		/// <summary>
		/// Composes a tweet through Twitter Kit, logging in first when there is no session; finished
		/// runs when the composer is done, whatever the outcome.
		/// </summary>
		protected void Twitter(string text, bool withScreenshot, UnityAction finished)
		{
			UnityAction<TwitterSession> compose = session =>
			{
				TwitterKit.Unity.Twitter.Compose(session, string.Empty, text, new string[0],
					_ => finished(), _ => finished(), () => finished());
			};

			var current = TwitterKit.Unity.Twitter.Session;
			if (current != null)
			{
				compose(current);
				return;
			}

			TwitterKit.Unity.Twitter.Init();
			TwitterKit.Unity.Twitter.LogIn(session => compose(session), _ => finished());
		}
	}
}
