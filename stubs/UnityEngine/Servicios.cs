// Stand-in for the Unity engine's services: Time, Application, Input, PlayerPrefs (a text file), and
// plain components with no output (sound, particles, renderer, canvas, sprite, texture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static int targetFrameRate = 60;
        public static event Action quitting;

        /// <summary>
        /// This stub only raises quitting; Unity's Quit also ends the running player, and is
        /// ignored in the editor.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public enum KeyCode { Space = 32, P = 112 }

    /// <summary>The host sets these for one frame; the frame loop clears them.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> ejes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
        public static bool botonIzquierdo;

        /// <summary>
        /// An axis name that was never set gives 0 in this stub, while Unity throws for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => ejes.TryGetValue(axisName, out float valor) ? valor : 0;
        /// <summary>
        /// Only button 0 can read as held here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && botonIzquierdo;
        public static bool GetKeyDown(KeyCode key) => teclas.Contains(key);

        internal static void Limpiar()
        {
            ejes.Clear();
            teclas.Clear();
            botonIzquierdo = false;
        }
    }

    /// <summary>
    /// Kept in a text file, one "key TAB value" a line, under the user's home, or where the
    /// PLAYERPREFS_FILE environment variable points. Every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> valores;

        static string Ruta => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".juego-cartas", "playerprefs.txt");

        static Dictionary<string, string> Valores
        {
            get
            {
                if (valores != null) return valores;
                valores = new Dictionary<string, string>();
                if (File.Exists(Ruta))
                    foreach (string[] linea in File.ReadAllLines(Ruta).Select(l => l.Split('\t', 2)).Where(l => l.Length == 2))
                        valores[linea[0]] = linea[1];
                return valores;
            }
        }

        public static int GetInt(string key) => Valores.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;

        public static float GetFloat(string key, float defaultValue) =>
            Valores.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static void SetInt(string key, int value) => Poner(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Poner(key, value.ToString(CultureInfo.InvariantCulture));

        static void Poner(string clave, string valor)
        {
            Valores[clave] = valor;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Ruta)));
            File.WriteAllLines(Ruta, Valores.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            Valores.Clear();
            Save();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float segundos;
        public WaitForSeconds(float seconds) => segundos = seconds;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop because no clip plays out; in Unity it turns false when
        /// the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        Material material_;
        public Material material => material_ ??= new Material();
    }

    public class Canvas : Behaviour { }
    public class Sprite : Object { }
    public class Texture2D : Object { }
}
