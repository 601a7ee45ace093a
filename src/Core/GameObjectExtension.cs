/*
 * Extension helpers for GameObject: event dispatch that walks down the hierarchy, name lookups
 * that differ in search depth and in whether inactive objects count, and shorthand component
 * getters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityGame.Core
{    
    public static class GameObjectExtension {    
        // IReceiveEventリスナーにイベントを送信
        // 子オブジェクトにも送信する
        public static void SendEvent(this GameObject go)
        {
            // IReceiveEventリスナーが見つからなかった
            if (!ExecuteEvents.Execute<IReceiveEvent>(go, null, (target, ev) => {target.OnReceive();})) {
                // 子オブジェクトにも送信
                for (int i = 0; i < go.transform.childCount; ++i) {
                    // Execute returns true when a handler on go ran, so children are visited only
                    // under an object with no handler, and the walk stops at the first handler
                    // down each branch.
                    SendEvent(go.transform.GetChild(i).gameObject);
                }
            }
        }
        
        // IRecieveEventObjectリスナーにイベントを送信
        // 子オブジェクトにも送信する
        public static void SendEvent(this GameObject go, object obj)
        {
            // IRecieveEventObjectリスナーが見つからなかった
            if (!ExecuteEvents.Execute<IRecieveEventObject>(go, null, (target, ev) => {target.OnReceive(obj);})) {
                // 子オブジェクトにも送信
                for (int i = 0; i < go.transform.childCount; ++i) {
                    // Same walk as the parameterless overload, passing obj to each
                    // IRecieveEventObject handler it reaches.
                    SendEvent(go.transform.GetChild(i).gameObject, obj);
                }
            }
        }
        
        // 非アクティブ状態のオブジェクトも取得
        public static GameObject FindObject(this GameObject parent, string name)
        {
            // Includes parent itself and inactive descendants; the first match in
            // GetComponentsInChildren order wins, and null means no match.
            foreach(Transform obj in parent.GetComponentsInChildren<Transform>(true))
            {
                if (obj.name == name)
                {
                    return obj.gameObject;
                }
            }
            return null;
        }
        
        // 存在しない場合がnullが返る
        public static GameObject FindEx(this GameObject parent, string name)
        {
            // transform.Find checks direct children or a slash-separated path, so a bare name
            // lower in the hierarchy is not found.
            return parent.transform.Find(name)?.gameObject;
        }
        
        // 拡張メソッドいっぱい
        public static RectTransform GetRectTransform(this GameObject go)
        {
            // This getter and the ones after it wrap GetComponent and return null when the
            // component is missing.
            return go.GetComponent<RectTransform>();
        }
        
        public static Image GetImage(this GameObject go)
        {
            return go.GetComponent<Image>();
        }
        
        public static Button GetButton(this GameObject go)
        {
            return go.GetComponent<Button>();
        }
        
        public static Text GetText(this GameObject go)
        {
            return go.GetComponent<Text>();
        }
        
        public static Rigidbody GetRigidbody(this GameObject go)
        {
            return go.GetComponent<Rigidbody>();
        }
        
        public static Rigidbody2D GetRigidbody2D(this GameObject go)
        {
            return go.GetComponent<Rigidbody2D>();
        }
        
        public static SpriteRenderer GetSpriteRenderer(this GameObject go)
        {
            return go.GetComponent<SpriteRenderer>();
        }
    }
}
