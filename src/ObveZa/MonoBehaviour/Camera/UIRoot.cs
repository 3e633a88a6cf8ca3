/*
 * Scales this object so a width-by-height design area fills the camera view, in Awake, in edit
 * mode too.
 */
using UnityEngine;
using ObveZa.Basic;

using GameObject = UnityEngine.GameObject;

namespace ObveZa.MonoBehaviour.Camera {
	[ExecuteInEditMode]
	public class UIRoot : UnityEngine.MonoBehaviour {
		
		public UnityEngine.Camera target;

		public float width = 9f;
		public float height = 16f;
		
		void Awake () {
			// Falls back to the main camera; if both are null, SetRoot does nothing.
			if(null == target)
				target = UnityEngine.Camera.mainCamera;
			SetRoot(this.gameObject, target, width, height);
		}

		void SetRoot(GameObject root, UnityEngine.Camera camera, float width, float height) {
			if(null == root)
				return;
			if (null == camera)
				return;

			root.transform.localScale = new Vector3(1f, 1f, 1f);

			Vector3 topLeft = new Vector3(0f,1f,0f);
			topLeft = camera.ViewportToWorldPoint(topLeft);
			Vector3 rightBottom = new Vector3(1f,0f,0f);
			rightBottom = camera.ViewportToWorldPoint(rightBottom);
			
			topLeft = target.transform.InverseTransformPoint(topLeft);
			rightBottom = target.transform.InverseTransformPoint(rightBottom);

			// The corners are in the camera's local space, so each axis is the view span over the
			// design size: an orthographic camera of size 5 spans 10 units high, and 10/16 gives
			// 0.625.
			Vector.temporaryVector3.Set(Mathf.Abs(topLeft.x - rightBottom.x)/width, Mathf.Abs(topLeft.y - rightBottom.y)/height, 1f);
			root.transform.localScale = Vector.temporaryVector3;
		}
	}
}
