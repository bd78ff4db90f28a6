/*
 * Stand-in for UnityEngine.SceneManagement (SceneManager, Scene), UnityEngine.EventSystems
 * (EventSystem) and UnityEngine.Analytics (Analytics.CustomEvent, which prints the event and its
 * parameters as one line). A scene load takes effect at the end of the frame (StandIn.Engine).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("[analytics] " + customEventName + string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
