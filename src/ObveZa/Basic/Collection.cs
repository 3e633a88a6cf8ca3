/*
 * An extension test that is true for a null collection or an empty one.
 */
using System.Collections.Generic;

namespace ObveZa.Basic {
	public static class Collection {
		/// <summary>
		/// null または要素がないか
		/// </summary>
		public static bool IsNullOrEmpty<T>(this ICollection<T> collection) {
			return collection == null || collection.Count <= 0;
		}
	}
}
