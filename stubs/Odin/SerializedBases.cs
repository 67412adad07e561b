// Stand-in for Sirenix.OdinInspector.SerializedMonoBehaviour / SerializedScriptableObject (Odin serializer): plain bases, the engine stand-in fills fields itself.
namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }

    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject { }
}
