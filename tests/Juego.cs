using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.PlayerLoop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world and fresh PlayerPrefs (in a file of the tests' own), loads
/// MainMenu as the host does and drives it with the host's commands.
/// </summary>
public abstract class Juego
{
    [ModuleInitializer]
    internal static void PrepararPreferencias() =>
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), $"pruebas-playerprefs-{Environment.ProcessId}.txt"));

    protected Juego()
    {
        Escenas.Registrar();
        Motor.Reiniciar();
        UnityEngine.Random.InitState(7);
        Programa.Empezar();
    }

    protected static void E(string comando) => Assert.Equal("", Programa.Ejecutar(comando));

    protected static GameObject Find(string ruta) => GameObject.Find(ruta);

    protected static string Ruta(GameObject objeto) =>
        objeto.transform.parent == null ? objeto.name : Ruta(objeto.transform.parent.gameObject) + "/" + objeto.name;

    protected static void Click(GameObject objeto) => E("click " + Ruta(objeto));

    protected static CartasController Controller => Find("Controller").GetComponent<CartasController>();
    protected static ScriptVida Vida => Find("Objetivo").GetComponent<ScriptVida>();
    protected static Enemigo[] Enemigos => Find("GameManager").GetComponent<GameManager>().enemies.Select(e => e.GetComponent<Enemigo>()).ToArray();

    protected static GameObject Carta(int hueco) => Controller.posicionesSpawn[hueco].transform.GetChild(0).gameObject;

    /// <summary>Jugar, then the level button, then the hand dealt.</summary>
    protected static void EmpezarNivel(int boton = 0)
    {
        E("click Canvas/PantallaMenu/Jugar");
        E($"click PantallaNiveles/Botones/Nivel{boton + 1}");
        E("wait 0.5");
    }

    /// <summary>Gives every enemy the symbols of the cards in the given hand slots.</summary>
    protected static void SimbolosDeLaMano(params int[] huecos)
    {
        foreach (var enemigo in Enemigos)
            enemigo.SetEnemyCards(huecos.Select(h => Carta(h).GetComponent<CartaLogic>().scriptable).ToList());
    }

    /// <summary>Puts the cards of the given slots on the staff, in that order, and plays them.</summary>
    protected static void Jugar(params int[] huecos)
    {
        foreach (int h in huecos) Click(Carta(h));
        E("wait 0.2");
        E("click Interfaz/Play");
    }
}
