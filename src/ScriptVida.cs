/*
 * Tracks the defended life, the life bar, the money text, the witch's expression and the win and
 * loss screens. RecibirAtaque lowers life and starts a one-second hurt timer. Every frame Update
 * checks for defeat and victory, syncs the bar, counts the timer down and picks the witch's face.
 * Victory fires once GameManager.enemies is empty, and after two seconds it pays 10 money and
 * unlocks the next level in PlayerPrefs.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScriptVida : MonoBehaviour
{
    public Slider sliderVida;
    public int vida;
    public int vidaActual;
    public TextMeshProUGUI textoVida;
    public GameObject screenDerrota;
    public GameObject screenVictoria;
    public GameObject interfazIngame;
    public GameManager gameManager;

    public GameObject brujaNormal;
    public GameObject brujaFeliz;
    public GameObject brujaTriste;
    public ParticleSystem particleCantar;
    public ParticleSystem particleCantarHurt;

    public TextMeshProUGUI dineroText;
    
    public Niveles nivelData;
    public AudioSource[] sfxSing;
    public AudioSource musicInGame;
    public AudioSource musicVictory;
    public AudioSource[] sfxHurt;

    public float brujaDañoTimer;

    bool brujaSinging;
    public bool hasWon;
    bool corrutinaRunning;

    void Awake()
    {
        corrutinaRunning = false;
        Time.timeScale = 1;
        brujaDañoTimer = 0;
        hasWon = false;
        // The inspector value vida is the maximum life, and the bar and text start full.
        sliderVida.maxValue = vida;
        sliderVida.value = vida;
        vidaActual = vida;
        textoVida.text = vidaActual.ToString() + "/" + vida.ToString();
        dineroText.text = PlayerPrefs.GetInt("Dinero").ToString();

        brujaNormal.SetActive(true);
        brujaFeliz.SetActive(false);
        brujaTriste.SetActive(false);

        // This coroutine restarts itself, so it keeps checking every second for the whole scene.
        StartCoroutine(RecibirDañoSFX());
    }

    public void Derrota()
    {
        // Update keeps running at time scale 0, so this reapplies every frame while life stays at
        // or below zero.
        if (vidaActual <= 0)
        {
            Time.timeScale = 0;
            screenDerrota.SetActive(true);
            interfazIngame.SetActive(false);
            musicInGame.Stop();
        }
    }
    public void Victoria()
    {
        // hasWon makes the coroutine start only once, and Enemigo reads it to stop attacks.
        if (gameManager.enemies.Count <= 0 && !hasWon)
        {
            hasWon = true;
            StartCoroutine(VictoriaCorrutina());
        }
    }
    public IEnumerator VictoriaCorrutina()
    {
        yield return new WaitForSeconds(2f);
        GameObject menuController = GameObject.Find("MenuController");
        nivelData = menuController.GetComponent<Menucontroller>().niveles[menuController.GetComponent<Menucontroller>().chosenLevel];
        screenVictoria.SetActive(true);
        gameManager.AddDinero(10);
        dineroText.text = PlayerPrefs.GetInt("Dinero").ToString();
        interfazIngame.SetActive(false);
        musicInGame.Stop();
        musicVictory.Play();
        // This writes to the next level's asset at runtime, so siguienteNivel must be assigned.
        nivelData.siguienteNivel.bloqueado = false;
        // The key matches Menucontroller's check, so winning a level with numNivel N enables
        // button N.
        PlayerPrefs.SetInt("Level " + nivelData.numNivel.ToString(), 1);
        PlayerPrefs.Save();
    }
    private void Update()
    {
        Derrota();
        Victoria();
        sliderVida.value = vidaActual;
        textoVida.text = vidaActual.ToString() + "/" + vida.ToString();
        // The timer runs below zero freely, and only its sign is read.
        brujaDañoTimer -= Time.deltaTime;
        BrujaRecibeDaño();
        // The clamp runs after the bar and text update, so an overheal can show for one frame.
        if (vidaActual > vida)
        {
            vidaActual = vida;
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            screenVictoria.SetActive(true);
        }
        // P pays 10 money and refreshes the text at once.
        if (Input.GetKeyDown(KeyCode.P))
        {
            gameManager.AddDinero(10);
            dineroText.text = PlayerPrefs.GetInt("Dinero").ToString();
        }
    }
    public void RecibirAtaque()
    {
        vidaActual--;
        // A hit shows the sad face and allows hurt sounds for one second.
        brujaDañoTimer = 1;
    }
    public void BrujaRecibeDaño()
    {
        // Hurt overrides singing, and a timer of exactly zero changes nothing.
        if (brujaDañoTimer > 0)
        {
            brujaNormal.SetActive(false);
            brujaFeliz.SetActive(false);
            brujaTriste.SetActive(true);
        }
        else if(!brujaSinging)
        {
            if (brujaDañoTimer < 0)
            {
                BrujaNormal();
            }
        }
    }
    public IEnumerator RecibirDañoSFX()
    {
        if(brujaDañoTimer > 0)
        {
            // Index 0 to 2 is chosen, so sfxHurt needs at least three sources.
            sfxHurt[UnityEngine.Random.Range(0, 3)].Play();
        }
        
        yield return new WaitForSeconds(1f);


        StartCoroutine(RecibirDañoSFX());
    }
    public void BrujaNormal()
    {
        brujaSinging = false;
        brujaNormal.SetActive(true);
        brujaFeliz.SetActive(false);
        brujaTriste.SetActive(false);
    }

    public void BrujaFeliz()
    {
        // Setting brujaSinging stops BrujaRecibeDaño from restoring the normal face until
        // BrujaNormal or singSFX clears it.
        brujaSinging = true;
        if (brujaDañoTimer < 0)
        {
            particleCantar.Play();
            StartCoroutine(singSFX());
            brujaNormal.SetActive(false);
            brujaFeliz.SetActive(true);
            brujaTriste.SetActive(false);
            Invoke("BrujaNormal", 2.2f);
        }
        // While hurt, the sad face stays and only the hurt particles and the shorter song play.
        if(brujaDañoTimer > 0)
        {
            particleCantarHurt.Play();
            StartCoroutine(singSFX());
            
        }
    }
    public IEnumerator singSFX()
    {
        // The timer is read once, giving five sounds 0.24 seconds apart when calm or three 0.4
        // seconds apart when hurt; at exactly zero nothing plays and brujaSinging stays set.
        if(brujaDañoTimer < 0)
        {
            yield return new WaitForSeconds(.24f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.24f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.24f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.24f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.24f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.24f);
            brujaSinging = false;
        }
        else if(brujaDañoTimer > 0)
        {
            yield return new WaitForSeconds(.4f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.4f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.4f);
            sfxSing[UnityEngine.Random.Range(0, sfxSing.Length)].Play();
            yield return new WaitForSeconds(.4f);
            brujaSinging = false;
        }
    }

    public void ReintentarNivel()
    {
        Time.timeScale = 1;
        // MenuController persists, so the reload keeps the same chosenLevel.
        SceneManager.LoadScene("Level1");
    }
}
