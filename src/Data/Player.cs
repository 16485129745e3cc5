/*
 * Holds persistent player state. Rank points, fuel, and level and chapter states are read from and
 * written to PrefsManager on every access, while the current chapter and level live only in
 * memory. Setting rank points also sends the score to the ranking service, and both setters raise
 * their change events with the new value. The class also builds the word pool list for a level and
 * applies the progress and rewards of a completed level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExUnity;
using Managers;

namespace Data
{
    public class Player : SingletonUnity<Player>
    {
        public event Action<int> RankPointsChanged;
        public event Action<int> FuelChanged;

        public Words Words;
        public int RankPoints
        {
            get { return PrefsManager.GetRankPoints(); }
            set
            {
                PrefsManager.SetRankPoints(value);
                SingletonUnity<Services.RankingService>.Instance.SendUserScore();

                if (RankPointsChanged != null) RankPointsChanged.Invoke(value);
            }
        }

        public int Fuel
        {
            get
            {
                return PrefsManager.GetFuel();
            }
            set
            {
                PrefsManager.SetFuel(value);
                if (FuelChanged != null) FuelChanged.Invoke(value);
            }
        }

        public int LastUnlockedChapter
        {
            get
            {
                // Scans chapters 9 down to 0 and returns the highest unlocked one, or 0 if none is
                // unlocked.
                for (var i = 9; i >= 0; --i)
                {
                    if (PrefsManager.IsChapterUnlocked(i))
                        return i;
                }

                return 0;
            }
        }
        
        public int CurrentChapter { get; set; }

        public int CurrentLevel { get; set; }

        public bool IsLevelUnlocked(int id)
        {
            return PrefsManager.GetLevelState(CurrentChapter, id) != LevelState.Locked;
        }

        public LevelState GetLevelStateOfCurrentChapter(int levelId)
        {
            var levelState = PrefsManager.GetLevelState(CurrentChapter, levelId);

            // Only a locked level 0 is changed: it is saved as NotPlayed, so the first level of a
            // chapter becomes playable once it is queried.
            if (levelState != LevelState.Locked || levelId != 0)
                return levelState;

            // Unlock first level of chapter
            PrefsManager.SetLevelState(LevelState.NotPlayed, CurrentChapter, levelId);

            return LevelState.NotPlayed;
        }

        public List<WordsPool> GetTutorialWordsPool()
        {
            // Chapter and level -1 select the tutorial pools.
            return Words.GetWordsPool(-1, -1);
        }

        public List<WordsPool> GetWordsPoolsForCurrentLevel()
        {
            var wordsPools = Words.GetWordsPool(CurrentChapter, CurrentLevel);
            var wordsPoolCount = wordsPools.Count;

            // The shuffled list is cut to its first 10 items when longer. When shorter, it is
            // padded by repeating items from its start; for example, 7 pools get items 0, 1 and 2
            // appended to reach 10.
            wordsPools.Shuffle();
            
            // Desired count
            if (wordsPoolCount == 10)
                return wordsPools;

            // Random
            if (wordsPoolCount > 10)
                return wordsPools.Take(10).ToList();

            // Repeat
            var missingCount = 10 - wordsPoolCount;
            for (var i = 0; i < missingCount; ++i)
            {
                wordsPools.Add(wordsPools[i]);
            }

            return wordsPools;
        }

        public void LevelCompleted(LevelState levelState)
        {
            var currentLevelState = PrefsManager.GetLevelState(CurrentChapter, CurrentLevel);
            // Only a better state than the stored one is saved and rewarded; for a stored value of
            // 1 and a new value of 3, rank points grow by 2. A stored state below 0 instead adds
            // the full new value, plus 6 fuel on level index 9.
            if (currentLevelState < levelState)
            {
                PrefsManager.SetLevelState(levelState, CurrentChapter, CurrentLevel);
                if (currentLevelState >= 0)
                {
                    RankPoints += ((int)levelState - (int)currentLevelState);
                }
                else
                {
                    RankPoints += (int)levelState;
                    if (CurrentLevel == 9) Fuel += 6;
                }
            }

            var nextLevel = CurrentLevel + 1;
            // Unlocks the next level of the chapter, up to index 9.
            if (nextLevel >= 10) return;

            if (!IsLevelUnlocked(nextLevel))
                PrefsManager.SetLevelState(LevelState.NotPlayed, CurrentChapter, nextLevel);
        }

        public int CalculateGainedPointsOfChapter(int chapterId)
        {
            var chapterState = PrefsManager.GetChapterState(chapterId);
            if (chapterState == ChapterState.Locked) return 0;

            var points = 0;
            // Adds the state values of levels 0 to 9 in order and stops at the first Locked or
            // NotPlayed level, so later levels are not counted.
            for (var i = 0; i < 10; ++i)
            {
                var levelState = PrefsManager.GetLevelState(chapterId, i);
                if (levelState == LevelState.Locked || levelState == LevelState.NotPlayed)
                    break;

                points += (int)levelState;
            }

            return points;
        }
    }
}
