// Stand-in for Unity Standard Assets' CrossPlatformInput (outside package): only the members the game calls.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Reads the engine's input axes (the on-screen joystick feeds those).</summary>
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return Input.GetAxis(name);
        }
    }

    /// <summary>The on-screen joystick and the names of the axes it drives.</summary>
    public class Joystick : MonoBehaviour
    {
        public static string horizontalAxisName = "Horizontal";
        public static string verticalAxisName = "Vertical";
    }
}
