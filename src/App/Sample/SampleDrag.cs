/*
 * Makes a sprite draggable through the drag and touch interfaces on its own GameObject, hooking
 * each one only if it is present. Drag start records where the pointer is relative to the object.
 * While dragging, the object follows the pointer at that offset, switches to the Ignore Raycast
 * layer and draws one sorting step higher. One frame after the drag ends, the layer and the
 * sorting order are restored.
 */
using UnityEngine;
using UniRx;
using UnityGame.Touch;
using UnityGame.Core;

namespace UnityGame.App.Sample
{
	public class SampleDrag : MonoBehaviour
	{
		void Start ()
		{
			var render = gameObject.GetSpriteRenderer ();
			var layerDef = this.gameObject.layer;
			var layerIgnore = LayerMask.NameToLayer ("Ignore Raycast");
			var sorting = render.sortingOrder;

			var offset = Vector3.zero;
			var dragStart = GetComponent<IObservableDragStart> ();
			if (dragStart != null) {
				dragStart.OnDragStart ()
					.Subscribe (pos => {
						// Keeping this offset stops the pivot jumping to the pointer: a pointer at
						// (2,1) on an object at (1,1) gives an offset of (1,0).
						offset = pos - this.transform.position;
					});
			}

			var drag = GetComponent<IObservableDrag> ();
			if (drag != null) {
				drag.OnDrag ()
					.Subscribe (pos => {
						this.transform.position = pos - offset;
						this.gameObject.layer = layerIgnore;
						render.sortingOrder = sorting + 1;
					});
			}

			var dragEnd = GetComponent<IObservableDragEnd> ();
			if (dragEnd != null) {
				dragEnd.OnDragEnd ()
					.Subscribe (pos => {
						Debug.Log (string.Format ("OnDragEnd {0}", this.gameObject.name));
						Observable
							.NextFrame (FrameCountType.Update)
							.Subscribe (_ => {
								this.gameObject.layer = layerDef;
								render.sortingOrder = sorting;
							});
					});
			}

			var touchDown = GetComponent<IObservableTouchDown> ();
			if (touchDown != null) {
				touchDown.OnTouchDown ()
					.Subscribe (pos => {
						Debug.Log (string.Format ("OnTouchDown {0}", this.gameObject.name));
					});
			}

			var touchUp = GetComponent<IObservableTouchUp> ();
			if (touchUp != null) {
				touchUp.OnTouchUp ()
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
