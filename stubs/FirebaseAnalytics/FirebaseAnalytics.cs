// Stand-in for Firebase Analytics (Firebase.Analytics): events are printed, not sent.
using System;
using System.Globalization;
using System.Text;

namespace Firebase.Analytics {
    public class Parameter {
        internal readonly string _name;
        internal readonly object _value;

        public Parameter(string name, string value) {
            _name = name;
            _value = value;
        }

        /// <summary>
        /// Only string and double values are taken here, so a long converts to double, where
        /// Firebase has its own long overload.
        /// </summary>
        public Parameter(string name, double value) {
            _name = name;
            _value = value;
        }
    }

    public static class FirebaseAnalytics {
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";
        public const string ParameterValue = "value";

        public static void LogEvent(string name, params Parameter[] parameters) {
            StringBuilder sb = new StringBuilder("[analytics] ").Append(name);
            foreach (Parameter p in parameters) sb.Append(' ').Append(p._name).Append('=').Append(Convert.ToString(p._value, CultureInfo.InvariantCulture));
            Console.WriteLine(sb.ToString());
        }
    }
}
