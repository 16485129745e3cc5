/*
 * Plays the game's music and sound effects through two AudioSources and keeps their on/off
 * switches in PrefsManager. Awake applies the saved switches, each TurnOn or TurnOff call sets its
 * source and writes the pref back, and the Toggle methods flip according to the pref. Music runs
 * as a chain: PlayMusicClip schedules PlayNextMusic by name for the end of the clip, and
 * PlayNextMusic picks the next clip for the active scene and calls PlayMusicClip again. Effects go
 * through PlaySoundClip as one-shots on SoundSource.
 */
using Controllers.Scenes;
using ExUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers
{
    public class AudioManager : SingletonUnity<AudioManager>
    {
        public AudioSource SoundSource;

        public AudioSource MusicSource;

        public AudioClip MainThemeClip;
        public AudioClip PopUpClip;
        public AudioClip TapClip;
        public AudioClip SwipeClip;
        public AudioClip LevelTapClip;
        public AudioClip CharTapClip;
        public AudioClip CorrectClip;
        public AudioClip HintClip;
        public AudioClip NotSufficientHintClip;
        public AudioClip CoinClip;
        public AudioClip FuelRefillClip;
        public AudioClip LevelCompletedClip;
        public AudioClip ChapterCompletedClip;

        public override void Awake()
        {
            base.Awake();

            // Reapplying the saved switch also writes the same value back to prefs.
            if (IsMusicOn)
            {
                TurnOnMusic();
            }
            else
            {
                TurnOffMusic();
            }

            if (IsSoundOn)
            {
                TurnOnSound();
            }
            else
            {
                TurnOffSound();
            }
        }

        public static bool IsMusicOn
        {
            // Read from prefs on each access, so the toggles follow the saved setting, not the
            // source's current state.
            get { return PrefsManager.IsMusicOn(); }
        }

        public static bool IsSoundOn
        {
            get { return PrefsManager.IsSoundOn(); }
        }

        public void TurnOnSound()
        {
            // A volume of 0 when off also keeps one-shot effects on this source silent.
            SoundSource.volume = 1;
            SoundSource.Play();
            PrefsManager.SetSoundOn();
        }

        public void TurnOffSound()
        {
            SoundSource.volume = 0;
            SoundSource.Stop();
            PrefsManager.SetSoundOff();
        }

        public void TurnOnMusic()
        {
            // Music plays at 0.75 volume against 1 for effects.
            MusicSource.volume = 0.75f;
            MusicSource.Play();
            PrefsManager.SetMusicOn();
        }

        public void TurnOffMusic()
        {
            MusicSource.volume = 0;
            // Music is paused, not stopped, so turning it back on resumes from the same point.
            MusicSource.Pause();
            PrefsManager.SetMusicOff();
        }

        public void ToggleMusic()
        {
            if (IsMusicOn)
            {
                TurnOffMusic();
            }
            else
            {
                TurnOnMusic();
            }
        }

        public void ToggleSound()
        {
            if (IsSoundOn)
            {
                TurnOffSound();
            }
            else
            {
                TurnOnSound();
            }
        }

        /// <summary>
        /// Pauses only the sources that are switched on, and the switch to the next track with the
        /// music. The saved prefs stay as they are, so RevertAudio can bring back the same state.
        /// </summary>
        public void MuteAudio()
        {
            if (IsSoundOn)
            {
                SoundSource.Pause();
            }

            if (IsMusicOn)
            {
                MusicSource.Pause();
                // The name must match PlayNextMusic exactly, because Invoke and CancelInvoke look
                // the method up by string.
                CancelInvoke("PlayNextMusic");
            }
        }

        public void RevertAudio()
        {
            if (IsSoundOn)
            {
                SoundSource.Play();
            }

            if (IsMusicOn)
            {
                MusicSource.Play();
                // Reschedules the switch for the time left in the clip: at 30.4 s into a 120 s
                // clip it fires after 89 s. This needs a clip already assigned to MusicSource.
                Invoke("PlayNextMusic", Mathf.Floor(MusicSource.clip.length - MusicSource.time));
            }
        }

        public void PlayMusicClip(AudioClip audioClip)
        {
            // Schedules the next track for when this clip ends, rounded down to whole seconds. A
            // 93.7 s clip switches at 93 s. A switch still pending for an earlier clip is dropped.
            CancelInvoke("PlayNextMusic");
            Invoke("PlayNextMusic", Mathf.Floor(audioClip.length));

            // The clip is swapped after scheduling; Play restarts the source with the new clip
            // from its start.
            MusicSource.clip = audioClip;
            MusicSource.Play();
        }

        private void PlayNextMusic()
        {
            // Game and LevelSelection take the chapter clip from their controller, which has to be
            // in the scene. Any other scene gets the main theme.
            switch (SceneManager.GetActiveScene().name)
            {
                case "Game":
                    PlayMusicClip(FindObjectOfType<GameController>().ChapterMusicClip);

                    break;
                case "LevelSelection":
                    PlayMusicClip(FindObjectOfType<LevelSelectionController>().ChapterMusicClip);

                    break;
                default:
                    PlayMainTheme();

                    break;
            }
        }

        public void PlayMainTheme()
        {
            PlayMusicClip(MainThemeClip);
        }

        public void PlaySoundClip(AudioClip audioClip)
        {
            // PlayOneShot lets effects overlap on the one source without replacing its clip.
            SoundSource.PlayOneShot(audioClip);
        }

        public void PlayPopUp()
        {
            PlaySoundClip(PopUpClip);
        }

        public void PlayTap()
        {
            PlaySoundClip(TapClip);
        }

        public void PlaySwipe()
        {
            PlaySoundClip(SwipeClip);
        }

        public void PlayLevelTap()
        {
            PlaySoundClip(LevelTapClip);
        }

        public void PlayCharTap()
        {
            PlaySoundClip(CharTapClip);
        }

        public void PlayCorrect()
        {
            PlaySoundClip(CorrectClip);
        }

        public void PlayHint()
        {
            PlaySoundClip(HintClip);
        }

        public void PlayNotSufficientHint()
        {
            PlaySoundClip(NotSufficientHintClip);
        }

        public void PlayCoin()
        {
            PlaySoundClip(CoinClip);
        }

        public void PlayFuelRefill()
        {
            PlaySoundClip(FuelRefillClip);
        }

        public void PlayLevelCompleted()
        {
            PlaySoundClip(LevelCompletedClip);
        }

        public void PlayChapterCompleted()
        {
            PlaySoundClip(ChapterCompletedClip);
        }
    }
}
