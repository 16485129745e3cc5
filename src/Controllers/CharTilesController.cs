/*
 * Manages the row of letter tiles for a puzzle. It builds one tile per letter of a word pool,
 * shuffles the tiles into a new order that spells no answer, and hides or shows single tiles by
 * letter. Items comes from the container base, and every method walks it. Once Shuffle has synced
 * the sibling order, the order of Items is the order on screen.
 */
using System.Linq;
using System.Text;
using Data;
using ExUnity;
using Managers;
using PrefabsItems;

namespace Controllers
{
    public class CharTilesController : ContainerManager<VacantCharTile>
    {
        /// <summary>
        /// Joins each tile's letter in Items order; tiles A, B, C give "ABC", the string Shuffle
        /// compares with the answers.
        /// </summary>
        private string CurrentShuffle
        {
            get
            {
                var stringBuilder = new StringBuilder();
                foreach (var item in Items)
                {
                    stringBuilder.Append(item.CharTile.Char);
                }

                return stringBuilder.ToString();
            }
        }

        public void PrepareWordPool(WordsPool wordsPool)
        {
            Clear();

            foreach (var @char in wordsPool.Chars)
            {
                CreateCharTileItem(@char);
            }

            Shuffle(wordsPool.Answers);
        }

        private void CreateCharTileItem(char @char)
        {
            var item = CreateItem();
            // Each new tile is made visible, so the puzzle starts with every letter shown.
            item.CharTile.gameObject.SetActive(true);
            item.CharTile.Char = @char;
        }

        public void Shuffle(string[] answers)
        {
            bool wasSame;
            bool containsAnswer;
            // Taken before shuffling so the loop can reject a result equal to the starting order.
            var oldShuffle = CurrentShuffle;
            // The loop ends only once the order differs from the snapshot and equals no answer
            // exactly.
            do
            {
                Items.Shuffle();
                var currentShuffle = CurrentShuffle;
                wasSame = oldShuffle == currentShuffle;
                containsAnswer = answers.Any(answer => currentShuffle == answer);
            } while (containsAnswer || wasSame);

            // Walking from last to first and moving each item to the front leaves the transforms
            // in Items order: for A, B, C it places C, then B before it, then A.
            for (var i = Items.Count - 1; i >= 0; i--)
            {
                Items[i].transform.SetAsFirstSibling();
            }
        }

        public void ShowChar(char @char)
        {
            foreach (var vacantCharTile in Items)
            {
                var charTile = vacantCharTile.CharTile;
                // The break stops after the first hidden tile with this letter, so two hidden E
                // tiles need two calls.
                if (charTile.gameObject.activeInHierarchy || charTile.Char != @char)
                {
                    continue;
                }

                charTile.gameObject.SetActive(true);
                break;
            }
        }

        public void ShowAllChars()
        {
            foreach (var vacantCharTile in Items)
            {
                vacantCharTile.CharTile.gameObject.SetActive(true);
            }
        }

        public void HideChar(char @char)
        {
            foreach (var vacantCharTile in Items)
            {
                var charTile = vacantCharTile.CharTile;
                // Mirror of ShowChar: only the first visible tile with this letter is hidden.
                if (!charTile.gameObject.activeInHierarchy || charTile.Char != @char)
                {
                    continue;
                }

                charTile.gameObject.SetActive(false);
                break;
            }
        }
    }
}
