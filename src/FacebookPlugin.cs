/// <summary>
/// Sends Facebook app events through the Facebook Unity SDK. StartSession calls FB.Init, and each
/// Log method checks FB.IsInitialized first, so an event logged before initialization has finished
/// is dropped silently. Each method fills a fresh Dictionary&lt;string, object&gt; with standard
/// fb_ parameter keys and passes it with a predefined AppEventName. Booleans are sent as integers,
/// so paymentInfoAvailable true becomes 1 and success false becomes 0. Only the checkout event
/// passes a numeric value: the total price narrowed from double to float, which can round it, as
/// 19.99 becomes the nearest float. The other events pass null.
/// </summary>
public class FacebookPlugin
{
    public void StartSession()
    {
        Facebook.Unity.FB.Init();
    }

    public void LogAchieveLevelEvent(string level)
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Log an app event named "fb_mobile_level_achieved"
            System.Collections.Generic.Dictionary<string, object> eventParameters = new System.Collections.Generic.Dictionary<string, object>();
            eventParameters["fb_level"] = level;
            Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.AchievedLevel, null, eventParameters);
        }
    }

    public void LogInitiateCheckoutEvent(string contentId, string contentType, int numItems, bool paymentInfoAvailable, string currency, double totalPrice)
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Log an app event named "fb_mobile_initiated_checkout"
            System.Collections.Generic.Dictionary<string, object> eventParameters = new System.Collections.Generic.Dictionary<string, object>();
            eventParameters["fb_content_id"] = contentId;
            eventParameters["fb_content_type"] = contentType;
            eventParameters["fb_num_items"] = numItems;
            eventParameters["fb_payment_info_available"] = paymentInfoAvailable == true ? 1 : 0;
            eventParameters["fb_currency"] = currency;
            Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.InitiatedCheckout, (float)totalPrice, eventParameters);
        }
    }

    public void LogCompleteTutorialEvent(string contentId, bool success)
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Log an app event named "fb_mobile_tutorial_completion"
            System.Collections.Generic.Dictionary<string, object> eventParameters = new System.Collections.Generic.Dictionary<string, object>();
            eventParameters["fb_content_id"] = contentId;
            eventParameters["fb_success"] = success ? 1 : 0;
            Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.CompletedTutorial, null, eventParameters);
        }
    }
}
