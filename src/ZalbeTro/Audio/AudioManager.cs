/*
 * Keeps music and sound volumes in PlayerPrefs and plays clips looked up by name. Init adds one
 * looping AudioSource for music. Each sound gets its own temporary AudioSource on the same object,
 * removed after the clip ends. The sound volume is copied to every other AudioSource found in the
 * scene whenever it is set. The static members forward to the singleton Instance.
 */
using System.Collections.Generic;
using System.Linq;
using ZalbeTro.Utils.Extensions;
using DG.Tweening;
using UnityEngine;
using UniRx;
using Random = UnityEngine.Random;

namespace ZalbeTro.Audio
{
    public class AudioManager : MonoSingleton<AudioManager>
    {
        public List<AudioClip> musicClips;
        public List<AudioClip> sounds;

        AudioSource musicSource;
        float mVol = 0;
        float sVol = 0;
        
        public float Sound
        {
            get { return sVol; }
            set
            {
                // Each set stores the value before applying it, so the saved setting always
                // matches the last value written.
                sVol = value;
                PlayerPrefs.SetFloat("snd", sVol);
                ApplyVolume();
            }
        }

        public float Music
        {
            get { return mVol;  }
            set
            {
                mVol = value;
                PlayerPrefs.SetFloat("msc", mVol);
                musicSource.volume = mVol;
            }
        }

        public static float Volume
        {
            get => Instance.Sound;
            set => Instance.Sound = value;
        }

        protected override void Init()
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            musicSource.spatialBlend = 0;
            
            // Volumes default to 1 when nothing has been saved yet.
            mVol = PlayerPrefs.GetFloat("msc", 1);
            sVol = PlayerPrefs.GetFloat("snd", 1);
            
            musicSource.volume = mVol;
            ApplyVolume();
        }

        public void ApplyVolume()
        {
            // Only sources that exist at the moment of the call are updated.
            FindObjectsOfType<AudioSource>().Where(x => x != musicSource).ToList().ForEach(x => x.volume = Sound);
        }

        public Tween DoMusic(float target, float duration)
        {
            // SetUpdate(true) runs the tween on unscaled time, so fades continue while
            // Time.timeScale is 0. Every step goes through the Music setter, which also writes
            // PlayerPrefs. For example, DoMusic(0, 2) fades from the current volume to silence
            // over two seconds.
            return DOTween.To(() => Music, x => Music = x, target, duration).SetUpdate(true);
        }

        public void PlayMusic(string filename)
        {
            var clip = musicClips.Find(x => x.name == filename);
            // Stopping and resetting time restarts the track from the beginning, even when the
            // same clip is already playing.
            musicSource.Stop();
            musicSource.clip = clip;
            musicSource.time = 0;
            musicSource.Play();
        }

        public void PlaySound(string filename)
        {
            var clip = sounds.Find(x => x.name == filename);
            if (clip != null)
            {
                var source = gameObject.AddComponent<AudioSource>();
                source.spatialBlend = 0;
                source.clip = clip;
                source.Play();
                // A 2-second clip is destroyed after 2.1 seconds of real time. AddTo(this) ties
                // the subscription to this object's lifetime.
                Observable.ReturnUnit().Delay(System.TimeSpan.FromSeconds(clip.length + 0.1f), Scheduler.MainThreadIgnoreTimeScale).Subscribe(_ => Destroy(source)).AddTo(this);
            }

        }

        public static void Play(string filename)
        {
            Instance.PlaySound(filename);
        }

        public static void StartMusic(string filename)
        {
            Instance.PlayMusic(filename);
        }

        public static string GetRandomStringfromArray(string[] s)
        {
            if (s == null || s.Length <= 0)
                return null;
            // The int overload of Random.Range excludes its maximum, so the index stays between 0
            // and Length - 1.
            return s[Random.Range(0, s.Length)];
        }

        public static string GetRandomStringfromArray(List<string> s)
        {
            if (s == null || s.Count <= 0)
                return null;
            return s[Random.Range(0, s.Count)];
        }

        public static void PlayRandom(string[] s)
        {
            Play(GetRandomStringfromArray(s));
        }
        
        public static void PlayRandom(List<string> s)
        {
            Play(GetRandomStringfromArray(s));
        }
    }
}
