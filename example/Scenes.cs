/*
 * Builds in code the ScriptableObject assets and the MainMenu and Level1 hierarchies that the game
 * scripts read, wiring their public fields and button listeners directly. Registrar makes seven
 * card assets and four level assets once, then registers MenuPrincipal and Nivel as the builders
 * that SceneManager runs when a scene loads. The builders make objects through Nuevo and small
 * helpers that put one component on a fresh child. Level1 also holds, under an inactive root, the
 * card, projectile and enemy templates that other scripts clone.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The assets and the two scenes the scripts expect, built in code in place of the engine's scene
/// files: every object, field and button the scripts read.
/// </summary>
public static class Escenas
{
    /// <summary>
    /// Index 0 is "apagado" and 6 is "joker"; indices 1 to 5 become the playable card templates in
    /// Nivel.
    /// </summary>
    public static ScriptableCarta[] cartas;
    public static Niveles[] niveles;

    /// <summary>Makes the assets once and registers the builders of "MainMenu" and "Level1".</summary>
    public static void Registrar()
    {
        // A second call keeps the existing assets and registrations instead of making new ones.
        if (cartas != null) return;
        cartas = new[] { "apagado", "libro", "cristal", "daga", "bola", "caldero", "joker" }.Select(nombre =>
        {
            var carta = ScriptableObject.CreateInstance<ScriptableCarta>();
            // Both names are set, and Carta builds the template's object name from Nombre.
            carta.name = carta.Nombre = nombre;
            carta.icono = new Sprite { name = nombre };
            return carta;
        }).ToArray();
        // The range only sets the count; n is unused, and the fields are filled in by the loop
        // below.
        niveles = Enumerable.Range(1, 4).Select(n => ScriptableObject.CreateInstance<Niveles>()).ToArray();
        for (int i = 0; i < 4; i++)
        {
            niveles[i].name = "Nivel" + (i + 1);
            // Level i + 1 gets that many enemies, so niveles[2] has numNivel 3 and numEnemigos 3.
            niveles[i].numNivel = niveles[i].numEnemigos = i + 1;
            // All four levels load the same built scene.
            niveles[i].SceneName = "Level1";
            // Min keeps the index in range, so the last level (i = 3) names itself as its next
            // level.
            niveles[i].siguienteNivel = niveles[System.Math.Min(i + 1, 3)];
        }
        SceneManager.constructores["MainMenu"] = MenuPrincipal;
        SceneManager.constructores["Level1"] = Nivel;
    }

    static GameObject Nuevo(string nombre, GameObject padre = null, float x = 0, float y = 0, float z = 0)
    {
        var objeto = new GameObject(nombre);
        if (padre != null) objeto.transform.SetParent(padre.transform, false);
        // The position is local to the parent, so the hand slots and staff positions below are
        // offsets from their container.
        objeto.transform.localPosition = new Vector3(x, y, z);
        return objeto;
    }

    static Button Boton(string nombre, GameObject padre, params UnityAction[] acciones)
    {
        var boton = Nuevo(nombre, padre).AddComponent<Button>();
        // Listeners are added in the order given, so Volver calls CambiarBool(false) before
        // VolverAlMenu, and Pausa calls Pause before it shows the panel.
        foreach (var accion in acciones) boton.onClick.AddListener(accion);
        return boton;
    }

    static Slider Deslizador(string nombre, GameObject padre, UnityAction<float> accion)
    {
        var deslizador = Nuevo(nombre, padre).AddComponent<Slider>();
        // A null action adds no listener; the health slider is built this way.
        if (accion != null) deslizador.onValueChanged.AddListener(accion);
        return deslizador;
    }

    static T Con<T>(string nombre, GameObject padre) where T : Component, new() => Nuevo(nombre, padre).AddComponent<T>();

    static AudioSource[] Sonidos(string nombre, GameObject padre, int cuantos) =>
        Enumerable.Range(1, cuantos).Select(i => Con<AudioSource>(nombre + i, padre)).ToArray();

    static void MenuPrincipal()
    {
        Nuevo("BoolScene").AddComponent<BoolScene>();
        var menu = Nuevo("MenuController").AddComponent<Menucontroller>();
        var canvas = Nuevo("Canvas");
        // Both the menu screen and the level screen start active; nothing here hides either one.
        menu.pantallaMenu = Nuevo("PantallaMenu", canvas);
        Boton("Jugar", menu.pantallaMenu, () => menu.CambiarBool(true));
        Boton("Salir", menu.pantallaMenu, menu.QuitarJuego);
        menu.pantallaNiveles = Nuevo("PantallaNiveles", canvas);
        menu.botonesContainer = Nuevo("Botones", menu.pantallaNiveles);
        // The four level buttons, Nivel1 to Nivel4, get no listeners here.
        menu.botonesArray = Enumerable.Range(1, 4).Select(i => Boton("Nivel" + i, menu.botonesContainer)).ToArray();
        menu.botonMenu = Boton("Volver", menu.pantallaNiveles, () => menu.CambiarBool(false), menu.VolverAlMenu);
        // The menu gets the same four level assets that Registrar made.
        menu.niveles = niveles;
    }

    static void Nivel()
    {
        // A 400 by 1 by 400 box centred at y = -0.5 puts the floor's top face at y = 0.
        Nuevo("Suelo", null, 0, -0.5f).AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        var objetivo = Nuevo("Objetivo");
        // The target is a 6-unit cube at the origin, which also holds the health script.
        objetivo.AddComponent<BoxCollider>().size = new Vector3(6, 6, 6);
        var vida = objetivo.AddComponent<ScriptVida>();
        vida.vida = 50;
        vida.brujaNormal = Nuevo("BrujaNormal", objetivo);
        vida.brujaFeliz = Nuevo("BrujaFeliz", objetivo);
        vida.brujaTriste = Nuevo("BrujaTriste", objetivo);
        vida.particleCantar = Con<ParticleSystem>("ParticulaCantar", objetivo);
        vida.particleCantarHurt = Con<ParticleSystem>("ParticulaCantarHurt", objetivo);
        vida.sfxSing = Sonidos("Canto", objetivo, 5);
        vida.sfxHurt = Sonidos("Queja", objetivo, 3);
        vida.musicInGame = Con<AudioSource>("MusicaJuego", objetivo);
        // Only the in-game music is started at build time; the victory music stays stopped.
        vida.musicInGame.Play();
        vida.musicVictory = Con<AudioSource>("MusicaVictoria", objetivo);

        var gameManager = Nuevo("GameManager").AddComponent<GameManager>();
        gameManager.radius = 40;
        gameManager.CartasEnElJuego = cartas;
        vida.gameManager = gameManager;

        var camara = Nuevo("Camara");
        // The camera sits at (0, 30, -50) relative to "Camara" at the origin and faces the origin,
        // and CamaraOrbital turns it around that parent.
        var camaraHija = Nuevo("Camera", camara, 0, 30, -50);
        camaraHija.transform.LookAt(Vector3.zero);
        camaraHija.AddComponent<CamaraOrbital>();
        camaraHija.AddComponent<CameraFreeLook>();

        var canvas = Nuevo("Canvas");
        vida.interfazIngame = Nuevo("Interfaz", canvas);
        vida.sliderVida = Deslizador("Vida", vida.interfazIngame, null);
        vida.textoVida = Con<TextMeshProUGUI>("TextoVida", vida.interfazIngame);
        vida.dineroText = Con<TextMeshProUGUI>("Dinero", vida.interfazIngame);

        var controller = Nuevo("Controller").AddComponent<CartasController>();
        controller.gameManager = gameManager;
        // This field takes the target object itself, not its ScriptVida component.
        controller.scriptVida = objetivo;
        controller.buttonPlay = Boton("Play", vida.interfazIngame, controller.ButtonPlay);
        controller.buttonReset = Boton("Reset", vida.interfazIngame, controller.ResetBoton);
        var mano = Nuevo("Mano", canvas, 0, -200);
        // Seven slots, Hueco1 to Hueco7, at x = -400 + 100i, which runs from -300 to 300 inside
        // "Mano" at y = -200.
        controller.posicionesSpawn = Enumerable.Range(1, 7).Select(i => Nuevo("Hueco" + i, mano, -400 + 100 * i)).ToArray();
        var pentagrama = Nuevo("PosicionesPentagrama", canvas, 0, 100);
        // Pos1 to Pos3 sit at x = -100, 0 and 100; no field here refers to them.
        for (int i = 1; i <= 3; i++) Nuevo("Pos" + i, pentagrama, -200 + 100 * i);

        var joker = Nuevo("Joker", Nuevo("CasaJoker", canvas, 400, -200));
        var jokerLogic = joker.AddComponent<JokerLogic>();
        // The Joker's button, image and logic all sit on one object inside "CasaJoker" at (400,
        // -200).
        jokerLogic.buttonJoker = joker.AddComponent<Button>();
        jokerLogic.buttonJoker.onClick.AddListener(jokerLogic.ButtonJoker);
        jokerLogic.jokerImagen = joker.AddComponent<Image>();
        // cartas[6] is the "joker" asset.
        jokerLogic.scriptableJoker = cartas[6];
        Con<TextMeshProUGUI>("Texto", joker).text = "Joker";
        controller.cartaJoker = joker;
        controller.jokerLogic = jokerLogic;

        var opciones = Nuevo("Opciones", canvas).AddComponent<MenuOpciones>();
        var panel = Nuevo("Panel", opciones.gameObject);
        // The options panel starts hidden; the Pausa and Continuar buttons show and hide it after
        // the MenuOpciones method runs.
        panel.SetActive(false);
        opciones.camara = camara;
        // The options volume controls act on the same source the level started playing.
        opciones.musica = vida.musicInGame;
        opciones.sliderGeneral = Deslizador("General", panel, opciones.CambiarValorGeneral);
        opciones.sliderMusica = Deslizador("Musica", panel, opciones.CambiarValorMusica);
        opciones.sliderEfectos = Deslizador("Efectos", panel, opciones.CambiarValorEfectos);
        opciones.sliderSensibilidad = Deslizador("Sensibilidad", panel, opciones.CambiarSensibilidad);
        Boton("Pausa", opciones.gameObject, opciones.Pause, () => panel.SetActive(true));
        Boton("Continuar", panel, opciones.UnPause, () => panel.SetActive(false));
        Boton("Menu", panel, opciones.BackToMainMenu);
        Boton("Salir", panel, opciones.QuitarJuego);

        // The defeat and victory screens are built the same way and differ only in name.
        vida.screenDerrota = PantallaFinal("Derrota", canvas, vida, opciones);
        vida.screenVictoria = PantallaFinal("Victoria", canvas, vida, opciones);

        // Templates: clones of these are active, the templates themselves never run.
        var prefabs = Nuevo("Prefabs", null, 0, 100);
        // Copiar copies each object's own active flag, and only this root is off, so a clone of a
        // template placed outside "Prefabs" is active.
        prefabs.SetActive(false);
        // Skip(1).Take(5) makes templates for libro, cristal, daga, bola and caldero, leaving out
        // apagado and joker.
        controller.cartasPrefab = cartas.Skip(1).Take(5).Select(c => Carta(c, prefabs)).ToArray();

        var bola = Nuevo("BolaFuego", prefabs);
        var fuego = bola.AddComponent<ProjectileFire>();
        // The fireball aims at the target, which lies outside the template, so clones keep that
        // reference.
        fuego.target = objetivo.transform;
        fuego.initialAngle = 45;
        bola.AddComponent<Rigidbody>();
        bola.AddComponent<BoxCollider>().isTrigger = true;

        var pequeño = Nuevo("LittleEnemigo", prefabs);
        pequeño.AddComponent<Rigidbody>().freezeRotation = true;
        pequeño.AddComponent<BoxCollider>();
        var littleEnemy = pequeño.AddComponent<LittleEnemy>();
        // This is the same Rigidbody added above, whose rotation is frozen.
        littleEnemy.rigidbodyE = pequeño.GetComponent<Rigidbody>();
        littleEnemy.meshRenderer = pequeño.AddComponent<MeshRenderer>();
        littleEnemy.forceToEnemy = objetivo;
        // The fireball template is not part of LittleEnemigo's hierarchy, so Instanciar does not
        // remap this reference, and every clone points at the template itself.
        littleEnemy.attackBall = bola;
        // The sounds go under their own active root outside the template, so all clones share
        // these sources.
        var sonidos = Nuevo("SonidosLittleEnemigo");
        littleEnemy.moveSFX = Sonidos("Salto", sonidos, 9);
        littleEnemy.dieSFX = Sonidos("Muerte", sonidos, 7);

        var disparo = Nuevo("DisparoCastillo", prefabs);
        disparo.AddComponent<ProjectileFireCastle>();
        disparo.AddComponent<Rigidbody>();
        disparo.AddComponent<BoxCollider>().isTrigger = true;

        var enemigo = Nuevo("Enemigo", prefabs);
        // Only the enemy template gets a tag here.
        enemigo.tag = "enemy";
        var caja = enemigo.AddComponent<BoxCollider>();
        caja.isTrigger = true;
        // A 3-unit trigger box, so overlaps reach OnTriggerEnter without any physical collision.
        caja.size = new Vector3(3, 3, 3);
        var logica = enemigo.AddComponent<Enemigo>();
        Nuevo("Modelo", Nuevo("Cuerpo", enemigo));
        logica.canvas = Con<Canvas>("Canvas", enemigo);
        // The enemy's canvas floats 4 units above its origin.
        logica.canvas.transform.localPosition = new Vector3(0, 4, 0);
        logica.carta1 = Con<Image>("Carta1", logica.canvas.gameObject);
        logica.carta2 = Con<Image>("Carta2", logica.canvas.gameObject);
        logica.carta3 = Con<Image>("Carta3", logica.canvas.gameObject);
        logica.numTxt1 = Con<TextMeshProUGUI>("Texto1", logica.canvas.gameObject);
        logica.numTxt2 = Con<TextMeshProUGUI>("Texto2", logica.canvas.gameObject);
        logica.numTxt3 = Con<TextMeshProUGUI>("Texto3", logica.canvas.gameObject);
        logica.explosionParticle = Con<ParticleSystem>("Explosion", enemigo);
        logica.explosionParticle.gameObject.AddComponent<ParticleScript>();
        logica.apagado = cartas[0];
        logica.joker = cartas[6];
        logica.gamemanager = gameManager;
        logica.castillo = objetivo;
        logica.camara = camaraHija;
        // Both references point at templates under "Prefabs", outside the enemy's own hierarchy,
        // so clones keep pointing at the templates.
        logica.littleEnemy = pequeño;
        logica.attackBall = disparo;
        // The GameManager uses the enemy template as its prefab.
        gameManager.prefab = enemigo;
    }

    static GameObject PantallaFinal(string nombre, GameObject canvas, ScriptVida vida, MenuOpciones opciones)
    {
        var pantalla = Nuevo(nombre, canvas);
        var salir = pantalla.AddComponent<SalirJuego>();
        // Retry calls into ScriptVida, Menu into the options object, and Quit into the SalirJuego
        // component on the screen itself.
        Boton("Reintentar", pantalla, vida.ReintentarNivel);
        Boton("Menu", pantalla, opciones.BackToMainMenu);
        Boton("Salir", pantalla, salir.QuitarJuego);
        // The screen is switched off only after its buttons are in place, and it returns hidden.
        pantalla.SetActive(false);
        return pantalla;
    }

    static GameObject Carta(ScriptableCarta scriptable, GameObject prefabs)
    {
        // The first letter is upper-cased, so the asset "libro" gives the object "Libro".
        var carta = Nuevo(char.ToUpper(scriptable.Nombre[0]) + scriptable.Nombre.Substring(1), prefabs);
        var logica = carta.AddComponent<CartaLogic>();
        logica.scriptable = scriptable;
        logica.sfxUp = carta.AddComponent<AudioSource>();
        logica.sfxDown = carta.AddComponent<AudioSource>();
        // Three AudioSources share one object and differ only by the field that holds each.
        logica.sfxAppear = carta.AddComponent<AudioSource>();
        carta.AddComponent<Button>().onClick.AddListener(logica.Button);
        carta.AddComponent<Image>().sprite = scriptable.icono;
        carta.AddComponent<RatonSobreObjeto>();
        // RatonSobreObjeto goes on the card itself, and RatonSobreBoton goes on its "Borde" child.
        Nuevo("Borde", carta).AddComponent<RatonSobreBoton>();
        // The "Guardada" child starts inactive.
        Nuevo("Guardada", carta).SetActive(false);
        return carta;
    }
}
