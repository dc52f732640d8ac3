/*
 * Tests the rules that the player's jobs rest on. Most tests call the game's scripts directly on a
 * level the host has loaded. They cover how an enemy's symbols go off against a played list,
 * jokers, the slot order of a play that uses the joker, which cards Reset keeps, which level
 * buttons a saved key opens and what a fireball does to the castle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class PruebasReglas : Juego
{
    /// <summary>
    /// Single throws unless exactly one card asset has that name, so a misspelt name fails the test
    /// at once.
    /// </summary>
    static ScriptableCarta C(string nombre) => Escenas.cartas.Single(c => c.Nombre == nombre);

    static List<ScriptableCarta> Lista(params string[] nombres) => nombres.Select(C).ToList();

    [Fact]
    public void ComprobarSimbolosApagaEnOrdenConJokerYGastaLoQueNoCoincide()
    {
        EmpezarNivel(1);
        // The second level button loads two enemies, and exactly one of them is awake at the
        // start; each Single fails on any other count.
        var activo = Enemigos.Single(e => e.gameObject.activeSelf);
        var dormido = Enemigos.Single(e => !e.gameObject.activeSelf);
        var simbolos = Lista("libro", "cristal", "daga");
        dormido.SetEnemyCards(simbolos);
        dormido.ComprobarSimbolos(simbolos);
        Assert.Equal(simbolos, dormido.simbolosDisponibles);

        activo.SetEnemyCards(simbolos);
        // Played out of order, only libro goes off; cristal and daga stay lit.
        activo.ComprobarSimbolos(Lista("cristal", "libro", "daga"));
        Assert.Equal(Lista("apagado", "cristal", "daga"), activo.simbolosDisponibles);

        activo.SetEnemyCards(simbolos);
        // The jokers stand for libro and daga, and cristal meets cristal, so all three go off. The
        // enemy then cannot attack, and its first grandchild is hidden.
        activo.ComprobarSimbolos(Lista("joker", "cristal", "joker"));
        Assert.Equal(Lista("apagado", "apagado", "apagado"), activo.simbolosDisponibles);
        Assert.False(activo.canAttack);
        Assert.False(activo.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        // A further check on an enemy whose symbols are all off leaves exactly one child that
        // carries ProjectileFireCastle.
        activo.ComprobarSimbolos(Lista("joker", "libro", "daga"));
        Assert.Single(Enumerable.Range(0, activo.transform.childCount), i => activo.transform.GetChild(i).GetComponent<ProjectileFireCastle>() != null);
    }

    [Fact]
    public void UnaJugadaConElJokerVaEnElOrdenDeLosHuecos()
    {
        EmpezarNivel();
        // Gives the first slot of each distinct card asset, in slot order. A hand A,A,B,C,… gives
        // [0,2,3,…]. The hand needs at least two kinds for tipos[1].
        var tipos = Enumerable.Range(0, 7).GroupBy(h => Carta(h).GetComponent<CartaLogic>().scriptable).Select(g => g.First()).ToArray();
        SimbolosDeLaMano(tipos[1], tipos[0], tipos[0]);
        var enemigo = Enemigos[0];
        Click(Carta(tipos[1]));
        Click(Carta(tipos[0]));
        E("click CasaJoker/Joker");
        E("click Interfaz/Play");
        Assert.All(enemigo.simbolosDisponibles, s => Assert.Equal("apagado", s.Nombre));
        E("wait 2.5");
        Assert.Empty(Controller.scriptablePentagrama);
        Assert.Empty(Controller.cartasPentagrama);
    }

    [Fact]
    public void ResetConservaLasCartasGuardadasPrimeraYUltima()
    {
        EmpezarNivel();
        var primera = Carta(0);
        var ultima = Carta(6);
        var otras = Enumerable.Range(1, 5).Select(Carta).ToList();
        E("rclick " + Ruta(primera) + "/Borde");
        E("rclick " + Ruta(ultima) + "/Borde");
        E("click Interfaz/Reset");
        E("wait 2.5");
        Assert.Same(primera, Carta(0));
        Assert.Same(ultima, Carta(6));
        Assert.All(otras, c => Assert.True(c == null));
        Assert.Equal(7, Controller.cartas.Count(c => c != null));
        Assert.True(Controller.buttonReset.interactable);
    }

    [Fact]
    public void LosNivelesTrasElSegundoEsperanSuLlave()
    {
        // The key is written before the restart so that the menu reads it. Level 3 opens the
        // fourth button while the third stays locked, and the first two are open with no key.
        PlayerPrefs.SetInt("Level 3", 1);
        Programa.Empezar();
        var botones = Find("MenuController").GetComponent<Menucontroller>().botonesArray;
        Assert.Equal(new[] { true, true, false, true }, botones.Select(b => b.interactable));
        E("click Canvas/PantallaMenu/Jugar");
        E("click PantallaNiveles/Botones/Nivel3");
        Assert.Null(Find("Objetivo"));
        E("click PantallaNiveles/Botones/Nivel4");
        Assert.Equal(4, Find("GameManager").GetComponent<GameManager>().nivelData.numNivel);
    }

    [Fact]
    public void UnaBolaDeFuegoCaeSobreElCastillo()
    {
        EmpezarNivel();
        var plantilla = Enemigos[0].littleEnemy.GetComponent<LittleEnemy>().attackBall;
        var bola = Object.Instantiate(plantilla, new Vector3(-22, 4.5f, 9), Quaternion.identity);
        // Waits in 0.1 s steps, up to 5 s, until the ball is destroyed; the castle then drops from
        // 50 to 49.
        for (int i = 0; i < 50 && bola != null; i++) E("wait 0.1");
        Assert.True(bola == null);
        Assert.Equal(49, Vida.vidaActual);
    }
}
