// Stand-in for the Adjust SDK (com.adjust.sdk): tracked events are printed, not sent.
using System;

namespace com.adjust.sdk {
    public class AdjustEvent {
        internal readonly string _token;
        internal double _revenue;
        internal string _currency;

        public AdjustEvent(string eventToken) {
            _token = eventToken;
        }

        public void setRevenue(double amount, string currency) {
            _revenue = amount;
            _currency = currency;
        }
    }

    public static class Adjust {
        public static void trackEvent(AdjustEvent adjustEvent) {
            Console.WriteLine(adjustEvent._revenue > 0 ? string.Format("[adjust] {0} {1} {2}", adjustEvent._token, adjustEvent._revenue, adjustEvent._currency) : "[adjust] " + adjustEvent._token);
        }
    }
}
