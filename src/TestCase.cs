/*
 * Drives a sample run of the RensaVo SDK from a Unity component. Start registers a completion
 * handler, picks the development server, enables debug logs and then calls Init. On success the
 * handler schedules three senders by name so that app events, a user event and an in-app event go
 * out in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using RensaVo;

using UnityEngine.UI;

public class TestCase : MonoBehaviour
{
    void Start() {
        // The handler is attached before Init so the completion report has a listener.
        RensaVoEventsManager.OnSDKInitalizationComplete += OnSDKInitalizationComplete;
        RensaVoEventsManager.Instance.EnableServer(eSTEServerType.development_server);
        RensaVoEventsManager.Instance.EnableDebugLogs(true);
        RensaVoEventsManager.Instance.Init ("YOUR_APP_ID", "YOUR_API_KEY");
    }

    private void OnSDKInitalizationComplete(bool success)
    {
        if (success)
        {
            Debug.Log("RensaVo SDK Init Sucess");
            // Invoke looks methods up by name string, and the rising 0.1, 0.2 and 0.3 second
            // delays keep the send order.
            Invoke("SendAppEvents", 0.1f);
            Invoke("SendUserEvent", 0.2f);
            Invoke("SendInAppEvent", 0.3f);
        }
        else
        {
            Debug.Log("RensaVo SDK Not Initialized");
        }
    }

    private void SendAppEvents() {
        // Six events, i from 0 to 5; for i = 2 this gives eventName "initsuccess2", numericValue 3
        // and key22 mapped to 22.
        for (int i=0;i<6;i++) {
            STEvent evMessage = new STEvent();
            evMessage.eventName = "initsuccess"+i;
            evMessage.textValue = "sucess"+i;
            evMessage.numericValue = 1+i;
            evMessage.attributes=new Dictionary<string, object>(){{"key1"+i,"val1"+i},{"key2"+i,2+10*i},{"key3"+i,"val3"+i}};

            RensaVoEventsManager.Instance.SendEvent(evMessage);
        }
    }

    private void SendUserEvent() 
    {
        STEUserEvent ev=new STEUserEvent();
        ev.gcID="gc1234567890";
        ev.details=new Dictionary<string, object>(){{"l", 1},{"cash", 840}};
        RensaVoEventsManager.Instance.SendUserEvent(ev);
    }

    private void SendInAppEvent() 
    {
        STEInAppEvent ev= new STEInAppEvent();
        ev.eventName= "iap_purchased";
        ev.productCost= 1.99f;
        ev.currencyCode= "USD";
        ev.productID= "cash_pack_1";
        RensaVoEventsManager.Instance.SendInAppEvent(ev);
    }


}
