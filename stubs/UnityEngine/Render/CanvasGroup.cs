// Stand-in for UnityEngine.CanvasGroup (Unity UI): group alpha and interactable flags.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float a = 1f;

        public float alpha { get => a; set => a = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
    }
}
