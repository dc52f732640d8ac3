// Stand-in for Cinemachine's CinemachineCore: only the input source that CameraFreeLook replaces.
namespace Cinemachine
{
    public static class CinemachineCore
    {
        public delegate float AxisInputDelegate(string axisName);

        public static AxisInputDelegate GetInputAxis = UnityEngine.Input.GetAxis;
    }
}
