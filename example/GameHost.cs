// The host's part of the Unity player: runs frames of 1/60 s of game time and turns typed lines into
// mouse input: "click X Y" or "click NAME", "drag X1 Y1 X2 Y2" or "drag NAME NAME", "wait S", "screen".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public class GameHost
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Registers the scenes, loads Init and runs until the main menu is up.</summary>
        public void Start()
        {
            Scenes.Register();
            SceneManager.LoadScene(Game.Extensions.SceneNames.Init);
            Wait(0.5f);
        }

        public void Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            switch (words[0])
            {
                case "click" when words.Length == 3:
                    Click(new Vector2(Number(words[1]), Number(words[2])));
                    break;
                case "click" when words.Length == 2:
                    Click(words[1]);
                    break;
                case "drag" when words.Length == 5:
                    Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
                    break;
                case "drag" when words.Length == 3:
                    Drag(words[1], words[2]);
                    break;
                case "wait" when words.Length == 2:
                    Wait(Number(words[1]));
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                default:
                    throw new ArgumentException($"Unknown line: {line}");
            }
        }

        public void Frame() => PlayerLoop.RunFrame(FrameTime);

        public void Wait(float seconds)
        {
            for (int i = 0; i < Mathf.Max(1, (int)MathF.Round(seconds / FrameTime)); i++)
                Frame();
        }

        public void Click(string name) => Click(Centre(name));

        /// <summary>Presses and releases the left button there.</summary>
        public void Click(Vector2 point)
        {
            MoveTo(point);
            Press(true);
            Press(false);
        }

        public void Drag(string from, string to) => Drag(Centre(from), Centre(to));

        /// <summary>Presses at the first point, moves to the second over ten frames, releases.</summary>
        public void Drag(Vector2 from, Vector2 to)
        {
            MoveTo(from);
            Press(true);
            for (int i = 1; i <= 10; i++)
                MoveTo(from + (to - from) * (i / 10f));
            Press(false);
        }

        private void MoveTo(Vector2 point)
        {
            Input.mousePosition = point;
            Frame();
        }

        private void Press(bool held)
        {
            Input.SetMouseButton(held);
            Frame();
        }

        /// <summary>The front-most active object of that name: the last one in hierarchy order.</summary>
        public static GameObject Find(string name) =>
            SceneRegistry.AllObjects().LastOrDefault(g => g.name == name && g.activeInHierarchy)
            ?? throw new ArgumentException($"No active object named {name}");

        public static Vector2 Centre(string name) => Find(name).transform.position;

        /// <summary>Each active object that shows a text or an image: name, centre, text.</summary>
        public static string Screen()
        {
            var lines = new List<string>();
            foreach (GameObject go in SceneRegistry.AllObjects())
            {
                Graphic graphic = go.GetComponent<Graphic>();
                if (graphic == null || !graphic.isActiveAndEnabled || Hidden(go))
                    continue;
                Vector3 p = go.transform.position;
                string text = graphic is TextMeshProUGUI tmp ? $" \"{tmp.text}\"" : "";
                lines.Add(FormattableString.Invariant($"{go.name} ({p.x:0}, {p.y:0}){text}"));
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        private static bool Hidden(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup group && group.alpha <= 0f)
                    return true;
            return false;
        }

        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    }
}
