// Stand-in for the ControlFreak2 touch-controls plug-in: its input hands on to the engine's Input.
namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetButtonDown(string buttonName)
        {
            return UnityEngine.Input.GetButtonDown(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return UnityEngine.Input.GetAxis(axisName);
        }
    }
}
