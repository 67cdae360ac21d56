// Stand-in for the CnControls touch joystick: GetAxis gives the value last set for the axis, 0 before;
// SetAxis is the joystick's part.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new();
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
