using UnityEngine;
using UniRx;
using UnityGame.Touch;
using UnityGame.Core;

namespace UnityGame.App.Sample
{
	/// <summary>
	/// Moves the sprite with drag input, keeping the grab point under the finger and raising it
	/// above its neighbours while dragged.
	/// </summary>
	public class SampleDrag : MonoBehaviour
	{
		void Start ()
		{
			var render = gameObject.GetSpriteRenderer ();
			var layerDef = this.gameObject.layer;
			var layerIgnore = LayerMask.NameToLayer ("Ignore Raycast");
			var sorting = render.sortingOrder;

			var offset = Vector3.zero;
			var sub = GetComponent<IObservableDragStart> ();
			if (sub != null) {
				sub.OnDragStart ()
					.Subscribe (pos => {
						// Storing the grab offset stops the sprite's pivot from jumping to the
						// touch point on the first drag event.
						offset = pos - this.transform.position;
					});
			}

			var sub1 = GetComponent<IObservableDrag> ();
			if (sub1 != null) {
				sub1.OnDrag ()
					.Subscribe (pos => {
						this.transform.position = pos - offset;
						// While dragged, the sprite is on the ignore layer and one sorting step
						// higher, so it no longer catches raycasts and draws above others.
						this.gameObject.layer = layerIgnore;
						render.sortingOrder = sorting + 1;
					});
			}

			var sub2 = GetComponent<IObservableDragEnd> ();
			if (sub2 != null) {
				sub2.OnDragEnd ()
					.Subscribe (pos => {
						Debug.Log (string.Format ("OnDragEnd {0}", this.gameObject.name));
						// The layer and order come back one frame later, so touch handling in the
						// same frame as the drop still skips this sprite.
						Observable
							.NextFrame (FrameCountType.Update)
							.Subscribe (_ => {
								this.gameObject.layer = layerDef;
								render.sortingOrder = sorting;
							});
					});
			}

			var sub3 = GetComponent<IObservableTouchDown> ();
			if (sub3 != null) {
				sub3.OnTouchDown ()
					.Subscribe (pos => {
						Debug.Log (string.Format ("OnTouchDown {0}", this.gameObject.name));
					});
			}

			var sub4 = GetComponent<IObservableTouchUp> ();
			if (sub4 != null) {
				sub4.OnTouchUp ()
					.Subscribe (pos => {
						Debug.Log (string.Format ("OnTouchUp {0}", this.gameObject.name));
					});
			}
		}

		void Update ()
		{
		}
	}
}
