// Stand-in for the CrossPlatformInput plug-in's input manager: with no on-screen control
// registering a virtual axis or button, it reads the engine's Input under the same names.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return UnityEngine.Input.GetAxis(name);
        }

        public static bool GetButton(string name)
        {
            return UnityEngine.Input.GetButton(name);
        }

        public static bool GetButtonDown(string name)
        {
            return UnityEngine.Input.GetButtonDown(name);
        }

        public static bool GetButtonUp(string name)
        {
            return UnityEngine.Input.GetButtonUp(name);
        }
    }
}
