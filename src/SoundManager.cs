using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Plays the XACT cues: effects fire and forget, and one music cue plays at a time. The
    /// categories "Default" (effects) and "Music" carry the volumes set in Options.
    /// </summary>
    public static class SoundManager
    {
        #region Fields
        static AudioEngine audioEngine;
        static WaveBank waveBank;
        static SoundBank soundBank;

        /// <summary>
        /// The music now playing, or null.
        /// </summary>
        static Cue music;
        #endregion

        #region Initialization
        /// <summary>
        /// Loads the engine and both banks from Content\Audio and has the engine updated once
        /// per frame by a component of the game.
        /// </summary>
        public static void Initialize(Game game, string engineFile, string waveBankFile, string soundBankFile)
        {
            audioEngine = new AudioEngine("Content\\Audio\\" + engineFile);
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\" + waveBankFile);
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\" + soundBankFile);

            game.Components.Add(new AudioEngineUpdater(game));
        }

        /// <summary>
        /// Updates the audio engine with the game.
        /// </summary>
        class AudioEngineUpdater : GameComponent
        {
            public AudioEngineUpdater(Game game)
                : base(game)
            {
            }

            public override void Update(GameTime gameTime)
            {
                audioEngine.Update();
            }
        }
        #endregion

        #region Effects
        public static void PlayCue(string cueName)
        {
            soundBank.PlayCue(cueName);
        }

        public static void SetSoundFXVolume(float volume)
        {
            audioEngine.GetCategory("Default").SetVolume(volume);
        }
        #endregion

        #region Music
        /// <summary>
        /// Stops the music playing now and plays the named cue in its place.
        /// </summary>
        public static void PlayMusic(string cueName)
        {
            StopMusic();

            music = soundBank.GetCue(cueName);
            music.Play();
        }

        public static void StopMusic()
        {
            if (music != null)
            {
                music.Stop(AudioStopOptions.Immediate);
                music = null;
            }
        }

        public static void PauseMusic()
        {
            if (music != null && music.IsPlaying)
                music.Pause();
        }

        public static void ResumeMusic()
        {
            if (music != null && music.IsPaused)
                music.Resume();
        }

        public static void SetMusicVolume(float volume)
        {
            audioEngine.GetCategory("Music").SetVolume(volume);
        }
        #endregion
    }
}
