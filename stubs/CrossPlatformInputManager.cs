// Small working replacement of the outside cross-platform input library
// (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager): hands on to Input.GetAxis.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}
