/*
 * Rescales a tk2d sprite so its untrimmed bounds come out at unit size, running on Awake in edit
 * mode as well. AdjustScale returns early if the collection, texture list, current sprite or
 * bounds data is missing.
 */
using UnityEngine;

using ObveZa.Basic;

using Collection = ObveZa.Basic.Collection;

namespace ObveZa.MonoBehaviour.TK2D.Sprite {
	[ExecuteInEditMode]
	public class RootScale : UnityEngine.MonoBehaviour {
		public bool isRisize;

		public tk2dBaseSprite sprite;

		private void Awake() {
			if (sprite == null) {
				sprite = gameObject.GetComponent<tk2dBaseSprite>();
			}

			AdjustScale(sprite);
		}

		private void AdjustScale(tk2dBaseSprite sprite) {
			if (sprite == null) {
				return;
			}

			if (sprite.Collection == null) {
				return;
			}

			if (Collection.IsNullOrEmpty(sprite.Collection.textures)) {
				return;
			}

			if (sprite.CurrentSprite == null) {
				return;
			}

			if (sprite.CurrentSprite.untrimmedBoundsData == null || sprite.CurrentSprite.untrimmedBoundsData.Length < 2) {
				return;
			}

			// The scale is the reciprocal of the second bounds entry: (2, 4) gives (0.5, 0.25, 1).
			Vector.temporaryVector3.Set(1.0f / sprite.CurrentSprite.untrimmedBoundsData[1].x, 1.0f / sprite.CurrentSprite.untrimmedBoundsData[1].y, 1.0f);
			sprite.scale = Vector.temporaryVector3;

			//是否等比缩放根节点
			if (isRisize) {
				// When isRisize is set, the object's local scale gets the bounds values
				// themselves, which offsets the sprite scale set above.
				sprite.gameObject.transform.SetLocalScale(sprite.CurrentSprite.untrimmedBoundsData[1].x, sprite.CurrentSprite.untrimmedBoundsData[1].y, 1.0f);
			}
		}
	}
}
