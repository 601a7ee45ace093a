/*
 * Base for per-frame behaviours that swap their update step by assigning the _Update delegate.
 * Update calls it every frame. It also has coroutine helpers that run a callback after some
 * seconds or on the next frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Utility
{
    /// <summary>
    /// Actionスクリプトの作成に使用するクラス
    /// </summary>
    public abstract class ActionBase : MonoBehaviour
    {
        /// <summary>更新メソッド</summary>
        protected UnityAction _Update = Utility.Nothing;

        protected virtual void Update()
        {
            _Update();
        }

        /// <summary>
        /// 更新メソッド何もしない
        /// </summary>
        protected void SetNothing()
        {
            _Update = Utility.Nothing;
        }

        /// <summary>
        /// 指定時間経過後に処理
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="cb"></param>
        protected void DelayAction(float sec, UnityAction cb)
        {
            // Runs through a coroutine on this component, so the callback is lost if the object is
            // deactivated or destroyed before the time passes; WaitForSeconds counts scaled time.
            StartCoroutine(DelayActionSub(sec, cb));
        }

        private IEnumerator DelayActionSub(float sec, UnityAction cb)
        {
            yield return new WaitForSeconds(sec);

            cb();
        }

        /// <summary>
        /// 次のフレームで処理
        /// </summary>
        /// <param name="cb"></param>
        protected void NextFrameAction(UnityAction cb)
        {
            StartCoroutine(NextFrameActionSub(cb));
        }

        private IEnumerator NextFrameActionSub(UnityAction cb)
        {
            // Yielding null resumes on the next frame, after this frame's updates.
            yield return null;

            cb();
        }
    }
}
