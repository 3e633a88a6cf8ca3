/*
 * Forwards a game object to the engine's deferred Destroy.
 */
namespace ObveZa.Basic {
	public static class GameObject {
		/// <summary>
		/// 消去する
		/// </summary>
		public static void Destroy(UnityEngine.GameObject gameObject) {
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
