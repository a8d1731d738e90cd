// Stand-in for the Unity Analytics service: each event is printed as one line on standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics.Experimental
{
    public enum AcquisitionType { Soft, Premium }
    public enum AcquisitionSource { None, Store, Earned, Promotion }
    public enum ShareType { None, TextOnly, Image }
    public enum SocialNetwork { None }

    public static class AnalyticsEvent
    {
        public static void Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            Print("Custom", eventData, eventName);
        }

        public static void GameStart(IDictionary<string, object> eventData = null)
        {
            Print("GameStart", eventData);
        }

        public static void GameOver(IDictionary<string, object> eventData = null)
        {
            Print("GameOver", eventData);
        }

        public static void ConsumableSpent(string currencyType, float amount, float balance, string itemId = null, string itemType = null, IDictionary<string, object> eventData = null)
        {
            Print("ConsumableSpent", eventData, currencyType, amount, balance, itemId, itemType);
        }

        public static void CurrencyAcquired(string currencyType, AcquisitionType acquisitionType, AcquisitionSource acquisitionSource, float amount, float balance, IDictionary<string, object> eventData = null)
        {
            Print("CurrencyAcquired", eventData, currencyType, acquisitionType, acquisitionSource, amount, balance);
        }

        public static void SocialShare(ShareType shareType, SocialNetwork socialNetwork, IDictionary<string, object> eventData = null)
        {
            Print("SocialShare", eventData, shareType, socialNetwork);
        }

        /// <summary>
        /// Nothing reaches the Unity Analytics service, unlike the real AnalyticsEvent; null
        /// arguments are left out and numbers print in invariant culture, so
        /// ConsumableSpent("gems", 5, 20) prints "AnalyticsEvent.ConsumableSpent: gems 5 20".
        /// </summary>
        static void Print(string method, IDictionary<string, object> eventData, params object[] args)
        {
            var line = "AnalyticsEvent." + method;
            var shown = args.Where(a => a != null).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)).ToArray();
            if (shown.Length > 0) line += ": " + string.Join(" ", shown);
            if (eventData != null && eventData.Count > 0)
                line += " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
            Console.WriteLine(line);
        }
    }
}
