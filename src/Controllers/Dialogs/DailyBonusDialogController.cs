/*
 * Grants a daily fuel bonus on a seven-day cycle, using the day index and time stored by
 * PrefsManager. Awake resets a broken streak and highlights today's item, and Close grants that
 * item's value and advances the day.
 */
using System;
using Data;
using ExUnity;
using Managers;
using PrefabsItems;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Controllers.Dialogs
{
    public class DailyBonusDialogController : DialogController
    {
        private const int DayDuration = 86400;

        public Sprite ActiveBgSprite;

        public DailyBonusItem[] Items;

        protected override void Awake()
        {
            base.Awake();

            var day = PrefsManager.GetDailyBonusDay();
            var time = PrefsManager.GetDailyBonusTime();

            var player = SingletonUnity<Player>.Instance;
            // When nothing is stored and the player has no fuel or rank points, the player gets 20
            // extra fuel.
            if (day == 0 && time == 0 && player.Fuel == 0 && player.RankPoints == 0)
            {
                player.Fuel += 20;
            }

            // The stored time is the claim time plus a day. A claim at T stores T+86400, so a
            // visit after T+172800 resets the streak to day 0.
            if (DateTime.UtcNow.ToUnixTimestamp() > time + DayDuration)
            {
                day = 0;
                PrefsManager.SetDailyBonusDay(day);
            }

            Items[day].BackgroundImage.sprite = ActiveBgSprite;
        }

        public void Thanks()
        {
            Close();
        }

        public override void Close()
        {
            base.Close();

            var day = PrefsManager.GetDailyBonusDay();

            SingletonUnity<Player>.Instance.Fuel += Items[day].Value;
            PrefsManager.SetDailyBonusTime(DateTime.UtcNow.ToUnixTimestamp() + DayDuration);

            // Wraps after day 6, so Items needs seven entries.
            day = day + 1 > 6 ? 0 : day + 1;
            PrefsManager.SetDailyBonusDay(day);
        }
    }
}
