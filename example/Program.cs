using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console host that plays the engine's part: loads MainMenu, then runs one command a line
/// (see the README) until quit, end of input or Application.Quit.
/// </summary>
public static class Programa
{
    public static void Main()
    {
        bool salir = false;
        // The flag is checked before each read, so a quit raised while a command runs lets that
        // command's output print and then ends the loop.
        Application.quitting += () => salir = true;
        Escenas.Registrar();
        Empezar();
        string linea;
        // ReadLine gives null at end of input; "quit" counts even with spaces around it.
        while (!salir && (linea = Console.ReadLine()) != null && linea.Trim() != "quit")
        {
            string respuesta = Ejecutar(linea);
            if (respuesta != "") Console.WriteLine(respuesta);
        }
    }

    /// <summary>Loads MainMenu as the game's first scene.</summary>
    public static void Empezar()
    {
        SceneManager.LoadScene("MainMenu");
        // LoadScene only marks the scene as pending, and the frame builds it at its end, so
        // without this frame the first command would find no objects.
        Motor.Fotograma();
    }

    /// <summary>Runs one command and returns what it prints ("" for none).</summary>
    public static string Ejecutar(string linea)
    {
        // RemoveEmptyEntries lets arguments be split by several spaces; a blank line returns ""
        // without running a frame.
        string[] partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (partes.Length == 0) return "";
        try
        {
            switch (partes[0])
            {
                case "tree":
                    // Arbol gives "" for an inactive root, and the filter keeps that from leaving
                    // a blank line.
                    return string.Join("\n", Motor.Raices().Select(r => Arbol(r, 0)).Where(t => t != ""));
                case "show":
                    // A missing path argument throws IndexOutOfRangeException here, which is
                    // reported as bad arguments.
                    return Objeto(partes[1]) is GameObject objeto ? Mostrar(objeto) : NoExiste(partes[1]);
                case "click":
                case "rclick":
                    var boton = partes[0] == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right;
                    return Puntero<IPointerClickHandler>(partes[1], h => h.OnPointerClick(new PointerEventData { button = boton }));
                case "enter":
                    return Puntero<IPointerEnterHandler>(partes[1], h => h.OnPointerEnter(new PointerEventData()));
                case "exit":
                    return Puntero<IPointerExitHandler>(partes[1], h => h.OnPointerExit(new PointerEventData()));
                case "slide":
                    var slider = Objeto(partes[1])?.GetComponent<Slider>();
                    if (slider == null) return "no slider at " + partes[1];
                    // The invariant culture makes "0.5" parse the same under any system locale.
                    slider.value = float.Parse(partes[2], CultureInfo.InvariantCulture);
                    break;
                case "key":
                    // Key names are matched ignoring case, so "space" and "Space" both work; an
                    // unknown name throws ArgumentException.
                    Input.teclas.Add(Enum.Parse<KeyCode>(partes[1], true));
                    break;
                case "drag":
                    Input.botonIzquierdo = true;
                    Input.ejes["Mouse X"] = float.Parse(partes[1], CultureInfo.InvariantCulture);
                    Input.ejes["Mouse Y"] = float.Parse(partes[2], CultureInfo.InvariantCulture);
                    break;
                case "wait":
                    // Esperar runs its own frames, so this returns early and skips the single
                    // frame at the end.
                    Motor.Esperar(float.Parse(partes[1], CultureInfo.InvariantCulture));
                    return "";
                default:
                    return "unknown command: " + partes[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // A missing argument (IndexOutOfRangeException), an unreadable number
            // (FormatException) or an unknown key name (ArgumentException) all end up here, and no
            // frame is run.
            return "bad arguments: " + linea;
        }
        catch (Exception e)
        {
            // A failing handler is printed, as the engine's console does, and the host goes on.
            Console.Error.WriteLine(e);
            return "";
        }
        // Reached only by slide, key and drag, so their change is seen by one frame.
        Motor.Fotograma();
        return "";
    }

    static GameObject Objeto(string ruta) => GameObject.Find(ruta);

    static string NoExiste(string ruta) => "no such object: " + ruta;

    // Sends a pointer event to the nearest object, from the path up, that handles it; then runs a frame.
    static string Puntero<T>(string ruta, Action<T> enviar) where T : class
    {
        var objeto = Objeto(ruta);
        if (objeto == null) return NoExiste(ruta);
        // Walks up from the object through its parents, so a click on a child reaches the nearest
        // ancestor that handles it, and only that one.
        for (var t = objeto.transform; t != null; t = t.parent)
            if (t.GetComponent<T>() is T manejador)
            {
                enviar(manejador);
                Motor.Fotograma();
                return "";
            }
        // No handler was found, so no frame is run.
        return "nothing at " + ruta + " takes that";
    }

    /// <summary>
    /// An object with activeSelf false is left out together with its whole subtree; each level
    /// indents two spaces, so a root prints at column 0 and its grandchild at column 4.
    /// </summary>
    static string Arbol(GameObject objeto, int nivel) => !objeto.activeSelf ? "" :
        string.Join("\n", Enumerable.Range(0, objeto.transform.childCount).Select(i => Arbol(objeto.transform.GetChild(i).gameObject, nivel + 1))
            .Where(t => t != "").Prepend(new string(' ', 2 * nivel) + objeto.name));

    static string Mostrar(GameObject objeto)
    {
        string texto = $"{objeto.name}: active {objeto.activeInHierarchy}, tag {objeto.tag}, position {objeto.transform.position}";
        // Transform is skipped because its position is already in the header line.
        foreach (var componente in objeto.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var tipo = componente.GetType();
            // Only members declared on Component subclasses are listed, which leaves out those of
            // Component itself, along with Behaviour's properties and indexers, which need
            // arguments to read.
            var valores = tipo.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(c => c.DeclaringType.IsSubclassOf(typeof(Component)))
                .Select(c => c.Name + "=" + Valor(c.GetValue(componente)))
                .Concat(tipo.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.DeclaringType.IsSubclassOf(typeof(Component)) && p.DeclaringType != typeof(Behaviour) && p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + "=" + Valor(p.GetValue(componente))));
            texto += $"\n  {tipo.Name}: " + string.Join(", ", valores);
        }
        return texto;
    }

    /// <summary>
    /// Component comes before UnityEngine.Object because every component is also an Object; floats
    /// print with at most two decimals, so 0.333 shows "0.33" and 1.5 shows "1.5", and lists print
    /// element by element through the same switch.
    /// </summary>
    static string Valor(object valor) => valor switch
    {
        null => "null",
        Component c => c == null ? "null" : c.gameObject.name,
        UnityEngine.Object o => o == null ? "null" : o.name,
        string s => "\"" + s + "\"",
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        Color c => $"rgba({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})",
        IList lista => "[" + string.Join(", ", lista.Cast<object>().Select(Valor)) + "]",
        _ => Convert.ToString(valor, CultureInfo.InvariantCulture),
    };
}
