// Stand-in for the Unity engine's player loop and scene manager: the call order of the scripts'
// callbacks (found by name), coroutines, Invoke, Instantiate's clone, Destroy, GameObject.Find and
// scene loads by builders that the host registers. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host registers how each scene is built; LoadScene builds it at the end of the frame.</summary>
        public static readonly Dictionary<string, Action> constructores = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName) => PlayerLoop.Motor.escenaPendiente = sceneName;
    }
}

namespace UnityEngine.PlayerLoop
{
    public static class Motor
    {
        class Rutina
        {
            public MonoBehaviour dueño;
            public IEnumerator pasos;
            public double hasta;
        }

        class Invocacion
        {
            public MonoBehaviour dueño;
            public string metodo;
            public double hasta;
        }

        internal static readonly List<GameObject> raices = new List<GameObject>();
        static readonly List<Component> vivos = new List<Component>();
        static readonly List<Rutina> rutinas = new List<Rutina>();
        static readonly List<Invocacion> invocaciones = new List<Invocacion>();
        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
        internal static string escenaPendiente;
        internal static double reloj;
        static double acumulado;
        static bool cargando;

        /// <summary>One frame: pending Starts, fixed steps with physics, Update, coroutines, invokes, tweens, a scene load.</summary>
        public static void Fotograma()
        {
            vivos.RemoveAll(c => c.destruido);
            // Every frame advances game time by a fixed timeScale / targetFrameRate, whatever the
            // real time, unlike Unity, which measures the time between frames.
            Time.deltaTime = Time.timeScale / Application.targetFrameRate;
            reloj += Time.deltaTime;
            List<MonoBehaviour> pendientes;
            while ((pendientes = Activos().Where(m => !m.iniciado).ToList()).Count > 0)
                foreach (var m in pendientes)
                {
                    m.iniciado = true;
                    Llamar(m, "Start");
                }
            for (acumulado += Time.deltaTime; acumulado >= Time.fixedDeltaTime - 1e-6; acumulado -= Time.fixedDeltaTime)
            {
                foreach (var m in Activos().Where(m => m.iniciado).ToList()) Llamar(m, "FixedUpdate");
                Physics.Paso();
            }
            // This stub never calls LateUpdate, unlike Unity, which calls it after Update every
            // frame.
            foreach (var m in Activos().Where(m => m.iniciado).ToList()) Llamar(m, "Update");
            foreach (var r in rutinas.Where(r => r.hasta <= reloj + 1e-6).ToList())
                if (rutinas.Contains(r)) Avanzar(r);
            foreach (var i in invocaciones.Where(i => i.hasta <= reloj + 1e-6).ToList())
            {
                invocaciones.Remove(i);
                if (!i.dueño.destruido) Llamar(i.dueño, i.metodo);
            }
            LeanTween.Avanzar(Time.deltaTime);
            Input.Limpiar();
            if (escenaPendiente != null) Cargar();
        }

        /// <summary>Runs frames at the frame rate until the given seconds have passed.</summary>
        public static void Esperar(float segundos)
        {
            for (float t = 0; t < segundos - 1e-4f; t += 1f / Application.targetFrameRate) Fotograma();
        }

        /// <summary>A fresh world: every object, kept ones too, and all timers gone; PlayerPrefs emptied.</summary>
        public static void Reiniciar()
        {
            foreach (var raiz in raices.ToList()) Destruir(raiz);
            rutinas.Clear();
            invocaciones.Clear();
            LeanTween.Avanzar(0);
            Input.Limpiar();
            escenaPendiente = null;
            reloj = acumulado = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>The objects at the top of the hierarchy, in order.</summary>
        public static GameObject[] Raices() => raices.ToArray();

        static void Cargar()
        {
            string nombre = escenaPendiente;
            escenaPendiente = null;
            foreach (var raiz in raices.Where(r => !r.conservado).ToList()) Destruir(raiz);
            cargando = true;
            // A scene with no registered builder throws KeyNotFoundException out of the frame,
            // unlike Unity, which logs an error and goes on.
            SceneManager.constructores[nombre]();
            cargando = false;
            foreach (var raiz in raices.ToList()) Activar(raiz);
        }

        static IEnumerable<MonoBehaviour> Activos() => vivos.OfType<MonoBehaviour>().Where(m => m.despierto && m.isActiveAndEnabled);

        internal static IEnumerable<T> Vivos<T>() => vivos.OfType<T>();

        static MethodInfo Metodo(Type tipo, string nombre)
        {
            if (!metodos.TryGetValue((tipo, nombre), out var metodo))
                metodos[(tipo, nombre)] = metodo = tipo.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == nombre && m.GetParameters().Length == (nombre == "OnTriggerEnter" ? 1 : 0));
            return metodo;
        }

        /// <summary>Calls a callback by name; an exception is printed and the loop goes on.</summary>
        internal static void Llamar(MonoBehaviour m, string nombre, params object[] argumentos)
        {
            try
            {
                // A Start that returns IEnumerator is called here, but its enumerator is
                // discarded, so its body never runs, unlike Unity, which runs it as a coroutine.
                Metodo(m.GetType(), nombre)?.Invoke(m, argumentos);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>Adds a component; its serialized lists and arrays start empty, as the engine's serializer leaves them.</summary>
        internal static void Adjuntar(GameObject objeto, Component componente)
        {
            foreach (var campo in Campos(componente.GetType()).Where(c => c.GetValue(componente) == null))
                if (campo.FieldType.IsArray) campo.SetValue(componente, Array.CreateInstance(campo.FieldType.GetElementType(), 0));
                else if (campo.FieldType.IsGenericType && campo.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    campo.SetValue(componente, Activator.CreateInstance(campo.FieldType));
            componente.objeto = objeto;
            objeto.componentes.Add(componente);
            vivos.Add(componente);
        }

        /// <summary>Awake, then OnEnable, for each behaviour of an object that is active in the hierarchy, parents first.</summary>
        internal static void Activar(GameObject objeto)
        {
            if (cargando || !objeto.activeInHierarchy) return;
            foreach (var m in objeto.componentes.OfType<MonoBehaviour>().ToList())
            {
                if (!m.despierto)
                {
                    m.despierto = true;
                    Llamar(m, "Awake");
                }
                if (!objeto.activeInHierarchy) return;
                if (m.isActiveAndEnabled && !m.habilitado)
                {
                    m.habilitado = true;
                    Llamar(m, "OnEnable");
                }
            }
            foreach (var hijo in objeto.transform.hijos.ToList()) Activar(hijo.gameObject);
        }

        internal static void CambioActivo(GameObject objeto, bool antes)
        {
            if (objeto.activeInHierarchy) Activar(objeto);
            else if (antes)
            {
                // Behaviours are only marked disabled, and OnDisable is never called, unlike
                // Unity.
                foreach (var m in Arbol(objeto).SelectMany(o => o.componentes.OfType<MonoBehaviour>())) m.habilitado = false;
                rutinas.RemoveAll(r => !r.dueño.gameObject.activeInHierarchy);
            }
        }

        static IEnumerable<GameObject> Arbol(GameObject objeto) =>
            objeto.transform.hijos.SelectMany(h => Arbol(h.gameObject)).Prepend(objeto);

        internal static void IniciarRutina(MonoBehaviour dueño, IEnumerator pasos)
        {
            var rutina = new Rutina { dueño = dueño, pasos = pasos };
            rutinas.Add(rutina);
            Avanzar(rutina);
        }

        // Runs a coroutine up to its next yield; it resumes once the wait has passed, or next frame.
        static void Avanzar(Rutina r)
        {
            try
            {
                if (!r.dueño.destruido && r.dueño.gameObject.activeInHierarchy && r.pasos.MoveNext())
                {
                    // Anything yielded other than WaitForSeconds resumes on the next frame, so
                    // yielding a nested coroutine does not wait for it to finish as it does in
                    // Unity.
                    r.hasta = reloj + ((r.pasos.Current as WaitForSeconds)?.segundos ?? 1e-5);
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            rutinas.Remove(r);
        }

        internal static void Programar(MonoBehaviour dueño, string metodo, float segundos) =>
            invocaciones.Add(new Invocacion { dueño = dueño, metodo = metodo, hasta = reloj + segundos });

        /// <summary>
        /// Destruction happens at once, with no OnDestroy or OnDisable, unlike Unity's Destroy,
        /// which waits until the end of the current frame.
        /// </summary>
        internal static void Destruir(Object objeto)
        {
            if (objeto is null || objeto.destruido) return;
            if (objeto is Component componente)
            {
                componente.destruido = true;
                componente.gameObject.componentes.Remove(componente);
                return;
            }
            objeto.destruido = true;
            if (objeto is GameObject go)
            {
                if (go.transform.padre is null) raices.Remove(go); else go.transform.padre.hijos.Remove(go.transform);
                foreach (var o in Arbol(go))
                {
                    o.destruido = true;
                    o.componentes.ForEach(c => c.destruido = true);
                }
                rutinas.RemoveAll(r => r.dueño.destruido);
                invocaciones.RemoveAll(i => i.dueño.destruido);
            }
        }

        /// <summary>GameObject.Find: the first active object whose path ends with the given "A/B/C".</summary>
        internal static GameObject Buscar(string ruta)
        {
            // A leading slash is trimmed, so "/A" also finds an A below the top level, unlike
            // Unity's Find, which then looks only at root objects.
            string[] partes = ruta.Trim('/').Split('/');
            return raices.ToList().SelectMany(Arbol).FirstOrDefault(o => o.activeInHierarchy && Coincide(o.transform, partes, partes.Length - 1));
        }

        static bool Coincide(Transform t, string[] partes, int i) =>
            t.gameObject.name == partes[i] && (i == 0 || (t.padre is object && Coincide(t.padre, partes, i - 1)));

        /// <summary>
        /// Clones a hierarchy: the root named "(Clone)", public and [SerializeField] fields copied,
        /// references into the original pointed at their clones; then Awake and OnEnable.
        /// </summary>
        internal static GameObject Instanciar(GameObject original, Transform padre, Vector3? posicion, Quaternion rotacion)
        {
            var mapa = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copia = Copiar(original, mapa);
            copia.name = original.name + "(Clone)";
            object Mapear(object o) => o != null && mapa.TryGetValue(o, out object nuevo) ? nuevo : o;
            foreach (var par in mapa.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                foreach (var campo in Campos(par.Key.GetType()))
                    campo.SetValue(par.Value, CopiarValor(campo.GetValue(par.Key), Mapear));
            if (padre is object) copia.transform.SetParent(padre, false);
            if (posicion.HasValue)
            {
                copia.transform.position = posicion.Value;
                copia.transform.rotation = rotacion;
            }
            Activar(copia);
            return copia;
        }

        static GameObject Copiar(GameObject original, Dictionary<object, object> mapa)
        {
            var copia = new GameObject(original.name) { tag = original.tag, activo = original.activo };
            mapa[original] = copia;
            mapa[original.transform] = copia.transform;
            copia.transform.localPosition = original.transform.localPosition;
            copia.transform.localRotation = original.transform.localRotation;
            copia.transform.localScale = original.transform.localScale;
            foreach (var c in original.componentes.Where(c => !(c is Transform)))
            {
                var nuevo = (Component)Activator.CreateInstance(c.GetType());
                Adjuntar(copia, nuevo);
                mapa[c] = nuevo;
            }
            foreach (var hijo in original.transform.hijos)
                Copiar(hijo.gameObject, mapa).transform.SetParent(copia.transform, false);
            return copia;
        }

        static readonly Dictionary<Type, FieldInfo[]> campos = new Dictionary<Type, FieldInfo[]>();

        // The fields the engine serializes: public or [SerializeField], declared below Component.
        static FieldInfo[] Campos(Type tipo)
        {
            if (campos.TryGetValue(tipo, out var lista)) return lista;
            var encontrados = new List<FieldInfo>();
            for (Type t = tipo; t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                encontrados.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(c => c.IsPublic || c.IsDefined(typeof(SerializeField))));
            return campos[tipo] = encontrados.ToArray();
        }

        static object CopiarValor(object valor, Func<object, object> mapear)
        {
            switch (valor)
            {
                case Events.UnityEventBase evento:
                    return evento.Clonar(mapear);
                case Array arreglo:
                    var nuevo = Array.CreateInstance(arreglo.GetType().GetElementType(), arreglo.Length);
                    for (int i = 0; i < arreglo.Length; i++) nuevo.SetValue(mapear(arreglo.GetValue(i)), i);
                    return nuevo;
                case IList lista when valor.GetType().IsGenericType:
                    var copia = (IList)Activator.CreateInstance(valor.GetType());
                    foreach (object elemento in lista) copia.Add(mapear(elemento));
                    return copia;
                default:
                    // Plain objects, such as an instance of a serializable class, are shared with
                    // the original, unlike Unity's Instantiate, which copies them field by field.
                    return mapear(valor);
            }
        }
    }
}
