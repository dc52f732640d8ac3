/*
 * Holds settings for one level: GameManager reads numEnemigos, and ScriptVida reads numNivel and
 * siguienteNivel.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Nivel", order = 1)]
public class Niveles : ScriptableObject
{
    public int numNivel;
    public int numEnemigos;
    public int maxSimb;
    public string SceneName;
    public float disSalto;
    public float tiempoEntreSaltos;
    public float tiempoEntreSpawn;
    public bool bloqueado;
    public Niveles siguienteNivel;
}
