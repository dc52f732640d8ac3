using Cinemachine;
using UnityEngine;

/// <summary>
/// Turns the camera around its parent, about the world up axis, by the "Mouse X" input axis times
/// the sensitivity that MenuOpciones sets.
/// </summary>
public class CamaraOrbital : MonoBehaviour
{
    public float TouchSensitivity_x = 1f;

    void Update()
    {
        transform.RotateAround(transform.parent.position, Vector3.up, CinemachineCore.GetInputAxis("Mouse X") * TouchSensitivity_x);
    }
}
