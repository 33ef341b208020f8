/*
 * Hosts the scene from a console. Main builds it on a GameServerStub. A background thread only
 * moves input lines into a concurrent queue. The main loop drains that queue through Run before
 * each Engine step of 1/30 s and a 33 ms sleep, so commands and the scene are only touched on that
 * thread. Drag replays a pointer drag, and Screen prints the GUI and the object tree.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host: builds the scene, runs about 30 frames a second and takes typed commands.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        Console.OutputEncoding = Encoding.UTF8;
        ExampleScene.Build(new GameServerStub());
        ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        // IsBackground lets quit end the process while ReadLine still blocks; reading stops when
        // input closes.
        new Thread(() => {
            string line;
            while ((line = Console.ReadLine()) != null) {
                commands.Enqueue(line);
            }
        }) { IsBackground = true }.Start();
        while (true) {
            string command;
            while (commands.TryDequeue(out command)) {
                Run(command.Trim());
            }
            Engine.Step(1f / 30);
            Thread.Sleep(33);
        }
    }

    public static void Run(string command) {
        string[] words = command.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0]) {
            case "click":
                // The last word counts as N only if it parses: "click Start Game 2" gives
                // Click("Start Game", 2), while "click OK" gives Click("OK").
                int space = rest.LastIndexOf(' ');
                int n;
                if (space > 0 && int.TryParse(rest.Substring(space + 1), out n)) {
                    Engine.Click(rest.Substring(0, space), n);
                } else {
                    Engine.Click(rest);
                }
                break;
            case "type":
                string[] typed = rest.Split(' ', 2);
                // N is the [N] that Screen prints before text fields; a typed backslash-n becomes
                // a newline, so "type 0 a\nb" enters two lines.
                Engine.Type(int.Parse(typed[0]), typed.Length > 1 ? typed[1].Replace("\\n", "\n") : string.Empty);
                break;
            case "drag":
                // Names are split at every space, so an object whose name contains a space cannot
                // be named here.
                string[] names = rest.Split(' ');
                Drag(GameObject.Find(names[0]), names.Length > 1 ? GameObject.Find(names[1]) : null);
                break;
            case "mouse":
                // Any word but down, including none, releases the button.
                Engine.MouseDown = rest == "down";
                break;
            case "screen":
                Console.WriteLine(Screen());
                break;
            case "quit":
                Environment.Exit(0);
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: click LABEL [N] | type N TEXT | drag OBJECT [TARGET] | mouse down|up | screen | quit");
                break;
        }
    }

    /// <summary>A pointer drag of obj: begin, drag toward target, drop on target, end.</summary>
    public static void Drag(GameObject obj, GameObject target) {
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.pointerDrag = obj;
        ExecuteEvents.Execute(obj, data, ExecuteEvents.beginDragHandler);
        // The whole move is one drag step: obj at (100,0) and target at (300,0) give a delta of
        // (200,0); with no target the delta is (50,50).
        data.delta = target ? (Vector2)(target.transform.position - obj.transform.position) : new Vector2(50, 50);
        ExecuteEvents.Execute(obj, data, ExecuteEvents.dragHandler);
        if (target) {
            data.pointerEnter = target;
            ExecuteEvents.Execute(target, data, ExecuteEvents.dropHandler);
        }
        // endDrag always runs, so a drag without a target is still closed.
        ExecuteEvents.Execute(obj, data, ExecuteEvents.endDragHandler);
    }

    /// <summary>The last GUI pass (text fields numbered), then every object of the scene.</summary>
    public static string Screen() {
        StringBuilder sb = new StringBuilder("-- GUI --\n");
        int field = 0;
        foreach (GuiControl control in Engine.Screen) {
            // Only TextField and TextArea controls are numbered, from 0 in GUI order, which
            // matches the index that type takes; newlines are escaped so each control stays on one
            // line.
            string number = control.Kind == "TextField" || control.Kind == "TextArea" ? "[" + field++ + "] " : string.Empty;
            sb.Append(number + control.Kind + ": " + control.Text.Replace("\n", "\\n") + "\n");
        }
        sb.Append("-- objects --\n");
        foreach (GameObject root in Engine.Roots) {
            AppendObject(sb, root, root.name);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Writes objects depth-first in sibling order with paths such as Canvas/Grid/ContentRoot;
    /// sprite details need an Image with a sprite, while size needs only an Image.
    /// </summary>
    static void AppendObject(StringBuilder sb, GameObject obj, string path) {
        sb.Append(string.Format("{0} active={1} pos={2} rot={3}", path, obj.activeSelf, obj.transform.position, obj.transform.rotation));
        Image image = obj.GetComponent<Image>();
        if (image && image.sprite) {
            sb.Append(string.Format(" sprite={0}[{1}x{2}]", image.sprite.name, image.sprite.rect.width, image.sprite.rect.height));
        }
        if (image) {
            sb.Append(" size=" + obj.GetRectTrans().sizeDelta);
        }
        sb.Append("\n");
        for (int i = 0; i < obj.transform.childCount; i++) {
            GameObject child = obj.transform.GetChild(i).gameObject;
            AppendObject(sb, child, path + "/" + child.name);
        }
    }
}
