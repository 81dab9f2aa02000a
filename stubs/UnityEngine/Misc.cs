// Plain stand-in for the Unity engine: time, input, application, screen, camera, prefs, log, resources, blank art and audio.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine;

public static class Time
{
    public static float time => (float)Host.time;
    public static float deltaTime => Host.deltaTime;
    /// <summary>
    /// Fixed at 0.02 s and read-only; Unity uses the same default but lets scripts set it.
    /// </summary>
    public static float fixedDeltaTime => 0.02f;
    public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = value; } }
}

public enum KeyCode { None = 0, Escape = 27 }

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Host.keysNow.Contains(key);
}

public static class Application
{
    /// <summary>
    /// Stored only: a frame's length comes from the seconds passed to Host.Frame, not from this
    /// value.
    /// </summary>
    public static int targetFrameRate { get; set; } = -1;

    // Loads at the end of the current frame; an unknown scene is logged and ignored.
    public static void LoadLevel(string name)
    {
        if (Host.scenes.ContainsKey(name)) Host.pendingScene = name;
        else Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
    }

    public static void Quit()
    {
        PlayerPrefs.Save();
        Host.quit = true;
    }
}

public static class Screen
{
    /// <summary>
    /// Always 1920 by 1080, whatever the display or window; Unity reports the real size.
    /// </summary>
    public static int width => 1920;
    public static int height => 1080;
}

public class Camera : Behaviour
{
    public float orthographicSize { get; set; } = 5;
    public float aspect => Screen.width / (float)Screen.height;

    public static Camera main
    {
        get
        {
            foreach (GameObject g in Host.objects)
            {
                if (g.tag != "MainCamera" || !Host.Visible(g)) continue;
                var cam = g.GetComponent<Camera>();
                if (cam != null && cam.on) return cam;
            }
            return null;
        }
    }

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                           c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
    }
}

// In memory; with Host.UsePrefsFile, a plain-text file (kind, key and value on a line, tab-separated).
public static class PlayerPrefs
{
    static Dictionary<string, object> prefs = new();
    static string file;

    internal static void Clear() { prefs.Clear(); file = null; }

    internal static void UseFile(string path)
    {
        file = path;
        if (!File.Exists(path)) return;
        prefs.Clear();
        foreach (string line in File.ReadAllLines(path))
        {
            string[] f = line.Split('\t', 3);
            if (f.Length != 3) continue;
            string key = Unescape(f[1]), v = Unescape(f[2]);
            if (f[0] == "int" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
            else if (f[0] == "float" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) prefs[key] = x;
        }
    }

    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key) => GetFloat(key, 0);
    public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
    public static void SetInt(string key, int value) { prefs[key] = value; }
    public static void SetFloat(string key, float value) { prefs[key] = value; }

    public static void Save()
    {
        if (file == null) return;
        StringBuilder sb = new();
        foreach (KeyValuePair<string, object> kv in prefs)
        {
            string kind = kv.Value is int ? "int" : "float";
            string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
        }
        File.WriteAllText(file, sb.ToString());
    }

    static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
    static string Unescape(string s) => Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
}

public static class Debug
{
    public static void Log(object message) { Host.log.WriteLine(message == null ? "Null" : message.ToString()); }
}

public static class Resources
{
    public static Object Load(string path) => Host.prefabs.TryGetValue(path, out GameObject g) ? g : null;
}

public static class Gizmos
{
    public static Color color { get; set; }
    /// <summary>
    /// Draws nothing; Unity draws the line in the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 from, Vector3 to) { }
}

public class Sprite : Object
{
    Vector2 size;
    public Sprite(string name, Vector2 size) { this.name = name; this.size = size; }
    public Bounds bounds => new Bounds(Vector3.zero, size);
}

public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}

public class Renderer : Component
{
    public string sortingLayerName { get; set; } = "Default";
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite { get; set; }
}

public class AudioSource : Behaviour
{
    bool playing;
    public AudioClip clip { get; set; }
    public bool isPlaying => playing;
    public void Play() { playing = true; }
    public void Stop() { playing = false; }
    public void PlayOneShot(AudioClip clip) { }
}

public class Animator : Behaviour
{
    Dictionary<string, object> values = new();
    public void SetBool(string name, bool value) { values[name] = value; }
    public void SetFloat(string name, float value) { values[name] = value; }
}
