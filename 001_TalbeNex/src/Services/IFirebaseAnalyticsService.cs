/*
 * Analytics contract: three LogEvent overloads (bare, one named parameter, or a dictionary), plus
 * setters for the user id and the current screen.
 */
using System.Collections.Generic;

namespace TalbeNex.Services
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void SetUserId(string userId);

        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void SetCurrentScreen(string screenName);
    }
}
