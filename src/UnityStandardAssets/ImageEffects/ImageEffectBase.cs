using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[RequireComponent(typeof(Camera))]
	[AddComponentMenu("")]
	public class ImageEffectBase : MonoBehaviour {

		/// Provides a shader property that is set in the inspector
		/// and a material instantiated from the shader
		public Shader shader;
		private Material m_Material;

		/// <summary>
		/// Disables the effect when image effects are unsupported, no shader is set, or the shader
		/// is unsupported.
		/// </summary>
		protected virtual void Start () {
			// Disable if we don't support image effects
			if(!SystemInfo.supportsImageEffects) {
				enabled = false;
				return;
			}
			// Disable the image effect if the shader can't
			// run on the users graphics card
			if(!shader || !shader.isSupported)
				enabled = false;
		}

		/// <summary>
		/// Created on first access. HideAndDontSave keeps it out of the hierarchy and saved scenes.
		/// OnDisable destroys it, and the next access builds a new one.
		/// </summary>
		protected Material material {
			get { 
				if (m_Material == null) {
					m_Material = new Material(shader);
					m_Material.hideFlags = HideFlags.HideAndDontSave;
				} 
				return m_Material;
			}
		}
		protected virtual void OnDisable(){ 
			if (m_Material)
				DestroyImmediate(m_Material);
		}

	}
}
