/*
 * Plays a sprite-sheet animation on a set of UI Images, driven by one shared callback rather than
 * each component's own Update. Enabling an instance adds it to a static list, and the first one
 * registers CenterUpdate with UnityUpdater. CenterUpdate walks the list round-robin and calls
 * DoUpdate, which advances schedule from elapsed time in UpdateFrame and then picks a frame in
 * UpdateSprite. At most updateAnimePreFrame sprite changes happen per frame; OnPlay fires from
 * Play and OnRoundEnd when rounds complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FF.Event;
using FF.Unity.Worker;

namespace FF.Unity.Visula {
	/// <summary>
	/// UI精灵动画
	/// </summary>
    public class FFUISpriteAnime : MonoBehaviour {
        //==================== 静态 ====================
        public static int updateAnimePreFrame = 5; // 每帧更新几个动画

        /// <summary>
        /// Shared by every instance in enabling order; lastIndex points into it.
        /// </summary>
        static List<FFUISpriteAnime> animes = new List<FFUISpriteAnime>();

        /// <summary>
        /// Position where the next CenterUpdate resumes; it goes back to 0 after a full pass.
        /// </summary>
        static int lastIndex = 0;

        //==================== 事件 ====================
        public Event<FFUISpriteAnime> OnPlay {
            get { return mOnPlay; }
        }

        readonly Event<FFUISpriteAnime> mOnPlay = new Event<FFUISpriteAnime>();

        public Event<FFUISpriteAnime, int> OnRoundEnd {
            get { return mOnRoundEnd; }
        }

        readonly Event<FFUISpriteAnime, int> mOnRoundEnd = new Event<FFUISpriteAnime, int>();

        //==================== 公开 ====================
        public int TotalRound {
            get { return mTotalRound; }
        }

        public bool AutoPlay {
            get { return autoPlay; }
            set { autoPlay = value; }
        }

        public bool Loop {
            get { return loop; }
            set { loop = value; }
        }

        public int FrameRate {
            get { return frameRate; }
            set { frameRate = value; }
        }

        public float Schedule {
            get { return schedule; }
        }

        public bool Playing {
            get { return mPlaying; }
        }

        public FFSpriteSheet SpriteSheet {
            get { return spriteSheet; }
            set {
                spriteSheet = value;
                mLastFrameIndex = -1;
            }
        }

        public void AddImage(Image image) {
            images.Add(image);
        }

        public void Remove(Image image) {
            images.Remove(image);
        }

        public void ClearImages() {
            images.Clear();
        }

        public void Play() {
            if (!mPlaying) {
                mPlaying = true;
                // Restarting the time base keeps the time spent stopped from counting as progress.
                mLastTime = Time.time;
                // A finished non-looping round rests at schedule 1; playing again starts a new round.
                if (mTotalRound > 0 && schedule >= 1) {
                    schedule = 0;
                }
                mTotalRound = 0;
                mOnPlay.Trigger(this);
            }
        }

        public void Play(float schedule) {
            // Ignored while playing, so the given schedule only takes effect from a stopped state.
            if (!mPlaying) {
                this.schedule = schedule;
                Play();
            }
        }

        public void Stop() {
            mPlaying = false;
        }

        void Start() {
            if (autoPlay) {
                Play();
            }
        }

        /// <summary>
        /// 由中心控制更新
        /// </summary>
        bool DoUpdate() {
            bool updated = false;
            // A missing sheet, an empty sheet or a non-positive rate leaves the animation
            // untouched and counts as no update.
            if (mPlaying && spriteSheet && spriteSheet.SpriteCount > 0 && frameRate > 0) {
                updated = UpdateFrame(spriteSheet, Time.time);
            }
            return updated;
        }

        void OnEnable() {
            animes.Add(this);
            // Only the first enabled instance registers the callback and only the last disabled
            // one removes it, so it is registered once.
            if (animes.Count == 1) {
                UnityUpdater.Ins.AddOnUpdate(CenterUpdate);
            }
        }

        void OnDisable() {
            animes.Remove(this);
            if (animes.Count == 0) {
                UnityUpdater.Ins.RemoveOnUpdate(CenterUpdate);
            }
        }
        //==================== 编辑 ====================
        [SerializeField]
        List<Image> images;

        /// <summary>
        /// 图片资源
        /// </summary>
        [SerializeField]
        FFSpriteSheet spriteSheet;

        /// <summary>
        /// 播放速率
        /// </summary>
        [SerializeField]
        int frameRate = 10;

        /// <summary>
        /// 是否自动播放
        /// </summary>
        [SerializeField]
        bool autoPlay;

        /// <summary>
        /// 是否循环播放
        /// </summary>
        [SerializeField]
        bool loop;

        /// <summary>
        /// 进度[0,1]. 环绕一圈为0.5, 循环环绕过程中进度不归0
        /// </summary>
        [Range(0, 1)]
        [SerializeField]
        float schedule;

        /// <summary>
        /// 总共播放的次数
        /// </summary>
        int mTotalRound;

        float mLastTime;

        bool mPlaying;

        bool UpdateFrame(FFSpriteSheet ss, float currTime) {
            // With 8 sprites at frameRate 10 a round lasts 0.8 s; 0.2 s elapsed adds 0.25, so
            // schedule 0.9 becomes 1.15, giving one finished round and schedule 0.15. The time
            // since the last call is used, so frames skipped by CenterUpdate's limit are caught
            // up.
            float oneRoundLength = ss.SpriteCount * 1f / frameRate;
            float spanTime = currTime - mLastTime;
            mLastTime = currTime;

            float progress = spanTime / oneRoundLength;
            schedule += progress;

            int roundCount = (int)schedule;
            schedule -= roundCount;

            if (roundCount > 0) {
                mTotalRound += roundCount;
                if (!loop) {
                    // Without loop, the animation parks on schedule 1, shows the last sprite,
                    // stops and then reports the rounds; the leftover fraction is discarded.
                    schedule = 1;
                    bool updated = UpdateSprite(ss);
                    mPlaying = false;
                    mOnRoundEnd.Trigger(this, roundCount);
                    return updated;
                } else {
                    mOnRoundEnd.Trigger(this, roundCount);
                }
            }

            return UpdateSprite(ss);
        }

        int mLastFrameIndex = -1;

        bool UpdateSprite(FFSpriteSheet ss) {
            // Truncation maps schedule onto 0..SpriteCount-1: with 8 sprites, schedule 0.15 gives
            // (int)1.05 = 1 and schedule 1 gives 7.
            int index = (int)Mathf.Lerp(0, ss.SpriteCount - 1, schedule);
            // Only a change of frame touches the Images; the index is remembered even when no
            // Image receives it, and such a call returns false.
            if (mLastFrameIndex != index) {
                mLastFrameIndex = index;

                Sprite sprite;
                if (images.IsNotBlank() && ss.GetByIndex(index, out sprite)) {
                    for (int i = 0; i < images.Count; ++i) {
                        Image cImage = images[i];
                        cImage.sprite = sprite;
                    }
                    return true;
                }
            }
            return false;
        }

        static void CenterUpdate() {
            try {
                int count = 0;
                for (int i = lastIndex; i < animes.Count; ++i) {
                    FFUISpriteAnime cAnime = animes[i];
                    // Only animations whose sprite actually changed count toward the per-frame
                    // limit.
                    if (cAnime.DoUpdate()) {
                        ++count;
                    }
                    // With a limit of 5 and 12 animations all changing frame, one frame handles 0
                    // to 4, the next 5 to 9, and the next 10 and 11 before resetting to 0.
                    if (count >= updateAnimePreFrame) {
                        // The next frame resumes after this animation.
                        lastIndex = i + 1;
                        return;
                    }
                }
                lastIndex = 0;
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}
