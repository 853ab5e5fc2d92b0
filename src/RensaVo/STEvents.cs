/*
 * Plain data holders for the three event kinds sent through RensaVoEventsManager: named events
 * with numeric, text and attribute values, in-app purchase events, and user identity events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RensaVo
{
    public class STEvent
    {
        public string eventName;
        public STEventType evenType;
        public double numericValue;
        public string textValue;
        /// <summary>
        /// Values are arbitrary objects; TestCase mixes strings and integers here.
        /// </summary>
        public Dictionary<string, object> attributes;
    }

    public class STEInAppEvent
    {
        public string eventName;
        public string productID;
        public string currencyCode;
        public string productName;
        public double productCost;
        public int productQuanity;
    }

    public class STEUserEvent
    {
        public string gcID;
        public string fbID;
        public string mongoID;
        public string idfa;
        public string idfv;
        /// <summary>
        /// TestCase fills this with integer values under string keys.
        /// </summary>
        public Dictionary<string, object> details;
    }
}
