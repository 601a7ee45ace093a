/*
 * Checks that PopupParam runs each of its close, decide and cancel callbacks only once, however
 * many times its Call methods are invoked.
 */
using UnityGame.Core.UI;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        [Fact]
        public void PopupParamRunsEachCallbackOnce()
        {
            int close = 0, decide = 0, cancel = 0;
            var p = new PopupParam().SetClose(() => close++).SetDecide(() => decide++).SetCancel(() => cancel++);
            p.CallDecide(); p.CallDecide(); p.CallCancel(); p.CallClose(); p.CallClose();
            Assert.Equal((1, 1, 1), (close, decide, cancel));
        }
    }
}
