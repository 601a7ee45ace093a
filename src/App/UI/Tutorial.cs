/*
 * Closing the tutorial calls the game controller's ToSetup after the base close has run.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App.UI
{
    public class Tutorial : UIBase
    {
        public override void OnClose()
        {
            base.OnClose();
            Singleton<GameController>.Instance.ToSetup();
        }
    }
}
