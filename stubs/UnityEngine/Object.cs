// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject and two attributes): only the members the scripts, the host and
// the tests call. The engine's work (call order, cloning, scenes) is done by Motor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class Object
    {
        static int contador;
        internal readonly int numero = ++contador;
        internal bool destruido;
        public string name;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = a is null || a.destruido, bNulo = b is null || b.destruido;
            return aNulo || bNulo ? aNulo && bNulo : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object objeto) => Motor.Destruir(objeto);
        public static void DontDestroyOnLoad(Object objeto) => ((objeto as Component)?.gameObject ?? (GameObject)objeto).conservado = true;
        public static GameObject Instantiate(GameObject original) => Motor.Instanciar(original, null, null, default);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Motor.Instanciar(original, null, position, rotation);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) => Motor.Instanciar(original, parent, position, rotation);
    }

    public sealed class GameObject : Object
    {
        public readonly Transform transform = new Transform();
        public string tag = "Untagged";
        internal bool activo = true, conservado;
        internal readonly List<Component> componentes = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Motor.Adjuntar(this, transform);
            Motor.raices.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activo;
        public bool activeInHierarchy => !destruido && activo && (transform.padre is null || transform.padre.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activo == value) return;
            bool antes = activeInHierarchy;
            activo = value;
            Motor.CambioActivo(this, antes);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var componente = new T();
            Motor.Adjuntar(this, componente);
            Motor.Activar(this);
            return componente;
        }

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => componentes.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            return componentes.OfType<T>().Concat(transform.hijos.Select(h => h.gameObject.GetComponentInChildren<T>()))
                .FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name) => Motor.Buscar(name);
    }

    public class Component : Object
    {
        internal GameObject objeto;
        public GameObject gameObject => objeto;
        public Transform transform => objeto.transform;
        public string tag { get => objeto.tag; set => objeto.tag = value; }
        public T GetComponent<T>() => objeto.GetComponent<T>();
        public T GetComponentInChildren<T>() => objeto.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !destruido && objeto.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto, habilitado, iniciado;

        /// <summary>
        /// This stub returns nothing, so callers get no handle to stop the coroutine; Unity's
        /// StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Motor.IniciarRutina(this, routine);
        public void Invoke(string methodName, float time) => Motor.Programar(this, methodName, time);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the instance; Unity's CreateInstance also runs the object's
        /// Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
