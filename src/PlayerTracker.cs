/*
 * Sends screen views and events to an analytics service through a small client abstraction. Awake
 * builds the app client from the analytics id and the bundle identifier and version, which opens a
 * session at once. OnApplicationQuit closes that session, and the public methods forward calls to
 * the current client.
 */
using UnityEngine;
using System.Linq;

public class PlayerTracker : MonoBehaviour {
    abstract class Client {
        public abstract void TrackView(string name);
        public abstract void TrackEvent(string category, string action, string label);
        public abstract void Kill();
    }

    class DummyClient : Client {
        public override void TrackView(string name) {
            Debug.Log("dummy track view: " + name);
        }

        public override void TrackEvent(string category, string action, string label) {
            // Path.Combine joins the parts with the directory separator, as in "!DUMMY!
            // TrackEvent/ui/tap/ok"; an empty label adds nothing.
            Debug.Log(new string[] { "!DUMMY! TrackEvent", category, action, label }.Aggregate(System.IO.Path.Combine));
        }

        public override void Kill() {
            Debug.Log("!DUMMY! kill client");
        }
    }

    class AppClient : Client {
        private GoogleAnalyticsForApps body;

        public AppClient(string trackID, string appName, string appVersion, MonoBehaviour mono) {
            body = new GoogleAnalyticsForApps(trackID, appName, appVersion, mono);
            body.TrackSession(true);
        }

        public override void TrackView(string name) {
            body.TrackAppview(name);
        }

        public override void TrackEvent(string category, string action, string label) {
            // The strings are passed in the order category, label, action, with a fixed event
            // value of 1.
            body.TrackEvent(category, label, action, 1);
        }

        public override void Kill() {
            body.TrackSession(false);
        }
    }

    private Client client;

    private void Awake() {
        var trackID = Constants.Sns.googleAnalyticsId;
        var appName = App.status.bundleIdentifier;
        var appVersion = App.status.bundleVersion;
        client = new AppClient(trackID, appName, appVersion, this);
    }

    private void OnApplicationQuit() {
        client.Kill();
    }

    public void TrackView(string name) {
        client.TrackView(name);
    }

    public void TrackEvent(string category, string action, string label = "") {
        client.TrackEvent(category, action, label);
    }
}
