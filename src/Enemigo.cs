/*
 * Drives one enemy with three card slots. Each enemy starts inactive, and Encender later turns it
 * toward the castle and activates it. Activation starts repeated hops toward the castle and spawns
 * a crowd of child little enemies. GameManager.EnviarInfo passes each set of pressed cards to
 * ComprobarSimbolos, which switches the slots off strictly in order 0, 1, 2, while Update removes
 * each icon once its slot is off. Clearing the last slot runs EnemyDeathAnimation, and ExplodeBall
 * later heals the "Objetivo" life, detaches the little enemies, removes the enemy from
 * GameManager.enemies and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enemy logic compares these assets by reference, so two assets with the same name and icon still
/// count as different cards.
/// </summary>
[CreateAssetMenu(fileName ="Data", menuName ="ScriptableObjects/Carta", order = 1)]
public class ScriptableCarta : ScriptableObject
{
    public enum eCarta
    {
        apagado,
        libro,
        cristal,
        daga,
        bola,
        caldero,
        joker
    }

    [SerializeField] eCarta id;
    [SerializeField] public string Nombre;
    [SerializeField] public Sprite icono;
}
public class Enemigo : MonoBehaviour
{
    //Declaración de variables
    #region Variables
    public enum Carta
    {
        apagado,
        libro,
        cristal,
        daga,
        bola,
        caldero
    }

    public int numSimbolos;
    /// <summary>
    /// Slots are read by index 0 to 2, so the list needs at least three entries, and a slot holding
    /// the apagado asset counts as switched off.
    /// </summary>
    public List<ScriptableCarta> simbolosDisponibles;
    public ScriptableCarta apagado;
    public ScriptableCarta joker;
    public TextMeshProUGUI numTxt1;
    public TextMeshProUGUI numTxt2;
    public TextMeshProUGUI numTxt3;
    public Image iconOne;
    public GameManager gamemanager;
    public GameObject castillo;
    public Canvas canvas;
    public GameObject camara;
    public GameObject littleEnemy;
    public GameObject attackBall;
    public ParticleSystem explosionParticle;
    // --- Declaración imagenes ---
    public Image carta1;
    public Image carta2;
    public Image carta3;

    public int dañoRecibido;
    public bool shouldAttack;
    public float distanciaSalto;
    public bool canAttack;
    #endregion


    private void Awake()
    {
        // Deactivating here keeps the enemy hidden until Encender activates it, and that
        // activation is when OnEnable starts the hops and spawns the little enemies.
        gameObject.SetActive(false);
        // This overrides any inspector value, so every hop moves 1.5 units forward.
        distanciaSalto = 1.5f;
    }
    public void CrearSimbolos()
    {
        numTxt1.text = simbolosDisponibles[0].Nombre;
        numTxt2.text = simbolosDisponibles[1].Nombre;
        numTxt3.text = simbolosDisponibles[2].Nombre;

        carta1.sprite = simbolosDisponibles[0].icono;
        carta2.sprite = simbolosDisponibles[1].icono;
        carta3.sprite = simbolosDisponibles[2].icono;
    }
    private void OnEnable()
    {
        MoverPrueba();
        InstantiateLittleEnemigos();
        canAttack = true;
    }
    public void InstantiateLittleEnemigos()
    {
        // The integer Random.Range excludes its upper bound, giving 40 to 69 children that are
        // parented here so they follow the enemy's hops.
        int numLittles = UnityEngine.Random.Range(40, 70);

        for (int i = 0; i < numLittles; i++)
        {
            Instantiate(littleEnemy, transform.position, transform.rotation, transform);
        }
    }
    /// <summary>
    /// Each of the three pressed cards can switch off only the first still-lit slot, if it matches
    /// or is a joker; with slots [libro, cristal, daga], pressing [cristal, libro, daga] clears
    /// slot 0 at i=1, then daga fails against cristal, so one slot falls.
    /// </summary>
    public void ComprobarSimbolos(List<ScriptableCarta> pulsado)
    {
        // GameManager sends presses to every listed enemy, including ones Actualizar has not
        // activated yet, and this check makes those ignore them.
        if (isActiveAndEnabled)
        {
            for (int i = 0; i < 3; i++)
            {

                if (simbolosDisponibles[0] != apagado)
                {
                    if (pulsado[i] == joker)
                    {
                        simbolosDisponibles[0] = apagado;
                    }
                    else if (simbolosDisponibles[0] == pulsado[i])
                    {
                        simbolosDisponibles[0] = apagado;
                    }
                }
                else if (simbolosDisponibles[0] == apagado && simbolosDisponibles[1] != apagado)
                {
                    if (pulsado[i] == joker)
                    {
                        simbolosDisponibles[1] = apagado;
                    }
                    if (simbolosDisponibles[1] == pulsado[i])
                    {
                        simbolosDisponibles[1] = apagado;
                    }
                    else if (pulsado[i] == joker)
                    {
                        simbolosDisponibles[1] = apagado;
                    }

                }
                else if (simbolosDisponibles[0] == apagado && simbolosDisponibles[1] == apagado && simbolosDisponibles[2] != apagado)
                {
                    // Switching off the third slot is what kills the enemy, once.
                    if (pulsado[i] == joker)
                    {
                        simbolosDisponibles[2] = apagado;
                        EnemyDeathAnimation();
                    }
                    if (simbolosDisponibles[2] == pulsado[i])
                    {
                        if (simbolosDisponibles[2] == pulsado[i] || pulsado[i] != joker)
                        {
                            simbolosDisponibles[2] = apagado;
                            EnemyDeathAnimation();
                        }
                    }
                }
            }
        }
    }
    public void EnemyDeathAnimation()
    {
        // Update also clears this once the player has won.
        canAttack = false;
        // The prefab must have a child with its own child; this hides that grandchild.
        transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        // The ball appears 5 units above the castle and is parented to this enemy, so it is
        // destroyed with it.
        Instantiate(attackBall, new Vector3(castillo.transform.position.x, castillo.transform.position.y + 5, castillo.transform.position.z), Quaternion.identity, transform);
    }
    public void ExplodeBall()
    {
        StartCoroutine(ExplodeBallCorrutina());
    }
    public IEnumerator ExplodeBallCorrutina()
    {
        yield return new WaitForSeconds(.5f);
        // ScriptVida.Update clamps the result to vida, so at 95 of 100 this gives 107, shown as
        // 100.
        GameObject.Find("Objetivo").GetComponent<ScriptVida>().vidaActual += 12;

        // Iterating backwards keeps the remaining indices valid while children are detached;
        // detached little enemies outlive the Destroy below.
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            // The name matches the clones Unity makes from a prefab named LittleEnemigo.
            if (this.transform.GetChild(i).gameObject.name == "LittleEnemigo(Clone)")
            {
                this.transform.GetChild(i).parent = null;
            }
        }
        //Particula de explosion
        explosionParticle.GetComponent<ParticleScript>().AboutToDie();
        explosionParticle.Play();

        // Leaving the list lets ScriptVida.Victoria see the count reach zero.
        gamemanager.enemies.Remove(this.gameObject);
        Destroy(gameObject);
    }
    public void SetEnemyCards(List<ScriptableCarta> cards)
    {
        // Copying means slot changes in ComprobarSimbolos never alter the caller's list.
        simbolosDisponibles = new List<ScriptableCarta>(cards);
        CrearSimbolos();
    }
    private void Update()
    {
        MovimientoCamara();
        EscaladoCanvas();

        // Destroying the Image component, not its GameObject, makes the card icon vanish.
        if (simbolosDisponibles[0] == apagado)
        {
            Destroy(carta1);
        }
        if (simbolosDisponibles[1] == apagado)
        {
            Destroy(carta2);
        }
        if (simbolosDisponibles[2] == apagado)
        {
            Destroy(carta3);
        }

        if (GameObject.Find("Objetivo").GetComponent<ScriptVida>().hasWon)
        {
            canAttack = false;
        }
    }
    public void Encender()
    {
        // Facing the castle here sets transform.forward, which every hop in MoverPrueba follows.
        transform.LookAt(castillo.transform, Vector3.up);
        gameObject.SetActive(true);
    }
    public void MovimientoCamara()
    {
        // The canvas takes the camera's rotation, so the cards always face the view.
        canvas.transform.LookAt(canvas.transform.position + camara.transform.rotation * Vector3.forward, camara.transform.rotation * Vector3.up);
    }
    private void MoverPrueba()
    {
        // LeanTween takes the four points as one path that ends 1.5 units forward.
        Vector3[] pathArray = new Vector3[4];
        pathArray[0] = transform.position;
        pathArray[1] = transform.position + transform.forward * distanciaSalto + Vector3.up;
        pathArray[2] = transform.position - Vector3.up / 2;
        pathArray[3] = transform.position + transform.forward * distanciaSalto;

        LeanTween.moveLocal(gameObject, pathArray, .75f).setEaseOutBack();
        // The distance is measured before the tween moves, and hopping repeats every 0.8 seconds
        // until it is under 20 units.
        if (Vector3.Distance(transform.position, castillo.transform.position) < 20)
        {
            shouldAttack = true;
        }
        else
        {
            Invoke("MoverPrueba", 0.8f);
        }
    }
    public void EscaladoCanvas()
    {
        // Scale grows with camera distance, so the cards keep a steady screen size; at distance 50
        // the scale is 0.05.
        float distanciaCanvasCamara = Vector3.Distance(camara.transform.position, canvas.transform.position);
        Vector3 escalaFinalCanvas = new Vector3(1, 1, 1);
        canvas.transform.localScale = 1 * (escalaFinalCanvas * distanciaCanvasCamara) / 1000;
    }
}
