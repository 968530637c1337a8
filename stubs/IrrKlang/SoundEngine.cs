// Stand-in for the irrKlang sound engine, which no package registry serves. It keeps the
// sound sources and the live sounds the frontend asks for and times them, but no audio comes out.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace IrrKlang
{
    public class ISoundEngine
    {
        private readonly Dictionary<string, ISoundSource> sources = new Dictionary<string, ISoundSource>();
        private readonly List<ISound> sounds = new List<ISound>();

        public float SoundVolume { get; set; } = 1f;

        public ISoundSource AddSoundSourceFromIOStream(Stream stream, string name)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            ISoundSource source = new ISoundSource(name, copy.ToArray());
            sources[name] = source;
            return source;
        }

        public ISoundSource GetSoundSource(string name)
        {
            ISoundSource source;
            return sources.TryGetValue(name, out source) ? source : null;
        }

        /// <summary>
        /// Ignores source, playLooped and enableSoundEffects and plays nothing, unlike irrKlang,
        /// which plays the source; the sound it returns only keeps time.
        /// </summary>
        public ISound Play2D(ISoundSource source, bool playLooped, bool startPaused, bool enableSoundEffects)
        {
            ISound sound = new ISound(this, startPaused);
            sounds.Add(sound);
            return sound;
        }

        public void SetAllSoundsPaused(bool paused)
        {
            foreach (ISound sound in sounds.ToArray())
            {
                sound.Paused = paused;
            }
        }

        public void StopAllSounds()
        {
            foreach (ISound sound in sounds.ToArray())
            {
                sound.Stop();
            }
        }

        internal void Remove(ISound sound)
        {
            sounds.Remove(sound);
        }
    }

    public class ISoundSource
    {
        internal ISoundSource(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; }

        public byte[] Data { get; }
    }

    public class ISound
    {
        private readonly ISoundEngine engine;
        private readonly Stopwatch clock = new Stopwatch();
        private bool stopped;

        internal ISound(ISoundEngine engine, bool startPaused)
        {
            this.engine = engine;
            if (!startPaused)
            {
                clock.Start();
            }
        }

        public bool Paused
        {
            get { return !clock.IsRunning; }
            set
            {
                if (value || stopped)
                {
                    clock.Stop();
                }
                else
                {
                    clock.Start();
                }
            }
        }

        /// <summary>
        /// Counts unpaused milliseconds with no end, so unlike irrKlang a sound here never finishes
        /// or loops back, and it stays in the engine until Stop.
        /// </summary>
        public uint PlayPosition
        {
            get { return (uint)clock.ElapsedMilliseconds; }
        }

        public void Stop()
        {
            stopped = true;
            clock.Reset();
            engine.Remove(this);
        }
    }
}
