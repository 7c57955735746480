// Stand-in for the app stores' in-app billing (Google Play, App Store): the products on sale with their price strings.
// No payment can be made here, so every purchase is answered "not paid"; only a test's PayNextForTest pays the next one.
using System;

namespace InAppPurchase {
    public static class Billing {
        static bool _payNext;

        public static readonly (string id, string price)[] products = {
            ("pig.meat1", "$0.99"), ("pig.meat2", "$2.99"), ("pig.meat3", "$4.99"), ("pig.meat4", "$9.99"), ("pig.meat5", "$19.99"),
            ("pig.heart1", "$0.99"), ("pig.heart2", "$2.99"), ("pig.heart3", "$4.99"),
            ("pig.package1", "$2.99"), ("pig.package2", "$5.99"), ("pig.package3", "$9.99")
        };

        // true when paid; an unknown product is never paid
        public static bool Purchase(string productId) {
            bool paid = _payNext && Array.Exists(products, p => p.id == productId);
            _payNext = false;
            Console.WriteLine("[purchase] " + productId + (paid ? " paid" : " not paid"));
            return paid;
        }

        public static void PayNextForTest() {
            _payNext = true;
        }
    }
}
