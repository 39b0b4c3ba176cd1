// Stand-in for the rest of Unity's core API that the game calls: Application, Screen, Debug,
// Camera, Canvas, CanvasGroup, Shader, Material, Sprite, Texture2D, AudioClip, AudioSource,
// AnimationCurve, TextAsset, ScriptableObject, TextEditor, GUIUtility and the inspector attributes.
// There is no window, renderer or sound device: these keep the state the game sets and reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Fixed or stored values stand in for Unity's engine state. Properties give constants or what
    /// the game last set, the save folder comes from an environment variable, and logging goes to
    /// the console.
    /// </summary>
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Hindi, Unknown
    }

    public static class Application
    {
        /// <summary>Environment variable that moves the save folder (tests point it at a temp folder).</summary>
        public const string PersistentDataPathVariable = "PERSISTENT_DATA_PATH";

        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor => false;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The language of the current UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string english = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(english, out SystemLanguage language) ? language : SystemLanguage.English;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080 landscape, unlike Unity, which reports the real display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static ScreenOrientation orientation => ScreenOrientation.LandscapeLeft;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    /// <summary>No projection: a screen pixel is a world unit.</summary>
    public class Camera : Behaviour
    {
        private static Camera _main;

        public static Camera main
        {
            get
            {
                // Unity gives null when no camera is tagged MainCamera; this stub makes one on
                // first use.
                if (_main == null)
                    _main = new GameObject("Main Camera").AddComponent<Camera>();
                return _main;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out int id))
                _ids[name] = id = _ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        private Dictionary<int, float> _floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) => _floats[nameID] = value;
        public float GetFloat(int nameID) => _floats.TryGetValue(nameID, out float value) ? value : 0f;

        internal override Object CloneObject()
        {
            var copy = (Material)base.CloneObject();
            copy._floats = new Dictionary<int, float>(_floats);
            return copy;
        }
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) => this.text = text;
        public string text { get; internal set; } = "";
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>No sound device: play, stop and pause only change the source's state.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played as a one-shot.</summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => lastOneShot = oneShot;
    }

    [Serializable]
    public class AnimationCurve
    {
    }

    /// <summary>Copy puts the selection in GUIUtility.systemCopyBuffer; there is no OS clipboard.</summary>
    public class TextEditor
    {
        private int _start;
        private int _end;

        public string text { get; set; } = "";

        public void SelectAll()
        {
            _start = 0;
            _end = text.Length;
        }

        public void Copy()
        {
            if (_end > _start)
                GUIUtility.systemCopyBuffer = text.Substring(_start, _end - _start);
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// Header, Tooltip, Space, Range and TextArea drop their arguments here, while Unity's keep
    /// them in public fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Stand-in for Unity's AudioMixer: SetFloat and GetFloat keep the exposed value.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is accepted and true returned; Unity returns false for a name that is not
            // an exposed parameter.
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Stand-in for Unity's UnityEngine.Serialization attribute.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
