/*
 * A serializable pair of integers, used in the scene as a sprite index range.
 */
namespace ObveZa.Basic {
	[System.Serializable]
	public struct Point {
		public int x;
		public int y;
	}
}
