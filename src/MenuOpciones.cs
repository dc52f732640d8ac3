/*
 * Runs the options and pause menu. Start loads saved volumes and sensitivity into the sliders,
 * each slider callback saves its value to PlayerPrefs and applies it, and the pause buttons set
 * Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuOpciones : MonoBehaviour
{
    public GameObject camara;
    public GameObject menuController;

    public Slider sliderGeneral;
    public Slider sliderMusica;
    public Slider sliderEfectos;
    public Slider sliderSensibilidad;
    public float valorSlider;
    public float sensibilidad;

    public AudioSource musica;

    private void Awake()
    {

    }

    void Start()
    {
        // The persistent MenuController is found by name so BackToMainMenu can destroy it.
        menuController = GameObject.Find("MenuController");

        // Volumes default to 0.5 and sensitivity to the slider's own value when nothing is saved.
        // Setting a slider can fire its change callback, which saves the same value back.
        sliderGeneral.value = PlayerPrefs.GetFloat("VolumenGeneral", .5f);
        sliderMusica.value = PlayerPrefs.GetFloat("VolumenMusica", .5f);
        sliderEfectos.value = PlayerPrefs.GetFloat("VolumenEfectos", .5f);
        sliderSensibilidad.value = PlayerPrefs.GetFloat("Sensibilidad", sliderSensibilidad.value);

        AudioListener.volume = sliderGeneral.value;
    }
    public void CambiarValorMusica(float valor)
    {
        valorSlider = valor;
        // Only music volume is applied here; the effects value is just saved.
        musica.volume = valorSlider;

        PlayerPrefs.SetFloat("VolumenMusica", valorSlider);
    }
    public void CambiarValorEfectos(float valor)
    {
        valorSlider = valor;
        PlayerPrefs.SetFloat("VolumenEfectos", valorSlider);
    }

    public void CambiarValorGeneral(float valor)
    {
        valorSlider = valor;
        PlayerPrefs.SetFloat("VolumenGeneral", valorSlider);
        // This reads the slider rather than valor, which match when this slider raised the event.
        AudioListener.volume = sliderGeneral.value;
    }
    public void CambiarSensibilidad(float valor)
    {
        sensibilidad = valor;
        PlayerPrefs.SetFloat("Sensibilidad", sensibilidad);
        // The saved value and the slider value agree when the call comes from this slider.
        sensibilidad = sliderSensibilidad.value;
        camara.GetComponentInChildren<CamaraOrbital>().TouchSensitivity_x = sensibilidad;
    }

    public void QuitarJuego()
    {
        Application.Quit();
    }
    public void BackToMainMenu()
    {
        // Unity's overloaded null check then treats the stale static instance as null, so the
        // MainMenu's own Menucontroller can take over.
        Destroy(menuController);
        SceneManager.LoadScene("MainMenu");
        // Resetting time undoes Pause, since the new scene does not reset it.
        Time.timeScale = 1;
    }
    public void Pause()
    {
        Time.timeScale = 0;
    }
    public void UnPause()
    {
        Time.timeScale = 1;
    }
}
