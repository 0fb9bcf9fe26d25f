// Stand-in for Com.OneSignal: the init chain begun by OneSignal.StartInit.
using System.Collections.Generic;

namespace Com.OneSignal.Abstractions
{
    public class Builder
    {
        readonly OneSignal oneSignal;

        internal Builder(OneSignal oneSignal, string appId)
        {
            this.oneSignal = oneSignal;
            AppId = appId;
        }

        internal string AppId { get; }
        internal NotificationReceived Received { get; private set; }
        internal NotificationOpened Opened { get; private set; }

        public Builder HandleNotificationReceived(NotificationReceived handler)
        {
            Received = handler;
            return this;
        }

        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            Opened = handler;
            return this;
        }

        // The iOS settings and the in-focus display choice concern only the phone's own UI, which
        // is not here; the handlers run whatever they say.
        public Builder Settings(Dictionary<string, bool> settings)
        {
            return this;
        }

        public Builder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            return this;
        }

        public void EndInit()
        {
            oneSignal.Init(this);
        }
    }
}
