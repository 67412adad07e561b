// Stand-in for Sirenix.Serialization (Odin serializer): src only imports the namespace; this type makes it exist.
namespace Sirenix.Serialization
{
    internal static class NamespacePlaceholder { }
}
