using Data;
using ExUnity;
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Panels
{
    /// <summary>
    /// Класс для панели с количеством топлива
    /// </summary>
    public class FuelPanel : Panel
    {
        public Text FuelText;

        private void Awake()
        {
            var player = SingletonUnity<Player>.Instance;
            // Subscribes in Awake and unsubscribes in OnDestroy, so the destroyed panel is never
            // called.
            player.FuelChanged += UpdateFuel;
            // Draws the current amount at once instead of waiting for the first change event.
            UpdateFuel(player.Fuel);
        }

        private void OnDestroy()
        {
            SingletonUnity<Player>.Instance.FuelChanged -= UpdateFuel;
        }

        /// <summary>
        /// Обновить количество топлива
        /// </summary>
        private void UpdateFuel(int fuel)
        {
            FuelText.text = fuel.ToString();
        }

        /// <summary>
        /// Показать диалоговое окно для добавления топлива
        /// </summary>
        public void AddFuel()
        {
            SingletonUnity<AudioManager>.Instance.PlayTap();
            Instantiate(Resources.Load("Prefabs/ShopDialog"));
        }
    }
}
