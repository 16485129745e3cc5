/*
 * Pairs a badge sprite and a vehicle animation name with a localized name and description, which
 * UpdateLanguage loads by index; for example, index 2 reads "Achievement2Name" and
 * "Achievement2Desc".
 */
using ExUnity;
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class Achievement
    {
        public Sprite BadgeSprite;
        public string VehicleAnimName;

        public string Name { get; private set; }
        public string Description { get; private set; }

        public void UpdateLanguage(int index)
        {
            var loc = Singleton<LanguageManager>.Instance;

            Name = loc.GetLocalizedValue("Achievement" + index + "Name");
            Description = loc.GetLocalizedValue("Achievement" + index + "Desc");
        }
    }
}
