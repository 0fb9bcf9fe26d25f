using System;
using System.Threading;
using System.Threading.Tasks;
using TalbeNex.Views;
using Xamarin.Forms;

namespace TalbeNex.Models.Session
{
    /// <summary>
    /// Times the signed-in session from login; when it runs out the expired-session modal is shown,
    /// and its buttons log the user out.
    /// </summary>
    public class SessionManager
    {
        public static SessionManager Instance { get; } = new SessionManager();

        public TimeSpan SessionLength { get; set; } = TimeSpan.FromMinutes(15);

        private CancellationTokenSource tracking;

        /// <summary>
        /// Restarts the countdown; a session already being tracked is stopped first.
        /// </summary>
        public async Task StartTrackSessionAsync()
        {
            EndTrackSession();
            var current = tracking = new CancellationTokenSource();
            try
            {
                await Task.Delay(SessionLength, current.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }
            tracking = null;
            await Shell.Current.Navigation.PushModalAsync(new ExpiredSessionPage());
        }

        public void EndTrackSession()
        {
            tracking?.Cancel();
            tracking = null;
        }
    }
}
