/*
 * Holds an editor-assigned array of sprites that together form one look, and hands them out by
 * index with a success flag.
 */
using UnityEngine;

namespace FF.Unity.Visula {
	/// <summary>
	/// 精灵造型, 由多个精灵组合成一个造型
	/// </summary>
    public class FFSpriteSheet : MonoBehaviour {
        //==================== 公开 ====================
        public int SpriteCount {
            get { return sprites.IsNull() ? 0 : sprites.Length; }
        }

        /// <summary>
        /// 获取指定序号的精灵
        /// </summary>
        public bool GetByIndex(int index, out Sprite sprite) {
            // Any index outside 0..SpriteCount-1 gives false and a null sprite, and so does every
            // index when SpriteCount is 0.
            if (index >= 0 && index < SpriteCount) {
                sprite = sprites[index];
                return true;
            } else {
                sprite = null;
                return false;
            }
        }
        //==================== 编辑 ====================
        [SerializeField]
        Sprite[] sprites;
    }
}
