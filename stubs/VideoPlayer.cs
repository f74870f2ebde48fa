// Stand-in for video playback, which MonoGame DesktopGL does not implement (its Video and VideoPlayer throw
// NotImplementedException). Compiled into the game, so its Video and VideoPlayer are the ones the game's code
// names. It shows no picture: Play starts a clock, State reads Playing for the video's length, then Stopped, and
// GetTexture gives a blank (black) frame. The length is read from the video file the content build copies beside the .xnb.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        public TimeSpan Duration { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        internal GraphicsDevice GraphicsDevice;
    }

    public class VideoPlayer
    {
        private Video video;
        private Stopwatch clock = new Stopwatch();
        private Texture2D frame;

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public MediaState State
        {
            get { return video != null && clock.Elapsed < video.Duration ? MediaState.Playing : MediaState.Stopped; }
        }

        public Texture2D GetTexture()
        {
            if (frame == null)
            {
                frame = new Texture2D(video.GraphicsDevice, Math.Max(1, video.Width), Math.Max(1, video.Height));
                Color[] black = new Color[frame.Width * frame.Height];
                Array.Fill(black, Color.Black);
                frame.SetData(black);
            }
            return frame;
        }
    }

    /// <summary>
    /// Reads what the pipeline's video writer wrote, in place of MonoGame's reader of the same name.
    /// </summary>
    internal class VideoReader : ContentTypeReader<Video>
    {
        [ModuleInitializer]
        internal static void Register()
        {
            ContentTypeReaderManager.AddTypeCreator("Microsoft.Xna.Framework.Content.VideoReader", () => new VideoReader());
        }

        protected override Video Read(ContentReader input, Video existingInstance)
        {
            string fileName = input.ReadObject<string>();
            input.ReadObject<int>();
            Video video = new Video();
            video.Width = input.ReadObject<int>();
            video.Height = input.ReadObject<int>();
            input.ReadObject<float>();
            input.ReadObject<int>();
            video.GraphicsDevice = ((IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            string path = Path.Combine(input.ContentManager.RootDirectory, Path.GetDirectoryName(input.AssetName), fileName);
            using (Stream stream = TitleContainer.OpenStream(path))
                video.Duration = Mp4Duration(stream);
            return video;
        }

        /// <summary>
        /// The movie header box ("mvhd") of an MP4 file holds its time scale and its duration in that scale.
        /// </summary>
        private static TimeSpan Mp4Duration(Stream stream)
        {
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            byte[] data = memory.ToArray();
            int at = System.Text.Encoding.ASCII.GetString(data).IndexOf("mvhd") + 4;
            bool wide = data[at] == 1;
            at += wide ? 20 : 12;
            double timeScale = BigEndian(data, at, 4);
            double duration = BigEndian(data, at + 4, wide ? 8 : 4);
            return TimeSpan.FromSeconds(duration / timeScale);
        }

        private static ulong BigEndian(byte[] data, int at, int length)
        {
            ulong value = 0;
            for (int i = 0; i < length; i++)
                value = (value << 8) | data[at + i];
            return value;
        }
    }
}
