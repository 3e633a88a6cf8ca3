/*
 * Stores a distance per time span, converts a time slice into distance, and checks values against
 * symmetric ranges. Speed scales a time slice by distance over time. RangeDistance and RangeTime
 * test a value against plus and minus the absolute configured value. The two-argument constructor
 * sets those bounds.
 */
using UnityEngine;

namespace ObveZa.Basic {
	[System.Serializable]
	public class SpeedPerTime {
		[SerializeField] private float time;
		[SerializeField] private float distance;

		private float topDistance;
		private float bottomDistance;
		private float topTime;
		private float bottomTime;

		public SpeedPerTime() { }

		public SpeedPerTime(float time, float distance) {
			this.time = time;
			this.distance = distance;

			// Bounds are symmetric: a distance of -5 gives the range -5 to 5.
			topDistance = Mathf.Abs(distance);
			bottomDistance = -topDistance;

			topTime = Mathf.Abs(time);
			bottomTime = -topTime;
		}

		public float Time {
			get { return time; }
		}

		public float Distance {
			get { return distance; }
		}

		/// <summary>
		/// 執行時間比例距離
		/// </summary>
		/// <returns></returns>
		public float Speed() {
			return Speed(UnityEngine.Time.deltaTime);
		}

		/// <summary>
		/// 執行時間比例距離
		/// </summary>
		/// <param name="time">時間</param>
		/// <returns></returns>
		public float Speed(float time) {
			// With time 2 and distance 10, a 0.5 second slice gives 0.5 * 10 / 2 = 2.5.
			return time * this.distance / this.time;
		}

		/// <summary>
		/// 範圍距離
		/// </summary>
		/// <param name="distance">距離</param>
		/// <returns></returns>
		public bool RangeDistance(float distance) {
			return RangeDistance(distance, true);
		}

		/// <summary>
		/// 範圍距離
		/// </summary>
		/// <param name="distance">距離</param>
		/// <param name="includ">
		///		true : <= && >=
		///		false: <  && >
		///	</param>
		/// <returns></returns>
		public bool RangeDistance(float distance, bool includ) {
			// Equal bounds, such as both zero after the parameterless constructor, take the first
			// nonzero query as the limit. That query returns true, and later queries are checked
			// against it.
			if (topDistance == bottomDistance && distance != 0) {
				topDistance = Mathf.Abs(distance);
				bottomDistance = -topDistance;
			}
			if (includ) return topDistance >= distance && distance >= bottomDistance;
			// Exclusive mode: with bounds of plus and minus 5, a distance of 5 returns false.
			return topDistance > distance && distance > bottomDistance;
		}

		/// <summary>
		/// 範圍時間
		/// </summary>
		/// <param name="time">時間</param>
		/// <returns></returns>
		public bool RangeTime(float time) {
			if (topTime == bottomTime && time != 0) {
				topTime = Mathf.Abs(time);
				bottomTime = -topTime;
			}
			// Time bounds are always inclusive.
			return topTime >= time && time >= bottomTime;
		}
	}
}
