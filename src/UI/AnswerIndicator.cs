/*
 * Shows the correct or wrong sprite, then a coroutine hides the object after ShowTime seconds. A
 * new answer restarts that wait, so fast answers keep the indicator visible until ShowTime after
 * the last one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Shows for a moment whether the word just formed was correct.
    /// </summary>
    public class AnswerIndicator : MonoBehaviour
    {
        public Image Image;
        public Sprite CorrectSprite;
        public Sprite WrongSprite;
        public float ShowTime = 0.5f;

        public void ShowCorrect()
        {
            Show(CorrectSprite);
        }

        public void ShowWrong()
        {
            Show(WrongSprite);
        }

        private void Show(Sprite sprite)
        {
            // The object is activated first because Unity cannot start a coroutine on an inactive
            // GameObject.
            gameObject.SetActive(true);
            Image.sprite = sprite;

            StopAllCoroutines();
            StartCoroutine(Hide());
        }

        private IEnumerator Hide()
        {
            yield return new WaitForSeconds(ShowTime);

            gameObject.SetActive(false);
        }
    }
}
