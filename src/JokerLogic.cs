/*
 * Drives a joker card that can be placed on and taken off the staff like a hand card but is never
 * dealt, discarded or destroyed. It shares the slot flags of the CartasController on the object
 * named Controller. Its tag (Pos1, Pos2, Pos3 or Untagged) records which slot it holds, so it can
 * clear the right flag when it comes down. CartasController finds it by that tag on Play, adds
 * scriptableJoker to the played list, and calls GoBack after a play and on reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JokerLogic : MonoBehaviour
{
    public bool isUp;
    public Button buttonJoker;
    /// <summary>
    /// Added to the played scriptables when the joker is on the staff; CartasController compares
    /// entries against it to drop the joker's entry.
    /// </summary>
    public ScriptableCarta scriptableJoker;

    public Image jokerImagen;

    private void Awake()
    {
        buttonJoker.interactable = true;
    }

    public void ButtonJoker()
    {
        GameObject posiciones = GameObject.Find("PosicionesPentagrama");
        GameObject controller = GameObject.Find("Controller");
        // A value of -1, 0 or 1 times 20 gives a y jitter of -20, 0 or +20.
        Vector3 pequeñoRandom = new Vector3(0,UnityEngine.Random.Range(-1, 2), 0);

        // Unlike CartaLogic.Button this plays no sound; with all three slots taken no branch runs
        // and the joker stays down.
        if (isUp == false)
        {
            if (controller.GetComponent<CartasController>().posUno == false)
            {
                controller.GetComponent<CartasController>().posUno = true;
                LeanTween.move(this.gameObject, posiciones.transform.GetChild(0).position + (pequeñoRandom * 20), 0.15f);
                isUp = true;
                this.gameObject.tag = "Pos1";
                
            }
            else if (controller.GetComponent<CartasController>().posUno && !controller.GetComponent<CartasController>().posDos)
            {
                controller.GetComponent<CartasController>().posDos = true;
                LeanTween.move(this.gameObject, posiciones.transform.GetChild(1).position + (pequeñoRandom * 20), 0.15f);

                isUp = true;
                this.gameObject.tag = "Pos2";                

            }
            else if (controller.GetComponent<CartasController>().posUno && controller.GetComponent<CartasController>().posDos && !controller.GetComponent<CartasController>().posTres)
            {
                controller.GetComponent<CartasController>().posTres = true;
                LeanTween.move(this.gameObject, posiciones.transform.GetChild(2).position + (pequeñoRandom * 20), 0.15f);

                isUp = true;
                this.gameObject.tag = "Pos3";
            }
        }
        else
        {
            LeanTween.move(this.gameObject, transform.parent.position, 0.15f);
            isUp = false;
            if (this.gameObject.tag == "Pos1")
            {
                controller.GetComponent<CartasController>().posUno = false;
            }
            if (this.gameObject.tag == "Pos2")
            {
                controller.GetComponent<CartasController>().posDos = false;
            }
            if (this.gameObject.tag == "Pos3")
            {
                controller.GetComponent<CartasController>().posTres = false;
            }
            // Reset only after the checks, since they read the old tag to know which flag to
            // clear.
            this.gameObject.tag = "Untagged";
        }
    }

    /// <summary>
    /// Sends the joker home whether or not it is up; a joker that is already down is Untagged, so
    /// no flag changes.
    /// </summary>
    public void GoBack()
    {
        GameObject controller = GameObject.Find("Controller");


        LeanTween.move(this.gameObject, transform.parent.position, 0.15f);
        isUp = false;
        if (this.gameObject.tag == "Pos1")
        {
            controller.GetComponent<CartasController>().posUno = false;
        }
        if (this.gameObject.tag == "Pos2")
        {
            controller.GetComponent<CartasController>().posDos = false;
        }
        if (this.gameObject.tag == "Pos3")
        {
            controller.GetComponent<CartasController>().posTres = false;
        }
        this.gameObject.tag = "Untagged";

        // Leaves scriptablePentagrama untouched, which is why CartasController removes the joker's
        // scriptable itself.
        controller.GetComponent<CartasController>().cartasPentagrama.Remove(this.gameObject);

        if (isUp)
        {
            buttonJoker.interactable = false;
        }
    }
}
