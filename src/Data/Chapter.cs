/*
 * Serialized per-chapter data: background, ground and banner sprites, music, and
 * RankPointsToUnlock.
 */
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class Chapter
    {
        public Sprite BackgroundSprite;
        public Sprite GroundSprite;
        public Sprite BannerSprite;
        public AudioClip MusicClip;
        public int RankPointsToUnlock;
    }
}
