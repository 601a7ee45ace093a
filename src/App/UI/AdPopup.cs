/*
 * UIBase popup that shows Ad.AdRectanglePopup on open and hides it on close, each after the base
 * handling; PlaySeOpen is overridden with an empty body.
 */
using UnityGame.Core.UI;

namespace UnityGame.App.UI
{
    public class AdPopup : UIBase
    {
        public override void OnOpen()
        {
            base.OnOpen();
            Ad.AdRectanglePopup.Show();   
        }
        public override void OnClose()
        {
            base.OnClose();
            Ad.AdRectanglePopup.Hide();
        }
        
        protected override void PlaySeOpen(){}
    }
}
