/*
 * Pooled particle effects. EffectBase turns its object off at Awake and again once its particles
 * stop, raising EventFinished first. EffectSystem builds one Pooler per prefab entry. Activate
 * takes an effect from the pooler chosen by index, places it and sets EventFinished to return the
 * effect to that pooler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.Core.Effect {
    public abstract class EffectBase : MonoBehaviour
    {
        public UnityAction EventFinished { get; set;}
        
        ParticleSystem _Particle;
        
        // Use this for initialization
        protected virtual void Awake()
        {
            _Particle = GetComponent<ParticleSystem>();
            // Searches only direct children and takes the first one that has a ParticleSystem;
            // deeper descendants are not checked.
            if (_Particle == null) {
                // ParticleSystemを親に持っていないか子供を探す
                for (int i = 0; i < transform.childCount; ++i) {
                    _Particle = transform.GetChild(i).GetComponent<ParticleSystem>();
                    if (_Particle != null) {
                        break;
                    }
                }
            }
            
            // Starts inactive, so an effect plays only after it is taken from a pool.
            gameObject.SetActive(false);
        }
        
        protected virtual void Start() {
        }
        
        protected virtual void Update()
        {
            // 再生中でなければオブジェクトをアクティブを解除
            if (!_Particle.IsAlive()) {
                // The handler runs before deactivation; under EffectSystem it frees the object
                // back to its pooler.
                if (EventFinished != null) {
                    EventFinished();
                }
                gameObject.SetActive(false);
            }
        }
    }
    
    public class EffectParticle : EffectBase
    {
    }
    
    public abstract class EffectSystem : Singleton<EffectSystem> {
        [System.Serializable]
        class PoolData
        {
            public GameObject Prefab;
            public int Num = 1;
        }
        
        [SerializeField] List<PoolData> _Prefabs = new List<PoolData>();
        
        List<Pooler> _Poolers = new List<Pooler>();
        
        // Use this for initialization
        void Start()
        {
            foreach (var pool in _Prefabs) {
                // Poolers are added in list order, so the type passed to Activate is the index of
                // the matching _Prefabs entry.
                _Poolers.Add(new Pooler(pool.Prefab, transform, pool.Num));
            }
        }
        
        protected void Activate(int type, Vector3 wpos, Transform parent = null)
        {
            var go = _Poolers[type].Get();
            
            go.transform.position = wpos;
            if (parent != null) {
                // Keeps the world position just set while attaching the effect under the parent.
                go.transform.SetParent(parent, true);
            }
            
            // Reassigned on every activation, so the handler always frees the object to the pooler
            // it came from.
            go.GetComponent<EffectBase>().EventFinished = () => {
                _Poolers[type].Free(go);
            };
        }
    }
}
