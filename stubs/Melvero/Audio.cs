// Replacement for the maker's framework, written from its callers: sounds and music on audio sources (null sources are ignored).
using System;
using DG.Tweening;
using UnityEngine;

namespace Melvero.Audio
{
    public static class Sound
    {
        public static void Play(AudioSource source)
        {
            if (source != null)
                source.Play();
        }

        // A negative volume or pitch keeps the source's own.
        public static void Play(AudioSource source, double volume, double pitch)
        {
            if (source == null)
                return;
            if (volume >= 0)
                source.volume = (float)volume;
            if (pitch >= 0)
                source.pitch = (float)pitch;
            source.Play();
        }

        public static void Stop(AudioSource source)
        {
            if (source != null)
                source.Stop();
        }

        public static void Fade(AudioSource source, double duration, double from, double to, Action<AudioSource> callback)
        {
            if (source == null)
                return;
            DOTween.To(volume => source.volume = volume, (float)from, (float)to, (float)duration)
                .OnComplete(() => callback?.Invoke(source));
        }
    }

    public static class Music
    {
        // Music fades while it plays: a silent source starts first.
        public static void Fade(AudioSource source, double duration, double from, double to, Action<AudioSource> callback)
        {
            if (source != null && !source.isPlaying)
                source.Play();
            Sound.Fade(source, duration, from, to, callback);
        }
    }

    // The pitch of a run of quick plays: it rises by step while the plays come less than a second apart.
    [Serializable]
    public struct State
    {
        double pitch;
        float time;

        public double Update(double step)
        {
            float now = UnityEngine.Time.time;
            pitch = pitch == 0 || now - time > 1f ? 1.0 : pitch + step;
            time = now;
            return pitch;
        }
    }
}
