// Stand-in for Realm: the app only imports Realms.Schema, so this type just makes the namespace exist.
namespace Realms.Schema
{
    internal static class NamespaceMarker
    {
    }
}
