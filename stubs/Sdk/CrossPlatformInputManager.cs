// Replacement for Standard Assets' CrossPlatformInput: the on-screen stick's axes, which the host holds
// through the engine stand-in's Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
    }
}
