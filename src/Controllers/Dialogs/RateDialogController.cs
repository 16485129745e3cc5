/*
 * Rate prompt shown after a level. Both buttons close it, and closing opens the level-complete
 * dialog with the stored game controller. Rate also opens the store page, records the rating in
 * PrefsManager and grants 16 fuel.
 */
using System;
using System.IO;
using Controllers.Scenes;
using Data;
using ExUnity;
using Managers;
using Others;
using UI;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Utils = Others.Utils;

namespace Controllers.Dialogs
{
    public class RateDialogController : DialogController
    {
        [SerializeField] private GameController _gameController;

        public static readonly Tuple<int, int>[] Appearing = new[]
        {
            new Tuple<int, int>(0, 0),
            new Tuple<int, int>(0, 2),
            new Tuple<int, int>(0, 6),
            new Tuple<int, int>(1, 0),
            new Tuple<int, int>(1, 2),
            new Tuple<int, int>(1, 6),
        };

        public static RateDialogController Create(GameController gameController)
        {
            var prefab =
                ((GameObject) Resources.Load("Prefabs/RateDialog")).GetComponent<RateDialogController>();
            prefab._gameController = gameController;
            return prefab;
        }

        public override void Close()
        {
            // Created before base.Close, so the level-complete dialog follows this one.
            var prefab = LevelCompleteDialogController.Create(_gameController);
            Instantiate(prefab);

            base.Close();
        }

        public void Later()
        {
            Close();
        }

        public void Rate()
        {
            // Close runs first, so the level-complete dialog is queued before the store page
            // opens.
            Close();

            Others.Utils.OpenRatePage();
            PrefsManager.SetToRated();
            SingletonUnity<Player>.Instance.Fuel += 16;
        }
    }
}
