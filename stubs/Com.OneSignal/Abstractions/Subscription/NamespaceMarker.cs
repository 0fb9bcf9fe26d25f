// Stand-in for Com.OneSignal: the app only imports this namespace, so this type just makes it exist.
namespace Com.OneSignal.Abstractions.Subscription
{
    internal static class NamespaceMarker
    {
    }
}
