// Stand-in for UnityEngine.Transform: a hierarchy of local positions and rotations. Scale is kept but
// does not change positions.
using System.Collections.Generic;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform padre;
        internal readonly List<Transform> hijos = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => padre; set => SetParent(value); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 posicion = position;
            Quaternion giro = rotation;
            if (padre is null) Motor.raices.Remove(gameObject); else padre.hijos.Remove(this);
            padre = parent;
            if (padre is null) Motor.raices.Add(gameObject); else padre.hijos.Add(this);
            if (worldPositionStays)
            {
                position = posicion;
                rotation = giro;
            }
        }

        public Vector3 position
        {
            get => padre is null ? localPosition : padre.position + padre.rotation * localPosition;
            set => localPosition = padre is null ? value : Quaternion.Inverse(padre.rotation) * (value - padre.position);
        }

        public Quaternion rotation
        {
            get => padre is null ? localRotation : padre.rotation * localRotation;
            set => localRotation = padre is null ? value : Quaternion.Inverse(padre.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => hijos.Count;
        public Transform GetChild(int index) => hijos[index];

        /// <summary>
        /// A root transform keeps its place in this stub, since roots are not reordered; Unity
        /// moves it among the scene's root objects.
        /// </summary>
        public void SetAsFirstSibling()
        {
            padre?.hijos.Remove(this);
            padre?.hijos.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            padre?.hijos.Remove(this);
            padre?.hijos.Add(this);
        }

        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 adelante = worldPosition - position;
            if (adelante.magnitude > 1e-6f) rotation = Quaternion.MirarHacia(adelante, worldUp);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion giro = Quaternion.AngleAxis(angle, axis);
            position = point + giro * (position - point);
            rotation = giro * rotation;
        }
    }
}
