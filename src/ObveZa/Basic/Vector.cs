/*
 * Holds the one scratch vector that TransformExtension fills before each assignment.
 */
using UnityEngine;

namespace ObveZa.Basic {
	public static class Vector {
		/// <summary>
		/// 作業用のベクトル
		/// </summary>
		public static Vector3 temporaryVector3 = Vector3.zero;
	}
}
