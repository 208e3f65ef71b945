// Stand-in for the Unity engine: audio, lights, UI parts, sprites and the script attributes.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays in unscaled time: a pause does not hold the clip.
    public class AudioSource : Behaviour
    {
        private double playedAt;
        private bool playing;

        public AudioClip clip { get; set; }

        public bool isPlaying { get { return playing && clip != null && Time.unscaledTimeAsDouble - playedAt < clip.length; } }

        public void Play()
        {
            playing = true;
            playedAt = Time.unscaledTimeAsDouble;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>
    /// This stub's Light has no members, unlike Unity's Light with its colour, intensity and range.
    /// </summary>
    public class Light : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class Sprite : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// This stub drops the bounds, unlike Unity, whose RangeAttribute keeps them as min and
        /// max.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; }

        public UnityEngine.Color color { get; set; } = UnityEngine.Color.white;
    }
}
