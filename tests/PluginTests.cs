/*
 * Checks analytics and social adapters against recording fakes. Each fake SDK keeps a static Sent
 * or Requests collection that a test clears first and then compares with what the adapter
 * produced. xUnit creates a new test-class instance per test, so the constructor's
 * EngineHost.Reset runs before every test. The last test covers two small utilities:
 * LinearFunction2D interpolation, and StopwatchUtil logging on dispose.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using Prime31;
using UnityEngine;
using Xunit;

public class PluginTests {
    public PluginTests() {
        EngineHost.Reset();
    }

    [Fact]
    public void FlurryAdapterForwardsAndSkipsEmptyErrors() {
        // Sent is static and shared between tests, so it is emptied before recording.
        FlurryAnalytics.Sent.Clear();
        FlurryPluginWrapper flurry = new FlurryPluginAndroid();
        flurry.StartSession("key");
        flurry.LogEvent("plain");
        flurry.LogEvent("params", new Dictionary<string, string> { { "a", "1" } });
        // The timed flag shows up as the word "timed" after the event name, and the parameter
        // dictionary is rendered as {a=1}.
        flurry.LogEvent("timed", true);
        flurry.EndTimedEvent("timed");
        // A call with an empty message and a null error sends nothing. The next call sends its
        // three arguments joined by spaces, which with empty first and last parts gives "onError
        // boom ".
        flurry.logError("", null, "");
        flurry.logError("", "boom", "");
        Assert.Equal(new[] { "startSession key", "logEvent plain", "logEvent params {a=1}", "logEvent timed timed", "endTimedEvent timed", "onError  boom " }, FlurryAnalytics.Sent);
    }

    [Fact]
    public void AnalyticsPluginSendsEveryParameterAsString() {
        FirebaseAnalytics.Sent.Clear();
        BIWrapper plugin = new AnalyticsPlugin();
        plugin.LogEvent("start");
        plugin.LogEvent("buy", new Dictionary<string, string> { { "item", "hat" }, { "price", "5" } });
        Assert.Equal("start", FirebaseAnalytics.Sent[0].Key);
        // Parameters keep dictionary order, and each arrives as a name/value pair whose value
        // stays a string, such as price=5.
        Assert.Equal(new[] { "item=hat", "price=5" }, FirebaseAnalytics.Sent[1].Value.Select(p => p.Name + "=" + p.Value));
    }

    [Fact]
    public void FacebookPluginSendsNothingBeforeTheSdkIsInitialised() {
        Facebook.Unity.FB.Sent.Clear();
        var plugin = new FacebookPlugin();
        // Before any frame has run, the SDK is not yet initialised. The session start and the
        // event are both dropped, not queued.
        plugin.StartSession();
        plugin.LogAchieveLevelEvent("3");
        Assert.Empty(Facebook.Unity.FB.Sent);

        EngineHost.RunFrame();
        plugin.LogAchieveLevelEvent("3");
        // The double 4.99 arrives as the float ValueToSum. The true payment flag becomes 1 and the
        // false tutorial success becomes 0.
        plugin.LogInitiateCheckoutEvent("gems", "iap", 2, true, "USD", 4.99);
        plugin.LogCompleteTutorialEvent("intro", false);
        Assert.Equal(new[] { "fb_mobile_level_achieved", "fb_mobile_initiated_checkout", "fb_mobile_tutorial_completion" }, Facebook.Unity.FB.Sent.Select(e => e.Name));
        Assert.Equal("3", Facebook.Unity.FB.Sent[0].Parameters["fb_level"]);
        Assert.Equal(4.99f, Facebook.Unity.FB.Sent[1].ValueToSum);
        Assert.Equal(1, Facebook.Unity.FB.Sent[1].Parameters["fb_payment_info_available"]);
        Assert.Equal(0, Facebook.Unity.FB.Sent[2].Parameters["fb_success"]);
    }

    [Fact]
    public void FacebookExtPostsPhotoAndCreatesAlbum() {
        var results = new List<object>();
        // Each of the three calls invokes its callback exactly once, so three results are
        // collected.
        FacebookExt.postImageNoStory(new byte[] { 1, 2 }, "look", (error, result) => results.Add(result));
        FacebookExt.createAlbum("Levels", (error, result) => results.Add(result));
        FacebookExt.getAlbums((error, result) => results.Add(result));

        // Last picks the most recent photo post. Its parameters carry no_story as "1" along with
        // the message.
        var photo = Prime31.Facebook.instance.Requests.Last(r => r.Key == "POST me/photos").Value;
        Assert.Equal("1", photo["no_story"]);
        Assert.Equal("look", photo["message"]);
        Assert.Equal(3, results.Count);
    }

    [Fact]
    public void LinearFunctionMapsRangeAndStopwatchLogsItsBlock() {
        var f = new LinearFunction2D(0f, 10f, 0f, 100f);
        Assert.Equal(50f, f.GetValueAt(5f));
        // The asserted values fit arguments read as x-from, x-to, y-from, y-to. Here 1.5 is
        // halfway from 1 to 2, so it maps halfway from 10 to 0, giving 5.
        f.Redefine(1f, 2f, 10f, 0f);
        Assert.Equal(5f, f.GetValueAt(1.5f));

        var output = new StringWriter();
        TextWriter console = System.Console.Out;
        // Console output is redirected so the line StopwatchUtil writes on dispose can be
        // captured. That line starts with "Profiled block: " and ends in "ms" and a newline.
        System.Console.SetOut(output);
        using (new StopwatchUtil("block")) {
        }
        System.Console.SetOut(console);
        Assert.StartsWith("Profiled block: ", output.ToString());
        Assert.EndsWith("ms" + System.Environment.NewLine, output.ToString());
    }
}
