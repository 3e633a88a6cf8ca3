/*
 * Keeps a BoxCollider's center aligned with an NGUI sprite's pivot, in edit mode as well as in
 * play. Update and OnValidate both call Set, which remembers the last pivot and name it handled
 * and recomputes only when one of them changes. The collider center is shifted by half the
 * collider size, according to the pivot.
 */
using UnityEngine;

namespace Cross.NGUI {
	[ExecuteInEditMode]
	public class SpriteCollider : MonoBehaviour {
		public UISprite targetSprite;
		public BoxCollider targetCollider;

		private UIWidget.Pivot oldPivot;
		private string oldSpriteName;

		private void Start() {
			if (!Application.isPlaying) {
				// References are filled in from the same object only outside play mode.
				if (targetSprite == null) targetSprite = this.GetComponent<UISprite>();
				if (targetCollider == null) targetCollider = this.GetComponent<BoxCollider>();
			}
		}

		private void OnValidate() {
			Set();
		}
		private void Update() {
			Set();
		}

		private void Set() {
			if (targetCollider == null || targetSprite == null) return;
			// This compares the component's object name, not spriteName, so changing only the
			// sprite image does not trigger a recompute.
			if (oldPivot == targetSprite.pivot && oldSpriteName == targetSprite.name) return;
			oldPivot = targetSprite.pivot;
			oldSpriteName = targetSprite.name;
			// The center moves half the collider size away from the pivot side and keeps its z:
			// TopLeft with size (100, 40) gives (50, -20, z).
			switch (targetSprite.pivot) {
				// The Center pivot also sets z to zero.
				case UIWidget.Pivot.Center: targetCollider.center = Vector3.zero; break;
				case UIWidget.Pivot.Top: targetCollider.center = new Vector3(targetCollider.size.x * 0.0f, targetCollider.size.y *-0.5f, targetCollider.center.z); break;
				case UIWidget.Pivot.Bottom: targetCollider.center = new Vector3(targetCollider.size.x * 0.0f, targetCollider.size.y * 0.5f, targetCollider.center.z); break;
				case UIWidget.Pivot.Left: targetCollider.center = new Vector3(targetCollider.size.x * 0.5f, +0.0f, targetCollider.center.z); break;
				case UIWidget.Pivot.Right: targetCollider.center = new Vector3(targetCollider.size.x *-0.5f, +0.0f, targetCollider.center.z); break;
				case UIWidget.Pivot.TopLeft: targetCollider.center = new Vector3(targetCollider.size.x * 0.5f, targetCollider.size.y *-0.5f, targetCollider.center.z); break;
				case UIWidget.Pivot.TopRight: targetCollider.center = new Vector3(targetCollider.size.x *-0.5f, targetCollider.size.y *-0.5f, targetCollider.center.z); break;
				case UIWidget.Pivot.BottomLeft: targetCollider.center = new Vector3(targetCollider.size.x * 0.5f, targetCollider.size.y * 0.5f, targetCollider.center.z); break;
				case UIWidget.Pivot.BottomRight: targetCollider.center = new Vector3(targetCollider.size.x *-0.5f, targetCollider.size.y * 0.5f, targetCollider.center.z); break;
			}

		}
	}
}
