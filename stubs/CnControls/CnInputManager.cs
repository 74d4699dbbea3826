// Stand-in for the CnControls virtual-joystick package's CnInputManager (outside package): only the members the game calls.
using UnityEngine;

namespace CnControls
{
    /// <summary>Reads the engine's input axes and buttons (the on-screen controls feed those).</summary>
    public static class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Input.GetButtonDown(buttonName);
        }
    }
}
