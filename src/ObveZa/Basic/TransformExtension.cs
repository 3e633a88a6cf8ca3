/*
 * Changes one coordinate of a transform's position, or its whole scale, keeping the other
 * coordinates. Each method fills the one shared Vector.temporaryVector3, directly or through a
 * setter, and then assigns it. Because Vector3 is a struct, the transform gets its own copy, so
 * the shared vector only has to hold its value until that assignment.
 */
using UnityEngine;

namespace ObveZa.Basic {
	public static class TransformExtension {
		public static void SetLocalPositionX(this Transform transform, float x) {
			Vector.temporaryVector3.Set(x, transform.localPosition.y, transform.localPosition.z);
			transform.localPosition = Vector.temporaryVector3;
		}

		public static void SetLocalPositionY(this Transform transform, float y) {
			Vector.temporaryVector3.Set(transform.localPosition.x, y, transform.localPosition.z);
			transform.localPosition = Vector.temporaryVector3;
		}

		public static void AddLocalPositionX(this Transform transform, float x) {
			SetLocalPositionX(transform, transform.localPosition.x + x);
		}

		public static void AddLocalPositionY(this Transform transform, float y) {
			SetLocalPositionY(transform, transform.localPosition.y + y);
		}

		/// <summary>
		/// Works on the world position, unlike the setters above, which use local positions.
		/// </summary>
		public static void SetPositionY(this Transform transform, float y) {
			Vector.temporaryVector3.Set(transform.position.x, y, transform.position.z);
			transform.position = Vector.temporaryVector3;
		}

		public static void SetLocalScale(this Transform transform, float x, float y, float z) {
			Vector.temporaryVector3.Set(x, y, z);
			transform.localScale = Vector.temporaryVector3;
		}
	}
}
