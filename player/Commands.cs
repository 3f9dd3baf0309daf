/*
 * Drives the running game from typed commands and reports what it shows. Execute splits off the
 * command word and then does one of these: taps a button found by walking the canvas tree, sends
 * pointer down or up to a named object, feeds touches frame by frame through Engine.Frame, or runs
 * time. Every recognised command then runs Settle. Screen walks the canvas layers in draw order
 * and prints one indented line for each scripted element, with the plain texts, sprites and
 * buttons beneath it. Both rely on the same naming rule, object names with "(Clone)" removed, so a
 * name that Screen prints can be typed back into click or press.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GameUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePlayer
{
    /// <summary>
    /// Typed input, as a player taps the phone, and the screen that the game shows, as text.
    /// </summary>
    public static class Commands
    {
        /// <summary>The short run of frames after each command.</summary>
        public const float Settle = 0.1f;

        // Screens that cover whatever lies below them, so that it cannot be tapped.
        static readonly Type[] Overlays =
        {
            typeof(MessengerInputBlockerUI), typeof(OpeningUI), typeof(GameOverUI), typeof(SettingUI), typeof(CreditsUI),
            typeof(PopUpUI), typeof(FadeOutFadeInUI), typeof(LocalizationBlockerUI), typeof(EntryUI)
        };

        /// <summary>
        /// Computed once, when the class is first used, with integer division, so a 1081 by 1920
        /// screen gives (540, 960); later changes to the screen size do not move it.
        /// </summary>
        static readonly Vector2 Centre = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);

        /// <summary>Runs one command line; returns what the player has to say about it, if anything.</summary>
        public static string Execute(string line)
        {
            // Splits only at the first space, so "click Start Game" gives the command "click" and
            // the argument "Start Game"; blanks around the whole line are trimmed first.
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            // Null means success with nothing to print; the click, press and release branches set
            // a message only when their lookup fails.
            string answer = null;
            switch (words[0])
            {
                case "click": answer = Click(rest) ? null : "Nothing to tap: " + rest; break;
                case "back": Engine.PressKeyUp(KeyCode.Escape); break;
                // Takes the first and last words of the argument, so "drag 0 -400" is dx 0 and dy
                // -400, and a single word serves as both; float.Parse throws on text that is not a
                // number.
                case "drag": Drag(Number(rest.Split(' ')[0]), Number(rest.Split(' ').Last())); break;
                case "pinch": Pinch(Number(rest)); break;
                case "press": answer = Point(rest, true) ? null : "Nothing to press: " + rest; break;
                case "release": answer = Point(rest, false) ? null : "Nothing to release: " + rest; break;
                // The settle below still follows, so "wait 2" calls Engine.Run(2) and then
                // Engine.Run(0.1).
                case "wait": Engine.Run(Number(rest)); break;
                // An unknown command returns the usage text at once and skips the settle.
                default: return "Commands: click NAME, back, drag DX DY, pinch D, press NAME, release NAME, wait S";
            }
            Engine.Run(Settle);
            return answer;
        }

        /// <summary>
        /// Invariant culture keeps "." as the decimal point whatever the machine's locale, so "0.5"
        /// parses the same everywhere.
        /// </summary>
        static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        /// <summary>Taps the topmost visible, interactable button whose name or label is the one given.</summary>
        public static bool Click(string name)
        {
            // Shown is in draw order, so the last match is the one drawn on top.
            List<Transform> shown = Shown();
            // A button matches by its object name or by the joined text of its labels, so a button
            // named "start" whose child Text reads "Start" answers to either word.
            int at = shown.FindLastIndex(t => t.GetComponent<Button>() != null && (Name(t) == name || Label(t) == name));
            // Fails when nothing matches, when any overlay screen comes later in draw order
            // anywhere in the tree (its position is not compared), or when the button is not
            // interactable.
            if (at < 0 || shown.Skip(at + 1).Any(IsOverlay) || !shown[at].GetComponent<Button>().interactable) return false;
            // The button's onClick listeners are invoked directly; no touch is simulated.
            Engine.Guard(shown[at].GetComponent<Button>().onClick.Invoke);
            return true;
        }

        static void Drag(float dx, float dy)
        {
            // Five equal steps: dx 100 and dy 0 give steps of 20, with the finger at Centre+20
            // through Centre+100 and each Moved frame reporting a delta of 20.
            var move = new Vector2(dx / 5, dy / 5);
            // Seven frames in all: one Began at the centre with no delta, five Moved, and one
            // Ended at the final position.
            Engine.Frame(Finger(0, TouchPhase.Began, Centre, new Vector2()));
            for (int i = 1; i <= 5; i++) Engine.Frame(Finger(0, TouchPhase.Moved, Centre + move * i, move));
            Engine.Frame(Finger(0, TouchPhase.Ended, Centre + move * 5, new Vector2()));
        }

        /// <summary>Two fingers 300 pixels apart, whose gap changes by the distance given.</summary>
        static void Pinch(float distance)
        {
            var half = new Vector2(150, 0);
            // Each finger moves half the distance outward in a single Moved frame, so distance 100
            // widens the gap from 300 to 400 and a negative distance brings the fingers together.
            var move = new Vector2(distance / 2, 0);
            Engine.Frame(Finger(0, TouchPhase.Began, Centre - half, new Vector2()), Finger(1, TouchPhase.Began, Centre + half, new Vector2()));
            // Finger 0 moves left and finger 1 right, so their deltas mirror each other.
            Engine.Frame(Finger(0, TouchPhase.Moved, Centre - half - move, new Vector2() - move), Finger(1, TouchPhase.Moved, Centre + half + move, move));
            Engine.Frame(Finger(0, TouchPhase.Ended, Centre - half - move, new Vector2()), Finger(1, TouchPhase.Ended, Centre + half + move, new Vector2()));
        }

        static Touch Finger(int id, TouchPhase phase, Vector2 position, Vector2 delta)
        {
            return new Touch { fingerId = id, phase = phase, position = position, deltaPosition = delta };
        }

        /// <summary>A pointer held down on, or lifted from, the active object of that name.</summary>
        static bool Point(string name, bool down)
        {
            // Searches every object that Engine.Objects lists, not only UI, and takes the first
            // active one with that name, regardless of draw order or overlays.
            GameObject target = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && Name(o.transform) == name);
            if (target == null) return false;
            // Only the handler that GetComponent returns first is called; an object with no
            // handler still counts as found and gives true.
            if (down && target.GetComponent<IPointerDownHandler>() != null) target.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
            if (!down && target.GetComponent<IPointerUpHandler>() != null) target.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
            return true;
        }

        /// <summary>The visible UI objects, in the order they are drawn: a later one lies on top.</summary>
        static List<Transform> Shown()
        {
            var shown = new List<Transform>();
            // Without a CanvasList instance the list is empty, so every click fails.
            if (CanvasList.instance != null) Walk(CanvasList.instance.transform, shown);
            return shown;
        }

        /// <summary>
        /// Depth-first, parent before children, so a child comes after its parent and after the
        /// whole subtrees of earlier siblings; an inactive object prunes its subtree.
        /// </summary>
        static void Walk(Transform t, List<Transform> shown)
        {
            if (!t.gameObject.activeInHierarchy) return;
            shown.Add(t);
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), shown);
        }

        static bool IsOverlay(Transform t)
        {
            // Only the first MonoBehaviour on the object is checked, and by exact type, so a
            // subclass of an overlay type does not count.
            MonoBehaviour screen = t.GetComponent<MonoBehaviour>();
            return screen != null && Overlays.Contains(screen.GetType());
        }

        /// <summary>
        /// Removes every "(Clone)", so instantiated copies carry their prefab's name, both when
        /// typed by the player and when printed by Screen.
        /// </summary>
        static string Name(Transform t) { return t.gameObject.name.Replace("(Clone)", ""); }

        static string Label(Transform t)
        {
            var texts = new List<string>();
            Texts(t, texts);
            return string.Join(" ", texts);
        }

        /// <summary>
        /// Visits the object and those descendants whose own active flag is set; empty Texts add
        /// nothing, so a label is the non-empty texts joined by single spaces.
        /// </summary>
        static void Texts(Transform t, List<string> texts)
        {
            Text text = t.GetComponent<Text>();
            if (text != null && text.text.Length > 0) texts.Add(text.text);
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) Texts(t.GetChild(i), texts);
        }

        /// <summary>
        /// What the screen shows: each visible screen with its texts, images and buttons, a line
        /// for each element of it (chat bubbles, rooms, stage buttons), the situation and the camera.
        /// </summary>
        public static string Screen()
        {
            // Only the direct active children of each layer get a line here; their contents come
            // in through Describe and Collect.
            var screen = new StringBuilder("--- screen ---\n");
            if (CanvasList.instance != null)
                foreach (RectTransform layer in CanvasList.instance.contaniners)
                    for (int i = 0; i < layer.childCount; i++)
                        if (layer.GetChild(i).gameObject.activeSelf) Describe(layer.GetChild(i), "", screen);
            // The background, while it shows, covers the situation.
            if (StageManager.instance != null && StageManager.instance.SituationGameObject != null && StageManager.instance.SituationGameObject.activeInHierarchy
                && !BackgroundUI.instance.gameObject.activeInHierarchy)
                screen.AppendLine("Situation: " + Name(StageManager.instance.SituationGameObject.transform));
            // The size is printed with at most two decimals and no trailing zeros, so 5 prints as
            // "5" and 5.5 as "5.5".
            if (CameraControl.instance != null && CameraControl.instance.enabled)
                screen.AppendLine("Camera: " + CameraControl.instance.transform.position + " size " + Camera.main.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture));
            return screen.ToString();
        }

        static void Describe(Transform element, string indent, StringBuilder screen)
        {
            var parts = new List<string>();
            var inner = new List<Transform>();
            Collect(element, parts, inner);
            string scroll = "";
            // Chat lists also print the anchored y of their container, labelled scroll.
            if (element.GetComponent<ChatListUI>() != null) scroll = " scroll " + Y(element.GetComponent<ChatListUI>().chatListContanier);
            if (element.GetComponent<ChatRoomListUI>() != null) scroll = " scroll " + Y(element.GetComponent<ChatRoomListUI>().chatRoomListContainer);
            // Nested scripted elements follow, each on its own line, two spaces deeper.
            screen.AppendLine(indent + Name(element) + scroll + ": " + string.Join(" ", parts));
            // In the order they are laid out, top first.
            foreach (Transform t in inner.OrderByDescending(t => ((RectTransform)t).anchoredPosition.y)) Describe(t, indent + "  ", screen);
        }

        static string Y(GameObject container)
        {
            return ((RectTransform)container.transform).anchoredPosition.y.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gathers the plain objects under parent into parts and stops at any object with a
        /// MonoBehaviour, which goes into inner to get its own line.
        /// </summary>
        static void Collect(Transform parent, List<string> parts, List<Transform> inner)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform t = parent.GetChild(i);
                if (!t.gameObject.activeSelf) continue;
                if (t.GetComponent<MonoBehaviour>() != null)
                {
                    inner.Add(t);
                    continue;
                }
                Button button = t.GetComponent<Button>();
                // Under a button, texts and sprites go to a list of the button's own, so they
                // appear inside its bracket rather than loose in parts.
                List<string> own = button == null ? parts : new List<string>();
                Text text = t.GetComponent<Text>();
                // Texts are quoted, so only sprite entries start with "(" and the sprite filter
                // below cannot pick up a text.
                if (text != null && text.text.Length > 0) own.Add("\"" + text.text + "\"");
                Image image = t.GetComponent<Image>();
                if (image != null && image.sprite != null) own.Add("(" + image.sprite.name + ")");
                // Scripted objects found under a button still go into the element's inner list.
                Collect(t, own, inner);
                if (button == null) continue;
                // The label is read again through Label, which joins texts without quotes: an
                // interactable button "ok" labelled "OK" with sprite "on" prints [ok: OK (on)],
                // and a disabled one adds " locked".
                string label = Label(t), sprites = string.Join(" ", own.Where(part => part.StartsWith("(")));
                parts.Add("[" + Name(t) + (label.Length > 0 ? ": " + label : "") + (sprites.Length > 0 ? " " + sprites : "") + (button.interactable ? "" : " locked") + "]");
            }
        }
    }
}
