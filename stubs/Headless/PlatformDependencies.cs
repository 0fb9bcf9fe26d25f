// Stand-in for the platform project's own services that the app resolves through DependencyService
// (Firebase Analytics, the launcher badge): each keeps and writes out what it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using TalbeNex.Services;

namespace Headless
{
    public sealed class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        /// <summary>
        /// Screen names in the order they were set.
        /// </summary>
        public List<string> Screens { get; } = new List<string>();

        /// <summary>
        /// Each event as "id" or "id name=value, ...".
        /// </summary>
        public List<string> Events { get; } = new List<string>();

        public string UserId { get; private set; }

        public void SetCurrentScreen(string screenName)
        {
            lock (Screens)
                Screens.Add(screenName);
            Console.WriteLine($"analytics screen: {screenName}");
        }

        public void LogEvent(string eventId) => LogEvent(eventId, new Dictionary<string, string>());

        public void LogEvent(string eventId, string paramName, string value) =>
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            var text = parameters.Count == 0 ? eventId : eventId + " " + string.Join(", ", parameters.Select(p => $"{p.Key}={p.Value}"));
            lock (Events)
                Events.Add(text);
            Console.WriteLine($"analytics event: {text}");
        }

        public void SetUserId(string userId)
        {
            UserId = userId;
            Console.WriteLine($"analytics user: {userId}");
        }
    }

    public sealed class BadgeService : IBadgeService
    {
        /// <summary>
        /// The number shown on the app's icon.
        /// </summary>
        public int Value { get; internal set; }

        public void SetBadgeValue(int quantity)
        {
            Value = quantity;
            Console.WriteLine($"badge: {quantity}");
        }
    }
}
