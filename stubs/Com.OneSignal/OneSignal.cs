// Stand-in for Com.OneSignal: a push service with no server; DeliverNotification plays the device's part.
using System;
using System.Collections.Generic;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        readonly string playerId = Guid.NewGuid().ToString();
        readonly string pushToken = Guid.NewGuid().ToString("N");
        LOG_LEVEL logLevel = LOG_LEVEL.NONE;
        NotificationReceived received;
        NotificationOpened opened;

        OneSignal()
        {
        }

        public void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
        {
            this.logLevel = logLevel;
        }

        public Builder StartInit(string appId)
        {
            return new Builder(this, appId);
        }

        /// <summary>
        /// A later init without handlers keeps the ones given before.
        /// </summary>
        internal void Init(Builder builder)
        {
            received = builder.Received ?? received;
            opened = builder.Opened ?? opened;
            Log($"init for app {builder.AppId}");
        }

        /// <summary>
        /// This device's ids are known at once, so the callback runs before this returns.
        /// </summary>
        public void IdsAvailable(IdsAvailableCallback callback)
        {
            callback(playerId, pushToken);
        }

        /// <summary>
        /// Permission is taken as granted.
        /// </summary>
        public void RegisterForPushNotifications()
        {
            Log("registered for push notifications");
        }

        /// <summary>
        /// Hands a push with this additional data to the app: first as received, then as opened
        /// by the user.
        /// </summary>
        public void DeliverNotification(Dictionary<string, object> additionalData)
        {
            var notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData } };
            Log("notification delivered");
            received?.Invoke(notification);
            opened?.Invoke(new OSNotificationOpenedResult { notification = notification });
        }

        void Log(string message)
        {
            if (logLevel == LOG_LEVEL.VERBOSE)
                Console.WriteLine($"OneSignal: {message}");
        }
    }
}
