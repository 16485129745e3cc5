/*
 * Labels one daily bonus entry with its localized day number and exposes the bonus amount parsed
 * from its value text.
 */
using System;
using System.Linq;
using ExUnity;
using UnityEngine;
using UnityEngine.UI;

namespace PrefabsItems
{
    /// <summary>
    /// Класс каждого дневного бонуса
    /// </summary>
    public class DailyBonusItem : MonoBehaviour
    {
        public Text ValueText;
        public Text DayText;

        public Image BackgroundImage => GetComponent<Image>();

        /// <summary>
        /// Значение бонуса
        /// </summary>
        public int Value => ValueText.text.ToInt32();

        private void Awake()
        {
            // The day comes from the last character of the GameObject's name, plus one. A name
            // ending in "2" shows day 3, so names must end in a single digit.
            var day = Convert.ToInt32(gameObject.name.Last().ToString()) + 1;
            DayText.text = LanguageManager.Instance.GetLocalizedValue("Day") + $" {day}";
        }
    }
}
