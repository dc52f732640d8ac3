// Stand-in for the Unity engine's physics: no solver. Each fixed step moves the bodies by their
// velocity after gravity, sets a solid body that sinks into a solid collider without a body back on
// its top, and calls OnTriggerEnter once when a trigger starts to overlap another collider.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> solapados = new HashSet<(Collider, Collider)>();

        internal static void Paso()
        {
            float dt = Time.fixedDeltaTime;
            var cajas = Motor.Vivos<BoxCollider>().Where(c => !c.destruido && c.gameObject.activeInHierarchy).ToList();
            var cuerpos = Motor.Vivos<Rigidbody>().Where(c => !c.destruido && c.gameObject.activeInHierarchy).ToList();
            var conCuerpo = cuerpos.Select(c => c.gameObject).ToHashSet();
            var suelos = cajas.Where(c => !c.isTrigger && !conCuerpo.Contains(c.gameObject)).ToList();
            foreach (var cuerpo in cuerpos)
            {
                if (cuerpo.useGravity) cuerpo.velocity += gravity * dt;
                cuerpo.transform.position += cuerpo.velocity * dt;
                var caja = cuerpo.GetComponent<BoxCollider>();
                if (caja == null || caja.isTrigger) continue;
                foreach (var suelo in suelos.Where(s => Solapan(caja, s)))
                {
                    Vector3 p = cuerpo.transform.position;
                    p.y = suelo.transform.position.y + (suelo.size.y + caja.size.y) / 2;
                    cuerpo.transform.position = p;
                    cuerpo.velocity = new Vector3(cuerpo.velocity.x * 0.8f, System.Math.Max(cuerpo.velocity.y, 0), cuerpo.velocity.z * 0.8f);
                }
            }
            var ahora = new HashSet<(Collider, Collider)>();
            foreach (var disparador in cajas.Where(c => c.isTrigger))
                foreach (var otro in cajas)
                    if (otro != disparador && (conCuerpo.Contains(disparador.gameObject) || conCuerpo.Contains(otro.gameObject)) && Solapan(disparador, otro))
                        ahora.Add(disparador.numero < otro.numero ? (disparador, otro) : (otro, disparador));
            // Only the first step of an overlap gives a message: this stub never sends
            // OnTriggerStay or OnTriggerExit, which Unity sends while contact lasts and when it
            // ends.
            foreach (var (a, b) in ahora.Except(solapados).ToList())
            {
                Avisar(a, b);
                Avisar(b, a);
            }
            solapados = ahora;
        }

        static void Avisar(Collider a, Collider b)
        {
            if (a.destruido || b.destruido) return;
            foreach (var m in a.gameObject.componentes.OfType<MonoBehaviour>().ToList()) Motor.Llamar(m, "OnTriggerEnter", b);
        }

        static bool Solapan(BoxCollider a, BoxCollider b)
        {
            // Boxes here are compared by size and position only, so rotation, scale and the
            // collider's center are ignored, unlike Unity, whose box colliders follow the
            // transform's rotation and scale and are offset by center.
            Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) / 2;
            return System.Math.Abs(d.x) < s.x && System.Math.Abs(d.y) < s.y && System.Math.Abs(d.z) < s.z;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true, freezeRotation;

        // A force acts for one fixed step.
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of the given size round its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
}
