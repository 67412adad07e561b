// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake (ProCamera2D camera asset): named shake presets that only print.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake instance;

        public static ProCamera2DShake Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2DShake>();
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
        }

        // Prints "[shake] presetName"; a disabled component does not shake.
        public void Shake(string presetName)
        {
            if (!isActiveAndEnabled) return;
            Engine.Log("[shake] " + presetName);
        }
    }
}
