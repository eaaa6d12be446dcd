// The start, playing Unity's part: boots the game and turns typed commands into touches, axes, frames and the screen.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        /// <summary>
        /// Print lists the bools that are true in this order inside braces, so an Animator with
        /// show and zoom set prints " {show,zoom}".
        /// </summary>
        static readonly string[] Bools = { "show", "visible", "out", "hide", "zoom" }; // the Animator bools the scripts set

        // One command; false for quit. A bad command is answered with one line and changes nothing.
        public static bool Run(string line, TextWriter output)
        {
            // The split stops at two parts, so the first word is the command and everything after
            // it stays whole: "axis Horizontal 0.5" gives w = ["axis", "Horizontal 0.5"].
            string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = w.Length > 1 ? w[1].Trim() : "";
            int cut = rest.LastIndexOf(' ');
            // The argument is split at its last space: "Menu/Levels 3" gives head "Menu/Levels"
            // and last "3". With no space, cut is -1, so head is "" and last is the whole
            // argument, which is "" when there is none.
            string head = cut < 0 ? "" : rest.Substring(0, cut).TrimEnd(), last = rest.Substring(cut + 1);
            float v;
            // The culture is invariant, so "0.5" parses and "0,5" does not. NaN and infinities are
            // rejected, so a command taking a number never receives them.
            bool number = float.TryParse(last, NumberStyles.Float, CultureInfo.InvariantCulture, out v) && float.IsFinite(v);
            // A case whose when-guard fails falls through to the later labels. A wait, axis or
            // swipe with bad arguments reaches the bad-arguments line, and a quit or screen with
            // arguments reaches default.
            switch (w.Length > 0 ? w[0] : "")
            {
                case "": break;
                case "quit" when rest == "": return false;
                // The frame runs first, so the listing shows the state after the next frame rather
                // than the last one.
                case "screen" when rest == "": Engine.Frame(); Screen(output); break; // the next drawn frame
                case "tap": Tap(rest, output); break;
                // wait needs exactly one argument, a non-negative number. "wait x 2" fails because
                // head is not empty.
                case "wait" when number && v >= 0 && head == "": Engine.Run(v); break;
                // The axis name is everything before the last space, so it may itself contain
                // spaces.
                case "axis" when number && head != "": Input.SetAxis(head, v); break;
                case "swipe" when number && head != "":
                    ScrollRect s = Find<ScrollRect>(head, output);
                    // Only the horizontal velocity is set; the vertical part is reset to zero.
                    if (s != null) s.velocity = new Vector2(v, 0);
                    break;
                case "wait": case "axis": case "swipe": output.WriteLine("bad arguments: " + line.Trim()); break;
                default: output.WriteLine("unknown command: " + line.Trim()); break;
            }
            // Any command but a bare quit returns true, including bad ones, so the loop in Main
            // keeps reading.
            return true;
        }

        static void Tap(string path, TextWriter output)
        {
            // The first check prints the missing or disabled message without spending a frame.
            if (Pressable(path, output) == null) return;
            Engine.Frame(); // the touch lands in the next frame, after that frame's Start calls
            // The button is looked up again after the frame, because that frame's Start calls may
            // have deactivated or disabled it.
            Button b = Pressable(path, output);
            // An exception from a handler is recorded in Engine.Errors and logged instead of
            // ending the command loop.
            if (b != null) try { b.onClick.Invoke(); } catch (Exception e) { Engine.Errors.Add(e); Debug.LogException(e); } // logged, as Unity does
        }

        static Button Pressable(string path, TextWriter output)
        {
            // Find prints the message for a missing object or component, and this method adds the
            // one for a disabled button.
            Button b = Find<Button>(path, output);
            if (b != null && !b.interactable) output.WriteLine("disabled: " + path);
            return b != null && b.interactable ? b : null;
        }

        static T Find<T>(string path, TextWriter output) where T : Component
        {
            // Inactive objects are not found, which is why the message says "no active object".
            GameObject g = GameObject.Find(path);
            T c = g != null ? g.GetComponent<T>() : null;
            if (c == null) output.WriteLine((g == null ? "no active object: " : "no " + typeof(T).Name + ": ") + path);
            return c;
        }

        static void Screen(TextWriter output)
        {
            foreach (GameObject root in Engine.Roots.ToArray())
                Print(root.transform, root.name, output);
        }

        /// <summary>
        /// Each part gets at most two decimals in the invariant culture, so (1.234, 0, -5) prints
        /// as "(1.23, 0, -5)".
        /// </summary>
        static string Xyz(Vector3 v) => FormattableString.Invariant($"({v.x:0.##}, {v.y:0.##}, {v.z:0.##})");

        static void Print(Transform t, string path, TextWriter output)
        {
            // An inactive object is skipped together with its whole subtree, because its children
            // are never visited.
            if (!t.gameObject.activeSelf) return;
            Text text = t.GetComponent<Text>();
            Button b = t.GetComponent<Button>();
            Animator a = t.GetComponent<Animator>();
            string on = a != null ? string.Join(",", Array.FindAll(Bools, a.GetBool)) : "";
            ScrollRect moves = t.parent != null ? t.parent.GetComponent<ScrollRect>() : null; // a swipe moves its content
            // Positions are printed only for roots and for the content of a ScrollRect. An example
            // line is "Menu/Menu_Start/B_Shop [disabled]".
            output.WriteLine(path + (text != null ? " \"" + text.text + "\"" : "") + (b != null && !b.interactable ? " [disabled]" : "")
                + (on != "" ? " {" + on + "}" : "") + (t.parent == null || (moves != null && moves.content == t) ? " at " + Xyz(t.position) : "")
                + (t.localScale != Vector3.one ? " scale " + Xyz(t.localScale) : ""));
            foreach (Transform c in t)
                Print(c, path + "/" + c.name, output);
        }
    }

    class Program
    {
        static void Main()
        {
            // The start scene is booted before any input is read, so the first command already
            // sees it.
            Scenes.Boot();
            string line;
            // The loop ends at end of input or when Run returns false for quit.
            while ((line = Console.ReadLine()) != null && Commands.Run(line, Console.Out)) { }
        }
    }
}
