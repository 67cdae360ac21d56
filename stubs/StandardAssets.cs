// Stand-in for Unity's Standard Assets: the cross-platform input (GetAxis gives the value last set for
// the axis, 0 before; SetAxis is the on-screen control's part) and the car's components, which the
// scripts only remove, so they are empty.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new();
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : UnityEngine.MonoBehaviour {}
    public class CarUserControl : UnityEngine.MonoBehaviour {}
    public class CarAudio : UnityEngine.MonoBehaviour {}
}
