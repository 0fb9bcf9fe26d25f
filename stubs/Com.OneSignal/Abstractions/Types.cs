// Stand-in for Com.OneSignal: the notification, option and callback types the app names.
using System.Collections.Generic;

namespace Com.OneSignal.Abstractions
{
    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    /// <summary>
    /// Only NONE and VERBOSE exist here, whereas the library's enum also has FATAL, ERROR, WARN,
    /// INFO and DEBUG between them.
    /// </summary>
    public enum LOG_LEVEL
    {
        NONE,
        VERBOSE
    }

    public enum OSInFocusDisplayOption
    {
        None,
        Notification
    }

    public static class IOSSettings
    {
        public const string kOSSettingsKeyAutoPrompt = "kOSSettingsKeyAutoPrompt";
        public const string kOSSettingsKeyInAppLaunchURL = "kOSSettingsKeyInAppLaunchURL";
    }

    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationPayload
    {
        public Dictionary<string, object> additionalData;
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
    }
}
