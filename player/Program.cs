// The start: does Unity's part for the first scene. It builds the Launch scene's objects, sets the
// serialized fields as scene loading would, and runs the frame loop. It prints what the screen shows
// when that changes; a typed line names a button to click (its object name or its label), "quit" ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using DalreNo;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Launch launch = BuildLaunchScene();
            Queue<string> typed = new Queue<string>();
            bool inputClosed = false;
            // ReadLine blocks, so input is read on its own thread and queued; the frame loop only
            // polls the queue under the same lock.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lock (typed)
                    {
                        typed.Enqueue(line.Trim());
                    }
                }
                // Set once stdin ends; after that the loop may stop once the screen has settled.
                inputClosed = true;
            });
            // A background thread, so a ReadLine still waiting does not keep the process alive
            // after Main returns.
            reader.IsBackground = true;
            reader.Start();

            // Starts empty, so the first non-empty screen is always printed.
            string shown = "";
            DateTime lastChange = DateTime.Now;
            while (!Host.QuitRequested)
            {
                Host.RunFrame();
                string screen = Screen();
                // Printed only on change, so a screen that stays the same across frames appears
                // once.
                if (screen != shown)
                {
                    shown = screen;
                    lastChange = DateTime.Now;
                    Console.WriteLine("--- screen ---");
                    Console.Write(screen);
                }
                string command = null;
                lock (typed)
                {
                    if (typed.Count > 0)
                    {
                        command = typed.Dequeue();
                    }
                }
                if (command == "quit")
                {
                    break;
                }
                // Blank lines are ignored; when nothing was typed, command stays null.
                if (!string.IsNullOrEmpty(command) && !Click(command))
                {
                    Console.WriteLine("no button: " + command);
                }
                // With input ended and nothing queued, wait until the screen has not changed for 5
                // seconds, so piped commands still show the outcome of the last one.
                if (command == null && inputClosed && (DateTime.Now - lastChange).TotalSeconds > 5)
                {
                    break;
                }
                // Paces the loop to at most about 200 frames per second.
                Thread.Sleep(5);
            }
            return 0;
        }

        static GameObject Node(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps the local position, rotation and scale as they are rather than
            // preserving world values.
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static T Widget<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Node(name, parent, active).AddComponent<T>();
        }

        static UISprite Button(string name, Transform parent)
        {
            UISprite sprite = Widget<UISprite>(name, parent);
            sprite.height = 40;
            Widget<UILabel>("Label", sprite.transform);
            return sprite;
        }

        static void Set(object target, string field, object value)
        {
            // Fills [SerializeField] private fields by reflection, as scene loading would; a
            // misspelt name finds no field and throws a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        static T Box<T>(string name, Transform parent, bool withCancel) where T : Component
        {
            UIPanel panel = Widget<UIPanel>(name, parent);
            // Boxes start hidden by alpha, the way the box classes show and hide themselves.
            panel.alpha = 0;
            T box = panel.gameObject.AddComponent<T>();
            Set(box, "titleLabel", Widget<UILabel>("Title", panel.transform));
            Set(box, "messageLabel", Widget<UILabel>("Message", panel.transform));
            Set(box, "okButton", Button("OK", panel.transform));
            if (withCancel)
            {
                // Only for a type that declares cancelButton; asking for it on HotfixMessageBox
                // would throw.
                Set(box, "cancelButton", Button("Cancel", panel.transform));
            }
            return box;
        }

        // The Launch scene as the editor saved it: panels, labels and buttons that Launch's fields name.
        public static Launch BuildLaunchScene()
        {
            Transform root = new GameObject("UI Root").transform;
            // Inactive, so the template button is never listed or clickable, since Visible
            // requires activeInHierarchy.
            Transform prefabs = Node("Prefabs", null, false).transform;
            UISprite languageButton = Button("LanguageButton", prefabs);

            // Launch stays inactive until every field below is set, and is activated last.
            GameObject launchObject = Node("Launch", root, false);
            Launch launch = launchObject.AddComponent<Launch>();
            Set(launch, "textureBg", Widget<UITexture>("Background", root));

            UIPanel hotfixPanel = Widget<UIPanel>("HotfixPanel", root, false);
            Set(launch, "hotfixPanel", hotfixPanel);
            Set(launch, "hotfixLabel", Widget<UILabel>("HotfixLabel", hotfixPanel.transform));
            UIProgressBar progressBar = Widget<UIProgressBar>("ProgressBar", hotfixPanel.transform, false);
            progressBar.value = 0;
            Set(launch, "progressBar", progressBar);

            Set(launch, "messageBoxPanel", Box<HotfixMessageBox>("MessageBox", root, false));
            Set(launch, "confirmBoxPanel", Box<HotfixConfirmBox>("ConfirmBox", root, true));
            HotfixConfirmBox downloadBox = Box<HotfixConfirmBox>("DownloadBox", root, true);
            Set(launch, "DownloadBoxPanel", downloadBox);
            Set(launch, "DownloadBoxprogressBar", Widget<UIProgressBar>("DownloadProgressBar", downloadBox.transform));
            Set(launch, "DownLoadLabel", Widget<UILabel>("DownloadLabel", downloadBox.transform));
            UILabel notShow = Widget<UILabel>("NotShowLabel", downloadBox.transform);
            Widget<UISprite>("Switch", notShow.transform).spriteName = "GameSwitch1";
            Set(launch, "notShowLab", notShow);

            UIPanel languagePanel = Widget<UIPanel>("LanguagePanel", root, false);
            Set(languagePanel.gameObject.AddComponent<LaunchChooseLanguage>(), "languageButtonPrafab", languageButton.gameObject);
            Set(launch, "languagePanel", languagePanel);
            UIPanel loginPanel = Widget<UIPanel>("LoginPanel", root);
            // Active but at alpha 0, so it stays hidden until its alpha is raised.
            loginPanel.alpha = 0;
            Set(launch, "LoginPanel", loginPanel);

            launchObject.SetActive(true);
            return launch;
        }

        /// <summary>
        /// Shown only if active in the hierarchy and neither it nor any ancestor has a UIRect or
        /// UIProgressBar at alpha 0 or below.
        /// </summary>
        static bool Visible(Component c)
        {
            if (!c.gameObject.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.GetComponents<UIRect>().Any(r => r.alpha <= 0))
                {
                    return false;
                }
                UIProgressBar bar = t.GetComponent<UIProgressBar>();
                if (bar != null && bar.alpha <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        static string Caption(GameObject go)
        {
            UILabel label = go.GetComponentInChildren<UILabel>();
            // An empty or missing label falls back to the object's name; for example, a button
            // whose label text is "" is listed under its object name.
            return label != null && label.text != "" ? label.text : go.name;
        }

        // What a person sees: shown panels, non-empty labels, progress bars and clickable buttons.
        static string Screen()
        {
            var lines = new List<string>();
            foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>().Where(Visible))
            {
                lines.Add("panel " + panel.name);
            }
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(Visible))
            {
                // Labels inside a button are left out, since they already appear as the button's
                // caption; GetComponentInParent also checks the label itself.
                if (label.text != "" && label.GetComponentInParent<UIEventListener>() == null)
                {
                    lines.Add("label " + label.name + ": " + label.text.Replace("\n", " | "));
                }
            }
            foreach (UIProgressBar bar in UnityEngine.Object.FindObjectsOfType<UIProgressBar>().Where(Visible))
            {
                // For example, a value of 0.456 shows as 46%.
                lines.Add("progress " + bar.name + ": " + Mathf.RoundToInt(bar.value * 100) + "%");
            }
            foreach (UIEventListener listener in Buttons())
            {
                lines.Add("button [" + Caption(listener.gameObject) + "]");
            }
            return string.Concat(lines.Select(l => "  " + l + "\n"));
        }

        static IEnumerable<UIEventListener> Buttons()
        {
            // A listener counts as a button only while something is subscribed to its onClick.
            return UnityEngine.Object.FindObjectsOfType<UIEventListener>().Where(l => l.onClick != null && Visible(l));
        }

        static bool Click(string name)
        {
            // Matches either the caption or the object name; if several match, the first one found
            // wins.
            UIEventListener listener = Buttons().FirstOrDefault(l => Caption(l.gameObject) == name || l.name == name);
            if (listener == null)
            {
                return false;
            }
            // Delivered as a message, the way NGUI delivers a click, rather than by calling
            // onClick directly.
            listener.gameObject.SendMessage("OnClick");
            return true;
        }
    }
}
