using Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// The level's time, running down while the level is played; the part left gives the stars.
    /// </summary>
    public class TimerBar : MonoBehaviour
    {
        public Image FillImage;

        public float Duration = 60f;

        /// <summary>
        /// Seconds given back for each correct word.
        /// </summary>
        public float TimePerWord = 3f;

        private float _timeLeft;

        private bool _running;

        public void Restart()
        {
            _timeLeft = Duration;
            _running = true;
            UpdateFill();
        }

        public void Stop()
        {
            _running = false;
        }

        public void Resume()
        {
            _running = true;
        }

        /// <summary>
        /// Gives time back only while some is left: a timer that has run out stays out.
        /// </summary>
        public void AddTime()
        {
            if (_timeLeft <= 0f) return;

            _timeLeft = Mathf.Min(Duration, _timeLeft + TimePerWord);
            UpdateFill();
        }

        private void Update()
        {
            if (!_running) return;

            _timeLeft = Mathf.Max(0f, _timeLeft - Time.deltaTime);
            UpdateFill();
        }

        private void UpdateFill()
        {
            FillImage.fillAmount = _timeLeft / Duration;
        }

        /// <summary>
        /// Over two thirds left gives three stars, over one third two, any time left one, none zero.
        /// </summary>
        public LevelState GetLevelState()
        {
            var part = _timeLeft / Duration;
            if (part > 2f / 3f) return LevelState.ThreeRank;
            if (part > 1f / 3f) return LevelState.TwoRank;
            return part > 0f ? LevelState.OneRank : LevelState.ZeroRank;
        }
    }
}
