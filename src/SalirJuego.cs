/*
 * Quits the built application when a UI event calls QuitarJuego.
 */
using UnityEngine;

public class SalirJuego : MonoBehaviour
{
    public void QuitarJuego()
    {
        Application.Quit();
    }
}
