/*
 * The tests boot the host, resolve the audio and static data services, call Init, and then read
 * the AudioSources on the GlobalAudioHolder. They compare those sources with the configured clips,
 * the mixer volume and the saved settings.
 */
using System.Linq;
using Code.Audio;
using Code.Gameplay.StaticData;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests
{
    /// <summary>AudioService: clips from the configs, channels on and off through settings and mixers.</summary>
    public class AudioTests : GameTest
    {
        /// <summary>
        /// Scans every scene object; First throws when no holder exists, so callers use it only
        /// after Boot.
        /// </summary>
        internal static GlobalAudioHolder Holder() =>
            SceneRegistry.AllObjects().Select(g => g.GetComponent<GlobalAudioHolder>()).First(h => h != null);

        [Fact]
        public void SfxAndMusicPlayTheirConfiguredClips()
        {
            Boot();
            var audio = Resolve<IAudioService>();
            var data = Resolve<IStaticDataService>();
            audio.Init();

            audio.PlaySfx(SfxTypeId.Merge);
            audio.PlayGameCoreMusic();
            audio.SetActiveSfx(false);
            // This shot is made while SFX is off; the assertion below expects lastOneShot to still
            // be the Merge clip.
            audio.PlaySfx(SfxTypeId.DestructionStone);

            Assert.Same(data.GetSfxConfig(SfxTypeId.Merge).AudioClip, Holder().SfxSource.lastOneShot);
            AudioSource music = Holder().MusicSource;
            Assert.Same(data.GetMusicConfig(MusicTypeId.Gameplay).AudioClip, music.clip);
            Assert.True(music.isPlaying && music.loop);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SwitchingAChannelSetsItsMixerAndIsSaved(bool music)
        {
            Boot();
            var audio = Resolve<IAudioService>();
            audio.Init();
            AudioMixers mixers = Resolve<IStaticDataService>().GetAudioMixers();
            AudioMixer mixer = music ? mixers.MusicMixer : mixers.SfxMixer;

            // Switches off and then back on, so the second pass shows that the switch is undone as
            // well.
            foreach (bool on in new[] { false, true })
            {
                if (music)
                    audio.SetActiveMusic(on);
                else
                    audio.SetActiveSfx(on);

                mixer.GetFloat("Volume", out float volume);
                // The exposed "Volume" parameter reads 0 when the channel is on and -80 when it is
                // off.
                Assert.Equal(on ? 0f : -80f, volume);
                // The setting must reach the save as well as the mixer.
                Assert.Equal(on, music ? SaveTests.Saved().IsActiveMusic : SaveTests.Saved().IsActiveSfx);
            }
        }

        [Fact]
        public void LeavingTheMainMenuStopsTheMusic()
        {
            Boot();
            Resolve<IAudioService>().PlayHomeScreenMusic();
            Assert.True(Holder().MusicSource.isPlaying);

            Host.Click("Play");
            // One second lets the scene change finish before the music source is read.
            Host.Wait(1f);

            Assert.False(Holder().MusicSource.isPlaying);
        }
    }
}
