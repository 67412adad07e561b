// Stand-in for Sirenix.Utilities (Odin Inspector utilities): the namespace src imports; nothing in it is called.
namespace Sirenix.Utilities
{
    internal static class NamespacePlaceholder { }
}
