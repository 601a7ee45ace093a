/*
 * Draws a full-screen black or white overlay with OnGUI and animates its alpha over a set time to
 * fade in or out. BlackIn, BlackOut, WhiteIn and WhiteOut start a fade, and Update advances it
 * each frame and runs the finish callback. IsTransition is cleared when a black-out starts and set
 * again when a fade-in finishes. The object persists across scenes, and any extra copy destroys
 * its own GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Core
{    
    public class FadeManager : Singleton<FadeManager> {
        enum Fade {
            None,
            FadeIn,
            FadeOut,
            Max,
        }
        
        public bool IsFading { get {return _IsFading;} }
        /// <summary>
        /// True from Awake and after each fade-in ends, false from the start of a black-out;
        /// CameraEvent asks for a fade-in only while it is false.
        /// </summary>
        public bool IsTransition { get; set; }
        
        /// <summary>
        /// A 1x1 white texture stretched over the screen and tinted through GUI.color.
        /// </summary>
        Texture2D _Texture;
        
        float _FadeAlpha;
        bool  _IsFading;
        Fade  _FadeState;
        float _FadeSecMax;
        float _FadeSec;
        
        UnityAction _CallbackFinished;
        
        /// <summary>
        /// Gray level of the overlay: 0 draws black and 1 draws white.
        /// </summary>
        float _Color;
        
        public void Awake()
        {
            if (Singleton<FadeManager>.Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            
            DontDestroyOnLoad(gameObject);
            
            _Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            _Texture.SetPixel(0, 0, Color.white);
            _Texture.Apply();
            
            IsTransition = true;
        }
        
        public void OnGUI()
        {
            // Nothing is drawn until a fade starts; after a fade-out ends the state stays FadeOut,
            // so the opaque overlay keeps being drawn until the next fade-in.
            if (_FadeState == Fade.None)
            {
                return;
            }
            
            GUI.color = new Color(_Color, _Color, _Color, _FadeAlpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _Texture);
        }
        
        // Update is called once per frame
        public void Update()
        {
            switch (_FadeState)
            {
                case Fade.FadeIn: // 徐々に明るく
                    _FadeSec += Time.deltaTime;
                    // Example: a 0.5 s fade-in at 0.25 s elapsed gives alpha 0.5; Lerp clamps, so
                    // time past the end leaves alpha at 0.
                    _FadeAlpha =  Mathf.Lerp(1.0f, 0.0f, _FadeSec / _FadeSecMax);
                    break;
                case Fade.FadeOut: // 徐々に暗く
                    _FadeSec += Time.deltaTime;
                    _FadeAlpha = Mathf.Lerp(0.0f, 1.0f, _FadeSec / _FadeSecMax);
                    break;
            }
            
            // This runs every frame once the time is reached, but the callback is cleared after
            // its first run, so it fires once.
            if (_FadeSec >= _FadeSecMax)
            {
                _IsFading = false;
                if (_FadeState == Fade.FadeIn)
                {
                    IsTransition = true;
                }
                
                if (_CallbackFinished != null)
                {
                    _CallbackFinished();
                    // If the callback started a new fade, _IsFading is true again, and the new
                    // callback that fade stored must be kept.
                    if (!_IsFading)
                    {
                        _CallbackFinished = null;
                    }
                }
            }
        }
        
        // 徐々に明るく
        public void BlackIn(float sec, UnityAction func = null)
        {
            // Set before the check; WhiteIn relies on overwriting it after this returns.
            _Color = 0.0f;
            
            // すでにBlackInならやらない
            if (_FadeState == Fade.FadeIn && !_IsFading)
            {
                // A finished fade-in is not restarted and the callback runs at once, while a
                // fade-in still in progress restarts from full opacity.
                if (func != null)
                {
                    func();
                }
                
                return;
            }
            
            _FadeState     = Fade.FadeIn;
            _FadeSec       = 0.0f;
            // With sec 0 the first Update divides by zero, Lerp clamps the infinite ratio to 1,
            // and the fade finishes in one frame.
            _FadeSecMax    = sec;
            _CallbackFinished = func;
            _IsFading       = true;
        }
        
        // 徐々に暗く
        public void BlackOut(float sec, UnityAction func = null)
        {
            _Color = 0.0f;
            
            // すでにBlackOutならやらない
            if (_FadeState == Fade.FadeOut && !_IsFading)
            {
                if (func != null)
                {
                    func();
                }
                
                return;
            }
            
            _FadeState     = Fade.FadeOut;
            _FadeSec       = 0.0f;
            _FadeSecMax    = sec;
            _CallbackFinished = func;
            _IsFading       = true;  
            IsTransition   = false;
        }
        
        // 徐々に白から抜ける
        public void WhiteIn(float sec, UnityAction func = null)
        {
            // BlackIn resets _Color to black, so white must be set after the call; the same order
            // applies in WhiteOut.
            BlackIn(sec, func);
            _Color = 1.0f;
        }
        
        // 徐々に白く
        public void WhiteOut(float sec, UnityAction func = null)
        { 
            BlackOut(sec, func);
            _Color = 1.0f;
        }
    }
}
