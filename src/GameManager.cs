using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.PlayerLoop;


/// <summary>
/// Spawns the level's enemies in a ring, forwards card presses to them and activates them one at a
/// time.
/// </summary>
public class GameManager : MonoBehaviour
{
    public Niveles nivelData;

    public int numberOfObjects = 20; // Número de objetos que deseas colocar en el círculo
    public float radius = 5f; // Radio del círculo
    public GameObject[] prefabEnemigo; //Array de enemigos para instanciar
    public List<GameObject> enemies;
    public List<GameObject> enemiesApagados;

    public static GameManager instance;
    public ScriptableCarta[] CartasEnElJuego;

    public GameObject prefab;
    public List<ScriptableCarta> numeros;

    int modDinero;




    public void Awake()
    {
        nivelData = null;
        GameObject menuController = GameObject.Find("MenuController");
        // Needs the MenuController kept from the menu scene. Its chosenLevel indexes niveles.
        nivelData = menuController.GetComponent<Menucontroller>().niveles[menuController.GetComponent<Menucontroller>().chosenLevel];
        
        Application.targetFrameRate = 30;

        // Only the first instance registers. A later one removes just this component.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    public void AddDinero(int dinero)
    {
        modDinero = 0;
        modDinero = PlayerPrefs.GetInt("Dinero");
        PlayerPrefs.SetInt("Dinero", modDinero + dinero);
        PlayerPrefs.Save();
    }
    // Start is called before the first frame update
    void Start()
    {
        numberOfObjects = nivelData.numEnemigos;

        enemies = new List<GameObject>();

        // Calcular la posición y la rotación de cada objeto
        for (int i = 0; i < numberOfObjects; i++)
        {
            // Calcular el ángulo en radianes
            float angle = i * Mathf.PI * 2f / numberOfObjects;

            // Calcular la posición en el círculo usando las coordenadas polares
            float x = Mathf.Cos(angle) * radius;
            float z = Mathf.Sin(angle) * radius;

            // Puedes ajustar la posición en el eje Y según tus necesidades
            Vector3 position = transform.position + new Vector3(x, 0f, z);

            // Calcular la rotación para que el objeto apunte hacia el centro
            float rotationAngle = -angle * Mathf.Rad2Deg; // Convertir el ángulo a grados
            Quaternion rotation = Quaternion.Euler(0f, rotationAngle, 0f);

            // Instanciar el objeto con la posición y rotación calculadas
            GameObject enemy = Instantiate(prefab, position, rotation);

            List<ScriptableCarta> numerosAleatorios = new List<ScriptableCarta>();
            for (int j = 0; 3 > j; j++)
            {
                // Picks from indices 1 to 5 only, repeats allowed, so CartasEnElJuego needs at
                // least six entries.
                numerosAleatorios.Add(CartasEnElJuego[UnityEngine.Random.Range(1, 6)]);
            }

            enemy.GetComponent<Enemigo>().SetEnemyCards(numerosAleatorios);

            enemies.Add(enemy);
            // enemiesApagados is the pool of enemies not yet activated that Actualizar draws from.
            enemiesApagados.Add(enemy);
        }
        StartCoroutine(Actualizar());
    }
    public void EnviarInfo(List<ScriptableCarta> cartasPulsadas)
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].GetComponent<Enemigo>().ComprobarSimbolos(cartasPulsadas);
        }
    }
    IEnumerator Actualizar()
    {
        // Activates in random order, 5.6 s apart. Entries already destroyed are skipped with no
        // wait.
        for (int i = 0; i < nivelData.numEnemigos; i++)
        {
            int rand = UnityEngine.Random.Range(0, enemiesApagados.Count);
            GameObject enemigo = enemiesApagados[rand];
            enemiesApagados.RemoveAt(rand);

            if (enemigo != null)
            {
                // Encender turns the enemy toward the castle before activating it, so OnEnable's
                // first hop already heads there.
                enemigo.GetComponent<Enemigo>().Encender();
                enemigo.SetActive(true);
                yield return new WaitForSeconds(5.6f);
            }
        }
    }
}
