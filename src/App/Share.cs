/*
 * Builds share texts from TextData and posts them through the base class's Twitter call, with
 * empty completion callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.App
{
	public class Share : ShareBase
	{
		public void OnResult(int score)
		{
			// The score is inserted into the Result template's {0} placeholder through
			// string.Format.
			Twitter(CombineText(string.Format(TextData.Share(TextData.TextShare.Result),score)), false ,
					delegate()
					{
					}
				);
		}
		public	void OnTop()
		{
			Twitter(CombineText(TextData.Share(TextData.TextShare.Top)), false ,
						delegate()
						{
						}
					);
		}

		private string CombineText(string text)
		{
			// Appends the app title, the store URL and the hash tag, separated by single spaces.
			return text + " " + TextData.Share(TextData.TextShare.AppTitle) + " " + DefineSdk.StoreUrl + " " + TextData.Share(TextData.TextShare.HashTag);
		}
	}
}
