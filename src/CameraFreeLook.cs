/*
 * Replaces Cinemachine's global axis reader with GetAxisCustom, so the Mouse X and Mouse Y axes
 * read zero unless the left mouse button is held. Any other axis name goes straight to Unity's
 * Input.GetAxis.
 */
using UnityEngine;
using Cinemachine;

public class CameraFreeLook : MonoBehaviour
{
    void Start()
    {
        CinemachineCore.GetInputAxis = GetAxisCustom;
    }

    public float GetAxisCustom(string axisName)
    {

        if (axisName == "Mouse X")
        {
            if (Input.GetMouseButton(0))
            {
                return (Input.GetAxis("Mouse X"));
            }
            else
            {
                return (0);
            }
        }
        else if (axisName == "Mouse Y")
        {
            if (Input.GetMouseButton(0))
            {
                return (Input.GetAxis("Mouse Y"));
            }
            else
            {
                return (0);
            }
        }
        return Input.GetAxis(axisName);
    }
}
