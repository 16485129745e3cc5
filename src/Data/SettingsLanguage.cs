/*
 * Links a Unity system language to a locale string and a flag sprite.
 */
using UnityEngine;

namespace Data
{
    [System.Serializable]
    public class SettingsLanguage
    {
        public SystemLanguage SystemLanguage;
        public string Locale;
        public Sprite FlagSprite;
    }
}
