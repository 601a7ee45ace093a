/*
 * Reuses instances of one prefab under a parent through a stack. The constructor creates num
 * inactive copies. Get pops one, or creates one when the stack is empty, and activates it. Free
 * deactivates an object and pushes it back. Destroy removes the pooled objects and clears the
 * stack, after which Free destroys what it is given.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.Utility
{
    // 生成処理、破棄処理
    public class Pooler
    {
        Transform _Parent;
        GameObject _Original;
        Stack _Stack = new Stack();

        public Pooler(GameObject original, Transform parent, int num)
        {
            _Original = original;
            _Parent = parent;

            for (int i = 0; i < num; ++i)
            {
                GameObject go = GameObject.Instantiate(_Original);
                go.transform.SetParent(_Parent, false);
                go.SetActive(false);
                _Stack.Push(go);
            }
        }

        /// <summary>
        /// Pooled objects come out last in, first out; an empty stack grows the pool with a new
        /// instance instead of failing.
        /// </summary>
        public GameObject Get()
        {
            GameObject go = null;
            if (_Stack.Count > 0)
            {
                go = _Stack.Pop() as GameObject;
            }
            else
            {
                go = GameObject.Instantiate(_Original);
                go.transform.SetParent(_Parent, false);
            }

            go.SetActive(true);

            return go;
        }

        public void Free(GameObject go)
        {
            if (_Stack == null)
            {
                Object.Destroy(go);
                return;
            }

            go.SetActive(false);
            // Reparenting on return brings an object back under the pool parent, even if it was
            // moved elsewhere while in use.
            go.transform.SetParent(_Parent, false);
            _Stack.Push(go);
        }

        /// <summary>
        /// プール内のオブジェクトを全て破棄
        /// </summary>
        public void Destroy()
        {
            // Only objects sitting in the stack are destroyed; ones handed out by Get and not
            // freed stay alive.
            while (_Stack.Count > 0)
            {
                Object.Destroy(_Stack.Pop() as Object);
            }

            _Stack = null;
            _Parent = null;
            _Original = null;
        }
    }
}
