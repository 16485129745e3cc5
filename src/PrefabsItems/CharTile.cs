using Controllers.Scenes;
using ExUnity;
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace PrefabsItems
{
    /// <summary>
    /// Класс для префаба буквы
    /// </summary>
    public class CharTile : MonoBehaviour
    {
        /// <summary>
        /// Буква
        /// </summary>
        public char Char
        {
            // Reads the first character of the child text, so the text must not be empty.
            get => GetComponentInChildren<Text>().text[0];
            set => GetComponentInChildren<Text>().text = value.ToString();
        }

        /// <summary>
        /// Включён ли объект
        /// </summary>
        public bool IsActive => gameObject.activeInHierarchy;

        /// <summary>
        /// Метод для вызова при нажатии
        /// </summary>
        /// <param name="fromWordPool">Из набора слова ?</param>
        public void OnClick(bool fromWordPool)
        {
            var gameController = GetComponentInParent<GameController>();
            // Taps are ignored while tutorial steps remain.
            if (gameController.TutorialSteps.Count > 0) return;

            gameObject.SetActive(false);
            if (fromWordPool)
            {
                // A tile tapped in the letter pool fills the first empty answer slot.
                gameController.VacantCharTilesController.AddChar(Char);
            }
            else
            {
                gameController.CharTilesController.ShowChar(Char);
                // Char is read before it is cleared, so the right letter is shown again in the
                // pool.
                Char = default;
            }

            SingletonUnity<AudioManager>.Instance.PlayCharTap();
        }
    }
}
