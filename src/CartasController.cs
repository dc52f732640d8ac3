/*
 * Deals and manages a hand of cards, one per spawn slot, and the three staff slots that cards are
 * played into. Start deals a full hand, and each frame Update enables the Play button from the
 * slot flags that CartaLogic and JokerLogic set as cards go up or down. Reset discards every
 * unsaved card and refills the empty slots. Play gathers the staff cards in slot order, sends
 * their scriptables to GameManager, flies them away, destroys them and refills the hand. Both
 * coroutines disable the reset button while they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CartasController : MonoBehaviour
{
    /// <summary>
    /// Each spawn slot holds at most one card, as its first child; a childCount of 0 marks the slot
    /// as free.
    /// </summary>
    public GameObject[] posicionesSpawn;
    public int intPosiciones;

    public GameObject[] cartasPrefab;
    public int intCartas;

    public GameObject cartaFija;

    public GameObject cartaJoker;

    public int intPos;

    /// <summary>
    /// Occupancy of the three staff slots, written by CartaLogic, JokerLogic and the coroutines
    /// below.
    /// </summary>
    public bool posUno, posDos, posTres;

    /// <summary>
    /// Cleared while Play runs, so Update stops re-enabling the Play button mid-play.
    /// </summary>
    public bool canEditButtonState;

    /// <summary>
    /// Hand cards in spawn-slot order, rebuilt by CartasALista; CartaLogic.TweenOut removes a card
    /// from this list.
    /// </summary>
    public List<GameObject> cartas;

    /// <summary>
    /// Parallel lists filled in slot order on Play; the joker adds to both lists but GoBack removes
    /// it from cartasPentagrama only.
    /// </summary>
    public List<ScriptableCarta> scriptablePentagrama;
    public List<GameObject> cartasPentagrama;

    public GameManager gameManager;

    public GameObject scriptVida;

    public Button buttonPlay, buttonReset;

    public JokerLogic jokerLogic;

    public void Start()
    {
        FullLevel();
        canEditButtonState = true;
    }

    public void Update()
    {
        // Play is clickable only while all three slots are full.
        if (canEditButtonState)
        {
            buttonPlay.interactable = posUno && posDos && posTres;
        }

        // While at least three staff cards are recorded, each flag mirrors whether its entry is
        // still alive; a destroyed GameObject compares equal to null in Unity, so destroying an
        // entry clears its flag.
        if (cartasPentagrama.Count >= 3)
        {
            if (cartasPentagrama[0] != null)
            {
                posUno = true;
            }
            else
            {
                posUno = false;
            }
            if (cartasPentagrama[1] != null)
            {
                posDos = true;
            }
            else
            {
                posDos = false;
            }
            if (cartasPentagrama[2] != null)
            {
                posTres = true;
            }
            else
            {
                posTres = false;
            }
        }
    }

    public int ObtenerPosicion()
    {
        // Retries random indices until one slot has no child, so a caller must leave at least one
        // spawn slot empty.
        intPosiciones = UnityEngine.Random.Range(0, posicionesSpawn.Length);

        while (posicionesSpawn[intPosiciones].transform.childCount != 0)
        {
            intPosiciones = UnityEngine.Random.Range(0, posicionesSpawn.Length);
        }   
        return intPosiciones;
    }

    public GameObject RestoCartas()
    {
        int indiceCarta = UnityEngine.Random.Range(0, cartasPrefab.Length);
        return Instantiate(cartasPrefab[indiceCarta]);
    }

    public void AparecerCartas()
    {   
        for (int i = 0; i < posicionesSpawn.Length; i++)
        {
            Vector3 sizeCartas = new Vector3(0.16f, 0.24f, 1f);
            GameObject nuevaCarta = RestoCartas();

            // Each pass fills one random empty slot, so when every slot starts empty each ends
            // with exactly one card; SetParent with false keeps local values, and the next line
            // centres the card on the slot.
            nuevaCarta.transform.SetParent(posicionesSpawn[ObtenerPosicion()].transform, false);
            nuevaCarta.transform.localPosition = Vector3.zero;

            Vector3 posicionInicial = nuevaCarta.transform.position;
            // The card is dropped 250 below the slot so that StartTweenIn can raise it into place.
            posicionInicial.y -= 250;
            nuevaCarta.transform.position = posicionInicial;

            nuevaCarta.GetComponent<CartaLogic>().StartTweenIn();

            nuevaCarta.transform.localScale = sizeCartas;

        }
        CartasALista();
    }
    public void CartasRestock()
    {
        for (int i = 0; i < posicionesSpawn.Length; i++)
        {
            // Only slots whose card was destroyed get a new card, placed by index rather than at
            // random.
            if (posicionesSpawn[i].transform.childCount == 0)
            {
                Vector3 sizeCartas = new Vector3(0.16f, 0.24f, 1f);
                GameObject nuevaCarta = RestoCartas();

                nuevaCarta.transform.SetParent(posicionesSpawn[i].transform, false);
                nuevaCarta.transform.localPosition = Vector3.zero;

                Vector3 posicionInicial = nuevaCarta.transform.position;
                posicionInicial.y -= 250;
                nuevaCarta.transform.position = posicionInicial;

                nuevaCarta.GetComponent<CartaLogic>().StartTweenIn();

                nuevaCarta.transform.localScale = sizeCartas;

            }
        }
        CartasALista();
    }

    public void CartasALista()
    {
        cartas.Clear();
        GameObject carta = null;

        for (int i = 0; i < posicionesSpawn.Length; i++)
        {
            // Takes child 0 of every slot, so each slot must hold a card at this point or GetChild
            // throws.
            carta = posicionesSpawn[i].transform.GetChild(0).gameObject;

            cartas.Add(carta);
        }
    }

    public void FullLevel()
    {
        AparecerCartas();
    }

    public void ResetBoton()
    {
        StartCoroutine(CorrutinaCartaReset());
    }

    public IEnumerator CorrutinaCartaReset()
    {
        buttonReset.interactable = false;
        GameObject auxiliar = null;
        // TweenOut shrinks cartas at once, so i stays put for a discarded card and advances only
        // past saved ones. Example: with [A, B, C] and only B saved, A is removed, giving [B, C];
        // B is kept and i becomes 1; C is removed, giving [B]; Count 1 equals i 1, so the loop
        // breaks. If every card is discarded, Count 0 equals i 0 and the loop stops before
        // indexing an empty list.
        for (int i = 0; cartas[i] != null; )
        {
            auxiliar = cartas[i];
            if (!auxiliar.GetComponent<CartaLogic>().saveCard)
            {
                auxiliar.GetComponent<CartaLogic>().StartTweenOut();
                yield return new WaitForSeconds(0.125f);
            }
            else
            {
                // A saved card on the staff goes back down, so the staff is free after the reset.
                if (auxiliar.GetComponent<CartaLogic>().isUp)
                {
                    auxiliar.GetComponent<CartaLogic>().Button();
                }
                i++;
            }
            if (cartas.Count == i)
            {
                break;
            }
        }

        // Waits out the last TweenOut, which takes 0.5 s, before the slot flags are cleared and
        // the empty slots are refilled.
        yield return new WaitForSeconds(0.5f);
        posUno = false;
        posDos = false;
        posTres = false;

        cartaJoker.GetComponent<JokerLogic>().GoBack();

        CartasRestock();

        yield return new WaitForSeconds(1f);

        buttonReset.interactable = true;
    }

    public void ButtonPlay() 
    {
        StartCoroutine(CorrutinaButtonPlay());
    }

    public IEnumerator CorrutinaButtonPlay()
    {
        scriptVida.GetComponent<ScriptVida>().BrujaFeliz();
        buttonReset.interactable = false;
        canEditButtonState = false;
        buttonPlay.interactable = false;

        // A joker on the staff is greyed out: its button is disabled and its text and image drop
        // to 0.2 alpha.
        if (jokerLogic.isUp)
        {
            jokerLogic.buttonJoker.interactable = false;

            var textColor = jokerLogic.buttonJoker.GetComponentInChildren<TMPro.TextMeshProUGUI>().color;
            textColor.a = 0.2f;
            jokerLogic.buttonJoker.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = textColor;

            var imagenJoker = jokerLogic.jokerImagen.color;
            imagenJoker.a = 0.2f;
            jokerLogic.jokerImagen.color = imagenJoker;
        }

        GameObject carta = null;

        int pos = 0;

        // pos is the next slot to fill, and each match sets i to -1 so the scan restarts at index
        // 0. The joker is not in cartas, so its tag is tested inside the same chain. Example: with
        // card X tagged Pos2 at index 0, Y tagged Pos1 at index 2 and the joker on Pos3, the scan
        // adds Y, restarts and adds X, restarts and adds the joker at i 0, leaving the lists in
        // order Y, X, joker.
        for (int i = 0; i < cartas.Count; i++)
        {
            carta = cartas[i];
            if (carta.gameObject.tag == "Pos1" && pos == 0)
            {

                scriptablePentagrama.Add(carta.GetComponent<CartaLogic>().scriptable);

                cartasPentagrama.Add(carta.gameObject);

                pos++;

                i = -1;
            }
            else if (cartaJoker.tag == "Pos1" && pos == 0)
            {
                cartasPentagrama.Add(cartaJoker);

                scriptablePentagrama.Add(cartaJoker.GetComponent<JokerLogic>().scriptableJoker);

                pos++;

                i = -1;
            }
            else if (carta.gameObject.tag == "Pos2" && pos == 1)
            {

                scriptablePentagrama.Add(carta.GetComponent<CartaLogic>().scriptable);
                cartasPentagrama.Add(carta.gameObject);

                pos++;

                i = -1;
            }
            else if (cartaJoker.tag == "Pos2" && pos == 1)
            {
                cartasPentagrama.Add(cartaJoker);

                scriptablePentagrama.Add(cartaJoker.GetComponent<JokerLogic>().scriptableJoker);

                pos++;

                i = -1;
            }
            else if (carta.gameObject.tag == "Pos3" && pos == 2)
            {

                scriptablePentagrama.Add(carta.GetComponent<CartaLogic>().scriptable);
                cartasPentagrama.Add(carta.gameObject);

                pos++;

                i = -1;
            }
            else if (cartaJoker.tag == "Pos3" && pos == 2)
            {
                scriptablePentagrama.Add(cartaJoker.GetComponent<JokerLogic>().scriptableJoker);

                cartasPentagrama.Add(cartaJoker);

                pos++;

                i = -1;
            }
        }

        gameManager.EnviarInfo(scriptablePentagrama);

        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < cartasPentagrama.Count; i++)
        {
            var cartAu = cartasPentagrama[i];

            // The joker has no CartaLogic; GoBack below returns it instead of letting it fly off.
            if(cartAu != cartaJoker)
            {
                cartAu.GetComponent<CartaLogic>().StartTweenPentagrama();
            }
            
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(1f);

        // GoBack also removes the joker from cartasPentagrama, leaving only real cards to destroy,
        // while its scriptable stays in scriptablePentagrama.
        cartaJoker.GetComponent<JokerLogic>().GoBack();

        buttonReset.interactable = true;

        GameObject aux = null;
        ScriptableCarta aux2 = null;

        while (cartasPentagrama[0] != null)
        {

            // Drops a leading joker scriptable so the two lists line up again. Example: with the
            // joker in Pos1, the lists are [B, C] and [J, Sb, Sc]; J is removed here, then B is
            // paired with Sb.
            if(scriptablePentagrama[0] == cartaJoker.GetComponent<JokerLogic>().scriptableJoker)
            {
                scriptablePentagrama.Remove(cartaJoker.GetComponent<JokerLogic>().scriptableJoker);
            }

            aux = cartasPentagrama[0];
            aux2 = scriptablePentagrama[0];

            cartasPentagrama.Remove(aux);
            scriptablePentagrama.Remove(aux2);

            Destroy(aux);

            // Stops before cartasPentagrama[0] would be read from an empty list.
            if (cartasPentagrama.Count == 0)
            {

                break;
            }
        }
        // A joker played in the last slot leaves its scriptable here; it must not reach the next play.
        scriptablePentagrama.Clear();
        posUno = false;
        posDos = false;
        posTres = false;

        canEditButtonState = true;

        // Destroy takes effect at the end of the frame, so this wait lets the played cards leave
        // their slots before CartasRestock counts the empty ones.
        yield return new WaitForSeconds(0.15f);

        cartas.Clear();

        CartasRestock();
    }
}
