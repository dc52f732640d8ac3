/*
 * Drives one hand card: it animates in, out and off toward the staff with LeanTween, and on click
 * moves to the first free of three staff slots or back to its spawn parent. Slot occupancy lives
 * in the posUno, posDos and posTres flags of the CartasController on the object named Controller.
 * The card's tag (Pos1, Pos2, Pos3 or Untagged) records which slot it holds, so it can clear that
 * flag when it comes down. The card keeps its spawn parent throughout; only its position changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CartaLogic : MonoBehaviour
{
    /// <summary>
    /// True while the card sits on a staff slot; Button reads it to choose between going up and
    /// coming back down.
    /// </summary>
    public bool isUp;
    /// <summary>
    /// RatonSobreBoton toggles this on a right click; Update shows the second child while it is
    /// set, and a reset keeps cards that have it set.
    /// </summary>
    public bool saveCard;

    public ScriptableCarta scriptable;

    public AudioSource sfxUp, sfxDown, sfxAppear;

    public void StartTweenOut()
    {
        StartCoroutine(TweenOut());
    }

    public IEnumerator TweenOut()
    {
        GameObject controllerAuxiliar = GameObject.Find("Controller");
        // The card leaves the controller's hand list before the first yield, so the list has
        // already shrunk when StartTweenOut returns; CorrutinaCartaReset relies on this to keep
        // its index in place.
        controllerAuxiliar.GetComponent<CartasController>().cartas.Remove(gameObject);

        sfxAppear.Play();
        LeanTween.moveY(gameObject, gameObject.transform.position.y + 80, 0.25f);

        yield return new WaitForSeconds(0.25f);
        // After rising 80 units, the card drops to 250 below its spawn parent; the destroy comes
        // 0.5 s after the start.
        LeanTween.moveY(gameObject, transform.parent.position.y - 250, 0.25f);

        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }

    public void StartTweenIn()
    {
        StartCoroutine(TweenIn());
    }

    /// <summary>
    /// Assumes the card starts 250 below its parent, where CartasController places it: it
    /// overshoots to 15 above the parent, then settles on it.
    /// </summary>
    public IEnumerator TweenIn()
    {
        sfxAppear.Play();
        LeanTween.moveY(gameObject, transform.parent.position.y + 15, 0.15f);

        yield return new WaitForSeconds(0.15f);
        LeanTween.moveY(gameObject, transform.parent.position.y, 0.22f);

        yield return new WaitForSeconds(0.22f);
    }

    public void StartTweenPentagrama()
    {
        StartCoroutine(TweenPentagrama());
    }

    public IEnumerator TweenPentagrama()
    {
        // Dips 20 units, then flies 400 up from wherever it is 0.18 s later; this does not destroy
        // the card.
        LeanTween.moveY(gameObject, transform.position.y - 20, 0.18f);

        yield return new WaitForSeconds(0.18f);
        LeanTween.moveY(gameObject, transform.position.y + 400, 0.25f);
    }

    public void Button()
    {
        bool click = false;
        GameObject posiciones = GameObject.Find("PosicionesPentagrama");
        GameObject controller = GameObject.Find("Controller");
        // Random.Range on ints excludes the top value, so this is -1, 0 or 1; times 20 it shifts
        // the slot position by -20, 0 or +20 on y.
        Vector3 pequeñoRandom = new Vector3(0,UnityEngine.Random.Range(-1,2),0);

        if (isUp == false && !click)
        {
            click = true;
            // Slots are tried in order 1, 2, 3; with all three flags set no branch runs and the
            // card stays in hand with isUp still false.
            if (controller.GetComponent<CartasController>().posUno == false)
            {
                sfxUp.Play();
                controller.GetComponent<CartasController>().posUno = true;
                LeanTween.move(this.gameObject, posiciones.transform.GetChild(0).position + (pequeñoRandom * 20), 0.15f);
                isUp = true;
                this.gameObject.tag = "Pos1";
            }
            else if (controller.GetComponent<CartasController>().posUno && !controller.GetComponent<CartasController>().posDos)
            {
                sfxUp.Play();
                controller.GetComponent<CartasController>().posDos = true;
                LeanTween.move(this.gameObject, posiciones.transform.GetChild(1).position + (pequeñoRandom * 20), 0.15f);

                isUp = true;
                this.gameObject.tag = "Pos2";
            }
            else if (controller.GetComponent<CartasController>().posUno && controller.GetComponent<CartasController>().posDos && !controller.GetComponent<CartasController>().posTres)
            {
                sfxUp.Play();
                controller.GetComponent<CartasController>().posTres = true;
                LeanTween.move(this.gameObject, posiciones.transform.GetChild(2).position + (pequeñoRandom * 20), 0.15f);

                isUp = true;
                this.gameObject.tag = "Pos3";
            }
        }
        else if (!click)
        {
            click = true;
            // The card returns to its spawn parent's position, since it never changes parent while
            // on the staff.
            LeanTween.move(this.gameObject, transform.parent.position, 0.15f);
            isUp = false;
            // Each branch sets the tag to Untagged, so at most one slot flag is cleared; an
            // Untagged card comes down silently and changes no flag.
            if (this.gameObject.tag == "Pos1")
            {
                sfxDown.Play();
                this.gameObject.tag = "Untagged";
                controller.GetComponent<CartasController>().posUno = false;
            }
            if (this.gameObject.tag == "Pos2")
            {
                sfxDown.Play();
                this.gameObject.tag = "Untagged";
                controller.GetComponent<CartasController>().posDos = false;
            }
            if (this.gameObject.tag == "Pos3")
            {
                sfxDown.Play();
                this.gameObject.tag = "Untagged";
                controller.GetComponent<CartasController>().posTres = false;
            }
        }

        click = false;
    }

    /// <summary>
    /// Sets the second child's visibility every frame, so a change to saveCard shows on the next
    /// frame.
    /// </summary>
    private void Update()
    {
        if (saveCard)
        {
            transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
