// Stand-in for Unity's UI, events, event system, scene management, networking and social platform
// modules: plain replacements with only the members that the game's scripts call. Nothing is drawn;
// the player prints the texts and buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        // Persistent calls are the ones a scene or prefab holds (set in Unity's editor); a clone
        // gets them bound to its own objects. Runtime listeners are not copied, as in Unity.
        readonly List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>What Unity's editor does when a handler is wired to an event in a prefab.</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(((Object)call.Target, call.Method)); }

        public void Invoke()
        {
            foreach (var call in persistent.ToArray()) call.method.Invoke(call.target, null);
            foreach (UnityAction call in listeners.ToArray()) call();
        }

        internal UnityEvent CloneWith(Func<Object, Object> remap)
        {
            var copy = new UnityEvent();
            copy.persistent.AddRange(persistent.Select(call => (remap(call.target), call.method)));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the next frame, with the builder that the host registered.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
    }
}

namespace UnityEngine.Networking
{
    public sealed class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>Reads file:// URLs only; this machine has no other source for the game's data.</summary>
    public sealed class UnityWebRequest
    {
        string url;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            downloadHandler.text = File.ReadAllText(new Uri(url).LocalPath);
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // GameOverUI imports this namespace and uses nothing from it; a namespace only exists in a
    // referenced assembly through a type.
    internal static class NamespaceMarker { }
}
