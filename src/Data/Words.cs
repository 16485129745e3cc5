/*
 * Parses the current language's word list into answer pools keyed by zero-based chapter and level,
 * and hands them out per level. ParseWordsPoolsForCurrentLanguage picks the Polish or English text
 * asset, splits it into trimmed non-empty lines and feeds them to ParseLines. ParseLines tracks
 * the current chapter from 'w' lines and passes 't' and 'l' lines to their parsers. The table is
 * rebuilt only on first use or when RequireReload is set, and GetWordsPool needs a parse to have
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controllers.Scenes;
using ExUnity;
using UnityEngine;
// ReSharper disable UnusedMember.Global

namespace Data
{
    public class Words : ScriptableObject
    {
        /// <summary>
        /// Key is (chapter, level), both zero-based; the tutorial pool sits under (-1, -1).
        /// </summary>
        private Dictionary<Tuple<int, int>, List<WordsPool>> _wordsPools;

        public TextAsset PolishWords;

        public TextAsset EnglishWords;

        private TextAsset TextAssetForCurrentLanguage
        {
            get
            {
                var currentLanguageId = Singleton<LanguageManager>.Instance.CurrentLanguage.Id;

                switch (currentLanguageId)
                {
                    // Any language other than Polish falls back to the English asset.
                    case SystemLanguage.Polish:
                        return PolishWords;
                    default:
                        return EnglishWords;
                }
            }
        }

        public bool RequireReload { get; set; }

        public bool Loaded { get; private set; }

        public void ParseWordsPoolsForCurrentLanguage()
        {
            if (_wordsPools == null)
            {
                RequireReload = true;
            }

            if (!RequireReload)
            {
                return;
            }

            // If parsing throws, Loaded stays false and RequireReload stays true, so the next call
            // parses again from scratch.
            Loaded = false;
            _wordsPools = new Dictionary<Tuple<int, int>, List<WordsPool>>();

            // Trim also strips the carriage return left by CRLF files, and dropping empty lines
            // keeps line[0] in ParseLines in range.
            var words = TextAssetForCurrentLanguage.text.Split('\n').
                Select(x => x.Trim()).
                Where(x => !string.IsNullOrEmpty(x));

            ParseLines(words);

            Loaded = true;
            RequireReload = false;
        }

        private void ParseLines(IEnumerable<string> lines)
        {
            // Level lines that come before any 'w' line are filed under chapter -1, and lines
            // starting with any other character are ignored.
            var currentChapterId = -1;

            foreach (var line in lines)
            {
                switch (line[0])
                {
                    case 't':
                        ParseTutorialLine(line);

                        break;
                    case 'w':
                        // When the rest of the line reads as 3, as in w3, the level lines that
                        // follow go under chapter 2.
                        currentChapterId = line.Substring(1).ToInt32() - 1; // zero based

                        break;
                    case 'l':
                        ParseLevelLine(line, currentChapterId);
                        break;
                }
            }
        }

        private void ParseTutorialLine(string line)
        {
            var equalsCharIndex = line.IndexOf('=');
            // Everything after the first '=' becomes a single pool, and a later 't' line replaces
            // it.
            var wordsForTutorialRaw = line.Substring(equalsCharIndex + 1).ToUpperInvariant();
            var wordsPoolsForTutorial = new List<WordsPool>();
            var wordsPoolForTutorial = new WordsPool(wordsForTutorialRaw);

            wordsPoolsForTutorial.Add(wordsPoolForTutorial);

            var key = new Tuple<int, int>(-1, -1);
            _wordsPools[key] = wordsPoolsForTutorial;
        }

        private void ParseLevelLine(string line, int chapterId)
        {
            var equalsCharIndex = line.IndexOf('=');
            // The number sits between the leading 'l' and the '=': for l4=CAT|ACT,DOG it is 4,
            // stored as level 3.
            var levelId = line.Substring(1, equalsCharIndex - 1).ToInt32() - 1; // zero based
            // Empty entries, such as the one after a trailing comma, are dropped before the count
            // check.
            var unparsedWordsPools = line.Substring(equalsCharIndex + 1).
                Split(',').
                Where(x => !string.IsNullOrEmpty(x)).
                Select(x => x.ToUpperInvariant()).
                ToArray();

            // A short level is still stored; only an error is logged, with one-based numbers.
            if (unparsedWordsPools.Length < 10)
            {
                Debug.LogErrorFormat("Not enough words for chapter {0} level {1}!",
                    chapterId + 1, levelId + 1);
            }

            var wordsPools = unparsedWordsPools.
                Select(unparsedWordsPool => new WordsPool(unparsedWordsPool)).
                ToList();
            var key = new Tuple<int, int>(chapterId, levelId);
            // A repeated level in the same chapter replaces the earlier one.
            _wordsPools[key] = wordsPools;
        }

        public List<WordsPool> GetWordsPool(int chapterId, int levelId)
        {
            // Scans every entry and throws if no pool matches the pair or nothing was parsed yet.
            // The stored list itself is returned, so a caller's changes show up in later calls.
            return _wordsPools.
                First(x => x.Key.Item1 == chapterId && x.Key.Item2 == levelId).Value;
        }
    }

    public class WordsPool
    {
        /// <summary>
        /// Alternatives are separated by '|', and the letters come from the first one, so CAT|ACT
        /// gives answers CAT and ACT and letters C, A, T.
        /// </summary>
        public WordsPool(string wordsPool)
        {
            Answers = wordsPool.Split('|');
            Chars = Answers[0].ToCharArray();
        }

        public char[] Chars { get; }

        public string[] Answers { get; }
    }
}
