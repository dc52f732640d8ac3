/*
 * Plays the game the way a player would, with one test per job. Each test inherits a fresh world
 * and fresh PlayerPrefs from Juego. It then sends host commands (click, rclick, enter, exit,
 * slide, drag, key, wait) and reads the scene by path and the scripts' public fields. Hand slots
 * run from 0 to 6. Carta reads whichever card is under a slot, so after a refill the same slot can
 * name a new card.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job a player does, driven through the host as a player drives it.</summary>
public class PruebasTrabajos : Juego
{
    [Fact]
    public void MenuYSeleccionDeNivel()
    {
        // Jugar swaps the main menu for the level list.
        E("click Canvas/PantallaMenu/Jugar");
        Assert.NotNull(Find("PantallaNiveles"));
        Assert.Null(Find("PantallaMenu"));
        E("click PantallaNiveles/Botones/Nivel3");
        Assert.Null(Find("Objetivo"));
        E("click PantallaNiveles/Volver");
        Assert.NotNull(Find("PantallaMenu"));
        Assert.Null(Find("PantallaNiveles"));
        E("click Canvas/PantallaMenu/Jugar");
        E("click PantallaNiveles/Botones/Nivel2");
        Assert.Equal(2, Find("GameManager").GetComponent<GameManager>().nivelData.numNivel);
    }

    [Fact]
    public void ReparteUnaCartaEnCadaHuecoQueSubeASuSitio()
    {
        E("click Canvas/PantallaMenu/Jugar");
        E("click PantallaNiveles/Botones/Nivel1");
        // 0.1 s into the deal each card is still below its slot and rising. By 0.6 s each slot
        // holds one card sitting on it.
        E("wait 0.1");
        Assert.All(Controller.posicionesSpawn, h => Assert.True(h.transform.GetChild(0).position.y < h.transform.position.y));
        E("wait 0.5");
        Assert.All(Controller.posicionesSpawn, h => Assert.Equal(1, h.transform.childCount));
        Assert.All(Controller.posicionesSpawn, h => Assert.Equal(h.transform.position, h.transform.GetChild(0).position));
        Assert.Equal(7, Controller.cartas.Count);
    }

    [Fact]
    public void PentagramaPorOrdenYPlaySoloConTresCartas()
    {
        EmpezarNivel();
        // The first three clicks take Pos1 to Pos3 in click order. The fourth card finds the staff
        // full, so it stays Untagged and stays down.
        foreach (int h in new[] { 0, 1, 2, 3 }) Click(Carta(h));
        E("wait 0.2");
        Assert.Equal(new[] { "Pos1", "Pos2", "Pos3", "Untagged" }, Enumerable.Range(0, 4).Select(h => Carta(h).tag));
        Assert.False(Carta(3).GetComponent<CartaLogic>().isUp);
        float alturaPentagrama = Find("PosicionesPentagrama/Pos2").transform.position.y;
        Assert.InRange(Carta(1).transform.position.y, alturaPentagrama - 20, alturaPentagrama + 20);
        Assert.True(Controller.buttonPlay.interactable);

        // Clicking a staff card sends it back to its slot and frees Pos2. Two cards are not enough
        // for Play, and pressing Play with two leaves all seven cards in place.
        Click(Carta(1));
        E("wait 0.2");
        Assert.Equal(Controller.posicionesSpawn[1].transform.position, Carta(1).transform.position);
        Assert.False(Controller.posDos);
        Assert.False(Controller.buttonPlay.interactable);
        E("click Interfaz/Play");
        Assert.Equal(7, Controller.cartas.Count(c => c != null));

        // The next card fills the freed Pos2 rather than a fourth place, which makes three again.
        Click(Carta(3));
        Assert.Equal("Pos2", Carta(3).tag);
        Assert.True(Controller.buttonPlay.interactable);
    }

    [Fact]
    public void LaCartaBajoElPunteroSubeYCreceYLuegoVuelve()
    {
        EmpezarNivel();
        var carta = Carta(4);
        // Hovering lifts the card 30 units above its slot and grows it past its resting scale of
        // 0.16; leaving puts both back.
        E("enter " + Ruta(carta));
        E("wait 0.2");
        Assert.Equal(Controller.posicionesSpawn[4].transform.position.y + 30, carta.transform.position.y, 3);
        Assert.True(carta.transform.localScale.x > 0.16f);
        E("exit " + Ruta(carta));
        E("wait 0.2");
        Assert.Equal(Controller.posicionesSpawn[4].transform.position.y, carta.transform.position.y, 3);
        Assert.Equal(0.16f, carta.transform.localScale.x, 3);
    }

    [Fact]
    public void ClickDerechoGuardaLaCartaYMuestraSuMarca()
    {
        EmpezarNivel();
        var carta = Carta(2);
        // A right click on the Borde child toggles saving and shows or hides the mark at child 1.
        E("rclick " + Ruta(carta) + "/Borde");
        Assert.True(carta.GetComponent<CartaLogic>().saveCard);
        Assert.True(carta.transform.GetChild(1).gameObject.activeSelf);
        E("rclick " + Ruta(carta) + "/Borde");
        Assert.False(carta.GetComponent<CartaLogic>().saveCard);
        Assert.False(carta.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ElJokerTomaUnHuecoVuelveYTrasJugarloQuedaApagado()
    {
        EmpezarNivel();
        var joker = Controller.jokerLogic;
        Click(Carta(0));
        // Card 0 holds Pos1, so the joker takes the next free place, Pos2. A second click returns
        // it to its home and frees Pos2.
        E("click CasaJoker/Joker");
        Assert.Equal("Pos2", joker.tag);
        Assert.True(Controller.posDos);
        E("click CasaJoker/Joker");
        E("wait 0.2");
        Assert.Equal("Untagged", joker.tag);
        Assert.False(Controller.posDos);
        Assert.Equal(joker.transform.parent.position, joker.transform.position);

        // Card 0 is still in Pos1, so the joker takes Pos2 and card 1 takes Pos3, making the three
        // cards that Play needs.
        E("click CasaJoker/Joker");
        Jugar(1);
        E("wait 3");
        // A used joker is greyed to alpha 0.2 and its button is off, and clicking it no longer
        // lifts it.
        Assert.False(joker.buttonJoker.interactable);
        Assert.Equal(0.2f, joker.jokerImagen.color.a, 3);
        Assert.Equal(0.2f, joker.GetComponentInChildren<TMPro.TextMeshProUGUI>().color.a, 3);
        E("click CasaJoker/Joker");
        Assert.False(joker.isUp);
    }

    [Fact]
    public void JugarCantaLlegaALosEnemigosYRellenaLaMano()
    {
        EmpezarNivel();
        SimbolosDeLaMano(3, 5, 6);
        // The cards are kept before playing because the slots refill, and after that Carta names
        // the new cards.
        var jugadas = new[] { Carta(3), Carta(5), Carta(6) };
        Jugar(3, 5, 6);
        Assert.True(Vida.brujaFeliz.activeSelf);
        Assert.True(Vida.particleCantar.isPlaying);
        Assert.All(Enemigos[0].simbolosDisponibles, s => Assert.Equal("apagado", s.Nombre));
        // After 2.5 s the played cards are destroyed, and each slot holds one new card, all of
        // them down.
        E("wait 2.5");
        Assert.All(jugadas, c => Assert.True(c == null));
        Assert.All(Controller.posicionesSpawn, h => Assert.Equal(1, h.transform.childCount));
        Assert.Equal(7, Controller.cartas.Count(c => c != null && !c.GetComponent<CartaLogic>().isUp));
    }

    [Fact]
    public void ResetTiraLasCartasNoGuardadasYLiberaElPentagrama()
    {
        EmpezarNivel();
        var guardada = Carta(1);
        E("rclick " + Ruta(guardada) + "/Borde");
        var otra = Carta(4);
        Click(otra);
        E("click CasaJoker/Joker");
        // Card 4 takes Pos1, the joker Pos2 and the saved card 1 Pos3.
        Click(guardada);
        // Reset sends the saved card home and down, and destroys card 4 even though it was on the
        // staff. It also frees all three places, lowers the joker and enables Reset again.
        E("click Interfaz/Reset");
        E("wait 2.5");
        Assert.Same(guardada, Carta(1));
        Assert.False(guardada.GetComponent<CartaLogic>().isUp);
        Assert.Equal(Controller.posicionesSpawn[1].transform.position, guardada.transform.position);
        Assert.True(otra == null);
        Assert.All(Controller.posicionesSpawn, h => Assert.Equal(1, h.transform.childCount));
        Assert.False(Controller.posUno || Controller.posDos || Controller.posTres);
        Assert.False(Controller.jokerLogic.isUp);
        Assert.True(Controller.buttonReset.interactable);
    }

    [Fact]
    public void LasOleadasDespiertanCadaCincoSegundosYSaltanHastaElCastillo()
    {
        E("click Canvas/PantallaMenu/Jugar");
        E("click PantallaNiveles/Botones/Nivel2");
        E("wait 0.1");
        Assert.Equal(2, Enemigos.Length);
        // Both enemies start 38 to 40 units from the origin. Only one is awake, and it has 43 to
        // 72 children in all.
        Assert.All(Enemigos, e => Assert.InRange(Vector3.Distance(e.transform.position, Vector3.zero), 38, 40.01f));
        Assert.All(Enemigos, e => Assert.All(e.simbolosDisponibles, s => Assert.Contains(s.Nombre, new[] { "libro", "cristal", "daga", "bola", "caldero" })));
        Assert.Single(Enemigos, e => e.gameObject.activeSelf);
        Assert.InRange(Enemigos.Single(e => e.gameObject.activeSelf).transform.childCount - 3, 40, 69);
        // By 0.8 s the awake enemy has moved in to about 38.5 units.
        E("wait 0.7");
        Assert.InRange(Vector3.Distance(Enemigos.Single(e => e.gameObject.activeSelf).transform.position, Vector3.zero), 38.4f, 38.6f);
        // By 5.7 s the second enemy has woken, and after 20 more seconds both attack from 17 to 20
        // units.
        E("wait 4.9");
        Assert.All(Enemigos, e => Assert.True(e.gameObject.activeSelf));
        E("wait 20");
        Assert.All(Enemigos, e => Assert.True(e.shouldAttack));
        Assert.All(Enemigos, e => Assert.InRange(Vector3.Distance(e.transform.position, Vector3.zero), 17, 20));
    }

    [Fact]
    public void UnEnemigoSinSimbolosExplotaYCuraElCastillo()
    {
        EmpezarNivel();
        // Life is lowered first so that the heal shows: starting from 30, the castle ends at 42.
        Vida.vidaActual = 30;
        var enemigo = Enemigos[0];
        var pequeños = Enumerable.Range(0, enemigo.transform.childCount).Select(i => enemigo.transform.GetChild(i).GetComponent<LittleEnemy>())
            .Where(p => p != null).ToList();
        SimbolosDeLaMano(0, 1, 2);
        Jugar(0, 1, 2);
        E("wait 4");
        Assert.True(enemigo == null);
        Assert.Empty(Find("GameManager").GetComponent<GameManager>().enemies);
        Assert.Equal(42, Vida.vidaActual);
        Assert.True(Find("Explosion").GetComponent<ParticleSystem>().isPlaying);
        // Little enemies that outlive their parent are left at the root, and all of them are gone
        // 4 s later.
        Assert.All(pequeños.Where(p => p != null), p => Assert.Null(p.transform.parent));
        E("wait 4");
        Assert.All(pequeños, p => Assert.True(p == null));
    }

    [Fact]
    public void LosPequeñosLanzanBolasDeFuegoQueDañanYEntristecen()
    {
        EmpezarNivel();
        for (int i = 0; i < 400 && Vida.vidaActual == 50; i++) E("wait 0.1");
        Assert.InRange(Vida.vidaActual, 40, 49);
        Assert.True(Vida.brujaTriste.activeSelf);
        Assert.False(Vida.brujaNormal.activeSelf);
    }

    [Fact]
    public void SinEnemigosGanaCobraYDesbloqueaElSiguiente()
    {
        EmpezarNivel(1);
        // By 6 s both enemies are awake and hold the hand's symbols, so a single play clears the
        // level.
        E("wait 6");
        SimbolosDeLaMano(0, 1, 2);
        Jugar(0, 1, 2);
        E("wait 7");
        Assert.NotNull(Find("Canvas/Victoria"));
        // Winning pays 10 and opens the third level button, at index 2.
        Assert.Equal(10, PlayerPrefs.GetInt("Dinero"));
        Assert.Equal("10", Vida.dineroText.text);
        E("click Victoria/Menu");
        Assert.True(Find("MenuController").GetComponent<Menucontroller>().botonesArray[2].interactable);
    }

    [Fact]
    public void SinVidaPierdeSeCongelaYCallaLaMusica()
    {
        EmpezarNivel();
        // Left alone for 40 s, the castle falls: the defeat screen replaces the interface, time
        // stops and the music stops.
        E("wait 40");
        Assert.True(Find("Canvas/Derrota") != null);
        Assert.Null(Find("Canvas/Interfaz"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Vida.musicInGame.isPlaying);
    }

    [Fact]
    public void ReintentarRepiteElNivelYMenuVuelveALaListaDeNiveles()
    {
        EmpezarNivel(1);
        E("click Opciones/Pausa");
        // Space brings up the victory screen, whose Reintentar button reloads level 2 with time
        // running and life back at 50.
        E("key Space");
        E("click Victoria/Reintentar");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Find("GameManager").GetComponent<GameManager>().nivelData.numNivel);
        Assert.Equal(50, Vida.vidaActual);
        E("click Opciones/Pausa");
        E("click Panel/Menu");
        E("wait 0.1");
        Assert.NotNull(Find("PantallaNiveles"));
        Assert.Null(Find("PantallaMenu"));
    }

    [Fact]
    public void OpcionesGuardanYAplicanVolumenesSensibilidadYPausa()
    {
        EmpezarNivel();
        E("click Opciones/Pausa");
        Assert.Equal(0, Time.timeScale);
        // General drives the listener volume, Musica the music source and Sensibilidad the
        // camera's horizontal touch sensitivity.
        E("slide Panel/General 0.3");
        E("slide Panel/Musica 0.2");
        E("slide Panel/Efectos 0.7");
        E("slide Panel/Sensibilidad 0.8");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.2f, Vida.musicInGame.volume);
        Assert.Equal(0.8f, Find("Camara/Camera").GetComponent<CamaraOrbital>().TouchSensitivity_x);
        E("click Panel/Continuar");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("Opciones/Panel"));
        E("click Opciones/Pausa");
        E("click Panel/Menu");
        // A new level load reads the saved values back: the music volume, the effects key and the
        // general slider.
        E("click PantallaNiveles/Botones/Nivel1");
        E("wait 0.1");
        Assert.Equal(0.2f, Vida.musicInGame.volume);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("VolumenEfectos", 0));
        Assert.Equal(0.3f, Find("Opciones").GetComponent<MenuOpciones>().sliderGeneral.value);
    }

    [Fact]
    public void ArrastrarGiraLaCamaraYMoverSinBotonNo()
    {
        EmpezarNivel();
        var camara = Find("Camara/Camera").transform;
        Vector3 antes = camara.position;
        // Moving the mouse without a button leaves the camera still, and the axis is cleared after
        // the frame.
        Input.ejes["Mouse X"] = 30;
        E("wait 0.04");
        Assert.Equal(antes, camara.position);
        // Dragging orbits the camera: its position changes but its distance from the origin does
        // not.
        E("drag 30 0");
        Assert.NotEqual(antes, camara.position);
        Assert.Equal(antes.magnitude, camara.position.magnitude, 3);
    }

    [Fact]
    public void SalirDesdeElMenuLasOpcionesYLasPantallasFinales()
    {
        int salidas = 0;
        // The static handler is removed before the assert so that it is not counted in later
        // tests. The three exits are the main menu, the pause panel and the victory screen.
        System.Action contar = () => salidas++;
        Application.quitting += contar;
        E("click PantallaMenu/Salir");
        EmpezarNivel();
        E("click Opciones/Pausa");
        E("click Panel/Salir");
        E("key Space");
        E("click Victoria/Salir");
        Application.quitting -= contar;
        Assert.Equal(3, salidas);
    }

    [Fact]
    public void EspacioMuestraLaVictoriaYPSumaDinero()
    {
        EmpezarNivel();
        E("key P");
        Assert.Equal(10, PlayerPrefs.GetInt("Dinero"));
        Assert.Equal("10", Vida.dineroText.text);
        E("key Space");
        Assert.NotNull(Find("Canvas/Victoria"));
    }
}
