using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    /// <summary>
    /// Keeps the game's sounds and songs by name, loaded through the game's content manager. One
    /// song plays at a time through the MediaPlayer; each sound has one instance, so a sound can be
    /// asked whether it is still playing.
    /// </summary>
    public class AudioManager : GameComponent
    {
        private Dictionary<string, SoundEffectInstance> sounds = new Dictionary<string, SoundEffectInstance>();
        private Dictionary<string, Song> songs = new Dictionary<string, Song>();

        public AudioManager(Game game)
            : base(game)
        {
        }

        public void LoadSound(string name, string assetName)
        {
            sounds[name] = Game.Content.Load<SoundEffect>(assetName).CreateInstance();
        }

        /// <summary>
        /// Loads a song that sits in the content root under its own name.
        /// </summary>
        public void LoadSong(string name)
        {
            LoadSong(name, name);
        }

        public void LoadSong(string name, string assetName)
        {
            songs[name] = Game.Content.Load<Song>(assetName);
        }

        public void PlaySong(string name)
        {
            PlaySong(name, false);
        }

        /// <summary>
        /// Replaces whatever song is playing. A repeating song starts again when it ends.
        /// </summary>
        public void PlaySong(string name, bool isRepeating)
        {
            MediaPlayer.IsRepeating = isRepeating;
            MediaPlayer.Play(songs[name]);
        }

        public bool IsSongPaused
        {
            get { return MediaPlayer.State == MediaState.Paused; }
        }

        public void PauseSong()
        {
            MediaPlayer.Pause();
        }

        public void ResumeSong()
        {
            MediaPlayer.Resume();
        }

        /// <summary>
        /// Starts the sound from the beginning, cutting off a play still running.
        /// </summary>
        public void PlaySound(string name)
        {
            sounds[name].Stop();
            sounds[name].Play();
        }

        public bool IsSoundPlaying(string name)
        {
            return sounds[name].State == SoundState.Playing;
        }
    }
}
