/*
 * Manages the answer slots for the current word. PrepareVacants builds one empty slot per letter,
 * AddChar and SetCharAtIndex fill the slots, and every change re-checks the answer. When all slots
 * are filled, the letters are joined in slot order and compared with the current pool's answers,
 * and a correct or wrong routine is queued on the main-thread dispatcher. The correct routine
 * advances the game after a quarter second; the wrong one empties all slots and returns every
 * letter tile.
 */
using System.Collections;
using System.Linq;
using System.Text;
using Controllers.Scenes;
using ExUnity;
using Managers;
using PrefabsItems;
using UnityEngine;

namespace Controllers
{
    public class VacantCharTilesController : ContainerManager<VacantCharTile>
    {
        public void PrepareVacants(int count)
        {
            Clear();

            for (var i = 0; i < count; i++)
            {
                CreateVacantCharTileItem();
            }
        }

        private void CreateVacantCharTileItem()
        {
            var vacantCharTile = CreateItem();

            // An empty slot is stored as default(char) with its tile inactive, and the other
            // methods rely on this pair.
            vacantCharTile.CharTile.Char = default(char);
            vacantCharTile.CharTile.gameObject.SetActive(false);
        }

        public void AddChar(char @char)
        {
            // Fills the first inactive slot; if none is free, the letter is dropped but the answer
            // check still runs.
            foreach (var vacantCharTile in Items)
            {
                var charTile = vacantCharTile.CharTile;

                if (charTile.IsActive) continue;

                charTile.Char = @char;
                charTile.gameObject.SetActive(true);

                break;
            }

            CheckForAnswer();
        }

        private void CheckForAnswer()
        {
            foreach (var vacantCharTile in Items)
            {
                // Any empty slot stops the check, so partial words are never compared.
                if (!vacantCharTile.CharTile.IsActive) return;
            }

            var stringBuilder = new StringBuilder();
            foreach (var vacantCharTile in Items)
            {
                var charTile = vacantCharTile.CharTile;

                stringBuilder.Append(charTile.Char);
            }

            var playerAnswer = stringBuilder.ToString();
            var gameController = GetComponentInParent<GameController>();
            var correctAnswers = gameController.CurrentWordsPool.Answers;

            // For slots C, A and T, the string "CAT" matches if any accepted answer equals it
            // exactly.
            if (correctAnswers.Any(answer => answer == playerAnswer))
            {
                SingletonUnity<UnityMainThreadDispatcher>.Instance.Enqueue(CorrectAnswer(gameController));
            }
            else
            {
                SingletonUnity<UnityMainThreadDispatcher>.Instance.Enqueue(WrongAnswer(gameController));
            }
        }

        private IEnumerator CorrectAnswer(GameController gameController)
        {
            SingletonUnity<AudioManager>.Instance.PlayCorrect();
            gameController.AnswerIndicator.ShowCorrect();

            yield return new WaitForSeconds(0.25f);

            // Time is added and the next word loaded only after the 0.25 second indicator delay.
            gameController.TimerBar.AddTime();
            gameController.NextWord();
        }

        private IEnumerator WrongAnswer(GameController gameController)
        {
            gameController.AnswerIndicator.ShowWrong();

            yield return new WaitForSeconds(0.25f);

            foreach (var vacantCharTile in Items)
            {
                vacantCharTile.CharTile.Char = default(char);
                vacantCharTile.CharTile.gameObject.SetActive(false);
            }

            gameController.CharTilesController.ShowAllChars();
        }

        public bool IsCharAtIndexCorrect(int index, char correctChar)
        {
            var charTile = Items[index].CharTile;
            // An inactive slot never counts as correct, whatever character it holds.
            return charTile.gameObject.activeInHierarchy && charTile.Char == correctChar;
        }

        public char GetCharAtIndex(int index)
        {
            return Items[index].CharTile.Char;
        }

        public void SetCharAtIndex(int index, char @char)
        {
            var charTile = Items[index].CharTile;
            charTile.Char = @char;
            // Passing default(char) empties and hides the slot.
            charTile.gameObject.SetActive(@char != default(char));

            CheckForAnswer();
        }
    }
}
