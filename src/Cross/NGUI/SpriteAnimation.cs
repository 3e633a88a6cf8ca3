/*
 * Plays a frame animation on an NGUI sprite by setting its sprite name to a base name plus a
 * numeric index. Start looks up the status at list position start and passes its tag to Set, which
 * picks the status and resets the index and timer. Update then adds up frame time and steps the
 * index through the status's range, wrapping back to its low end. The fields index, span and
 * currentStatus carry state between calls, and resize snaps the sprite to pixel size after each
 * name change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObveZa.Basic;

using Point = ObveZa.Basic.Point;

namespace Cross.NGUI {
	public class SpriteAnimation : MonoBehaviour {
		#region Variables

		public UISprite sprite;										//!< 相依附的UISprite

		public int start;											//!< 動畫列表起始點

		public bool resize;											//!< 是否使用原圖大小

		public List<Status> status;             					//!< 動畫狀態列表

		private Status currentStatus;								//!< 當前狀態

		private int index;											//!< 當前索引

		private float span;											//!< 播放速度計數

		#endregion
		#region Structure

        [Serializable]                                              //!< 狀態資料類別
        public class Status {
            public string tag;                                      //!< 狀態名稱

            public string baseName;                                 //!< 圖名基底

            public Point indexRange;                                //!< 起始索引

            public float span;                                      //!< 播放速度
        }

        #endregion
        #region MonoBehaviour

        private void Start() {
			// Does nothing when start lies outside the list or points at a null entry.
			if (status == null || status.Count <= start || status[start] == null) return;
			Set(status[start].tag);
		}

		private void Update() {
			if (sprite == null || currentStatus == null) return;
			span += Time.deltaTime;
			// Time beyond span is dropped on each step, not carried into the next one.
			if (span < currentStatus.span) return;
			span = 0;
			index ++;
			// The range is inclusive: with indexRange (1,3) and baseName "run" the names cycle
			// run1, run2, run3, run1.
			if (index > currentStatus.indexRange.y) index = currentStatus.indexRange.x;
			sprite.spriteName = currentStatus.baseName + index;
			if (resize) sprite.MakePixelPerfect();
		}

		#endregion
		#region Tool

		/// <summary>
		/// 設置動畫目標狀態
		/// </summary>
		/// <param name="tag">名稱</param>
		public void Set(string tag) {
			if (string.IsNullOrEmpty(tag) || status == null || status.Count <= 0) return;
			for (int i = 0, imax = status.Count; i < imax; ++ i) {
                if (status[i] == null) continue;
				// The first entry with a matching tag wins; if none matches, currentStatus keeps
				// its earlier value.
				if (tag == status[i].tag) {
					currentStatus = status[i];
					break;
				}
			}
			if (currentStatus == null) return;
			index = currentStatus.indexRange.x;
			sprite.spriteName = currentStatus.baseName + index;
			if (resize) sprite.MakePixelPerfect();
			span = 0;
		}

		#endregion
	}
}
