/*
 * Runs a debug overlay: an FPS readout and an IMGUI menu of toggle settings that other code can
 * read by ContentId or observe for changes. The settings live in a static array indexed by the
 * enum's order, so ContentId entries and array rows must stay aligned, and the values persist
 * across instances. Opening the menu with OnTapMenu sets the time scale to 0. OnGUI draws the rows
 * only while the menu object is active, and each tap cycles a value and notifies observers.
 */
#pragma warning disable 0649
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;

namespace UnityGame.Develop
{
    /// <summary>
    /// デバッグシステム
    /// </summary>
    public class DevelopSystem : Singleton<DevelopSystem>
    {
        private class DebugSetting
        {
            public string Name { get; set; }
            public int Value { get; set; }
            /// <summary>
            /// Values cycle from 0 to MaxValue minus 1; with the default of 2, a setting toggles
            /// between 0 and 1.
            /// </summary>
            public int MaxValue { get; set; } = 2;
            public delegate string DelegateText();
            public DelegateText GetText { get; set; }
            public Subject<int> StreamChangeValue { get; set; } = new Subject<int>();
        }

        public enum ContentId
        {
            Fps,
            Ads,
            MoneyAdd1000,
            Review,
            Max
        }

        private const float Interval = 0.5f;

        private static readonly DebugSetting[] _DebugSetting = new DebugSetting[]
        {
            new DebugSetting(){ Name = "FPS表示", Value = 1},
            new DebugSetting(){ Name = "広告表示", Value = 1},
            new DebugSetting(){ Name = "Money+1000", Value = 1},
            new DebugSetting(){ Name = "次レビュー", Value = 1},
        };

        [SerializeField] private GameObject _UI = default;
        [SerializeField] private Text _TextFps = default;

        private float _OldTime = default;
        private int _Frame = default;
        private float _FrameRate = default;
        private Canvas _Canvas = default;

        private void SetSetting()
        {
        }

        public UniRx.IObservable<int> GetEventChangeValue(ContentId id)
        {
            return _DebugSetting[(int)id].StreamChangeValue;
        }

        public void RemoveEventChangeValue(ContentId id)
        {
            // The replacement subject lets callers of GetEventChangeValue subscribe anew after the
            // old one is disposed.
            _DebugSetting[(int)id].StreamChangeValue.Dispose();
            _DebugSetting[(int)id].StreamChangeValue = new Subject<int>();
        }

        public void SetValue(ContentId id, int value)
        {
            _DebugSetting[(int)id].Value = value;
        }

        public bool IsOn(ContentId id)
        {
            // Any non-zero value counts as on.
            return _DebugSetting[(int)id].Value == 0 ? false : true;
        }

        public int GetValue(ContentId id)
        {
            return _DebugSetting[(int)id].Value;
        }

        private void Awake()
        {
            Destroy(gameObject);
        }

        private void Start()
        {
            _OldTime = Time.realtimeSinceStartup;
            _Canvas = GetComponentInChildren<Canvas>();
            SetSetting();
        }

        private void Update()
        {
            if (IsOn(ContentId.Fps))
            {
                _Frame++;
                // realtimeSinceStartup keeps counting while the menu holds the time scale at 0.
                float time = Time.realtimeSinceStartup - _OldTime;
                if (time >= Interval)
                {
                    // Frames per real second over the last interval: 31 frames in 0.52 s gives
                    // about 59.62, shown to two decimals.
                    _FrameRate = _Frame / time;
                    _TextFps.text = string.Format("FPS:{0:f2}", _FrameRate);
                    _OldTime = Time.realtimeSinceStartup;
                    _Frame = 0;
                }
            }
            else
            {
                _TextFps.text = string.Empty;
            }

            if (_Canvas.worldCamera == null)
            {
                // Keeps the canvas tied to whichever camera is tagged main when none is assigned.
                _Canvas.worldCamera = Camera.main;
            }
        }

        public void OnTapMenu()
        {
            if (!_UI.activeSelf)
            {
                Time.timeScale = 0f;
                _UI.SetActive(true);
            }
            else
            {
                Time.timeScale = 1f;
                _UI.SetActive(false);
            }
        }

        public void OnGUI()
        {
            if (!_UI.activeSelf)
            {
                return;
            }
            // The layout is written for a 1080 by 1920 screen and is scaled from the top-left
            // corner to the real resolution.
            GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1080f, Screen.height / 1920f), Vector2.zero);

            var styleState = new GUIStyleState();
            var guiStyle = new GUIStyle();

            styleState.textColor = Color.white;
            guiStyle.fontSize = 50;
            guiStyle.normal = styleState;

            var basePos = new Vector2(120, 300);
            var buttonSize = new Vector2(1000, 80);

            foreach (DebugSetting debug in _DebugSetting)
            {
                // A GetText delegate, when set, replaces the ON/OFF label.
                var onText = debug.GetText != null ? debug.GetText() : debug.Value != 0 ? "ON" : "OFF";
                GUI.Label(new Rect(new Vector2(basePos.x + 600, basePos.y), buttonSize), onText, guiStyle);
                if (GUI.Button(new Rect(basePos, buttonSize), debug.Name, guiStyle))
                {
                    // With MaxValue 2, a value of 1 goes to 0 and 0 goes to 1.
                    debug.Value = (debug.Value + 1) % debug.MaxValue;

                    // Observers only receive the new value; a setting that nobody listens to just
                    // changes.
                    if (debug.StreamChangeValue.HasObservers)
                    {
                        debug.StreamChangeValue?.OnNext(debug.Value);
                    }
                }
                basePos.y += buttonSize.y;
            }
            // Restores the matrix so later IMGUI drawing is not scaled.
            GUI.matrix = Matrix4x4.identity;
        }
    }
}
