/*
 * Runs the main menu and holds the level list and chosen level. It survives into the level scene,
 * where GameManager and ScriptVida find it by name to read niveles[chosenLevel].
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menucontroller : MonoBehaviour
{
    public static Menucontroller instance;

    public Button[] botonesArray;
    public GameObject botonesContainer;

    public Niveles[] niveles;
    public int chosenLevel;

    public GameObject botonLevelMenu;
    public Button botonMenu;
    public GameObject boolScene;
    public GameObject pantallaNiveles;
    public GameObject pantallaMenu;

    public void Awake()
    {
        // The BoolScene object, found by name, is kept across loads so its flag survives.
        boolScene = GameObject.Find("BoolScene");
        DontDestroyOnLoad(boolScene);
        if (boolScene.GetComponent<BoolScene>().boolScene)
        {
            pantallaNiveles.SetActive(true);
        }
        else
        {
            pantallaNiveles.SetActive(false);
        }
        // Buttons 0 and 1 keep their scene setting, and button i from 2 up unlocks once "Level i"
        // is nonzero, which ScriptVida writes on victory.
        for (int i = 2; i < botonesArray.Length; i++)
        {
            bool llave;
            if (PlayerPrefs.GetInt("Level " + i.ToString()) == 0)
            {
                llave = false;
            }
            else
            {
                llave = true;
            }
            botonesArray[i].interactable = llave;
        }
        Time.timeScale = 1;
        Application.targetFrameRate = 30;

        for (int i = 0; i < botonesArray.Length; i++)
        {
            // Copying i gives each lambda its own index, because the loop variable would otherwise
            // be shared by all of them.
            int a = i;
            botonesArray[i].onClick.AddListener(() => CambiarEscenaNivel1(a));
        }

        // A duplicate removes itself, but its listeners and the BoolScene persistence were already
        // set up above.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
            Destroy(gameObject);
        }
    }
    public void Update()
    {
        // After a scene load the destroyed screen reference compares equal to null, so this is
        // skipped.
        if (pantallaNiveles != null)
        {
            if (boolScene.GetComponent<BoolScene>().boolScene)
            {
                pantallaNiveles.SetActive(true);
                pantallaMenu.SetActive(false);
            }
            else
            {
                pantallaNiveles.SetActive(false);
            }
        }
    }
    public void CambiarBool(bool cambio)
    {
        boolScene.GetComponent<BoolScene>().boolScene = cambio;
    }
    public void QuitarJuego()
    {
        Application.Quit();
    }
    public void VolverAlMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }
    public void ComprobarNivel()
    {

    }
    public void CambiarEscenaNivel1(int a)
    {
        // Persisting before the load keeps chosenLevel readable inside Level1.
        DontDestroyOnLoad(this.gameObject);
        chosenLevel = a;

        // Every button loads the same scene, and levels differ only by their niveles entry.
        SceneManager.LoadScene("Level1");
        botonesContainer.SetActive(false);
    }
}
