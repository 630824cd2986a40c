// Stand-in for the Unity player: builds the scene "Main", runs the frames and reads a player's commands from
// standard input, one a line (click PATH, mouse X Y, down, up, wait SECONDS, show); it ends at the end of the
// input or on Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    public Player()
    {
        Engine.Reset();
        GameManager.instance = null;    // a new player starts the game anew
        AudioManager.instance = null;
        Scenes.Register();
        Engine.LoadScene("Main");
        Frame();
    }

    // one frame, and the first frame of a scene that it loads, as the player shows none before that
    static void Frame()
    {
        while (Engine.Frame() && !Application.quit) { }
    }

    public bool quit => Application.quit;

    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var player = new Player();
        string line;
        while (!player.quit && (line = Console.ReadLine()) != null)
            Console.Write(player.Command(line));
    }

    // runs one command and gives what it prints; each but show and wait runs one frame after it
    public string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string printed = "";
        switch (words.FirstOrDefault())
        {
            case null:
                return "";
            case "show":
                return Show();
            case "wait":
                for (int i = (int)Math.Max(1, Math.Round(Number(words[1]) * 60)); i > 0 && !quit; i--)
                    Frame();
                return "";
            case "click":
                printed = Click(words[1]);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "down":
            case "up":
                Input.mouseDown = words[0] == "down";
                break;
            default:
                return "unknown command: " + line + "\n";
        }
        Frame();
        return printed;
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // clicks the active Button, or flips the Toggle, at PATH: a root object's name, then child names or indexes
    public string Click(string path)
    {
        var names = path.Split('/');
        var at = Engine.objects.Find(o => o.transform.parent == null && o.name == names[0])?.transform;
        foreach (var name in names.Skip(1))
            at = at == null ? null : int.TryParse(name, out var i) ? (i < at.childCount ? at.GetChild(i) : null) : at.Find(name);
        if (at == null || !at.gameObject.activeInHierarchy)
            return "no active object at " + path + "\n";
        if (at.GetComponent<Toggle>() is Toggle toggle)
            toggle.isOn = !toggle.isOn;
        else if (at.GetComponent<Button>() is Button button)
            button.onClick.Invoke();
        else
            return "no button at " + path + "\n";
        return "";
    }

    // the screen: each active object's path with what it shows, then the sounds playing
    public string Show()
    {
        var text = new StringBuilder();
        foreach (var root in Engine.objects.Where(o => o.transform.parent == null).ToList())
            Show(root, root.name, text);
        foreach (var source in Engine.objects.SelectMany(o => o.components.OfType<AudioSource>()).Where(s => s.isPlaying))
            text.AppendLine(FormattableString.Invariant($"playing {source.gameObject.name}: {source.clip.name}"));
        return text.ToString();
    }

    static void Show(GameObject go, string path, StringBuilder text)
    {
        if (!go.activeSelf)
            return;
        text.Append(path.EndsWith(go.name) ? path : path + " (" + go.name + ")");
        if (go.GetComponent<Text>() is Text label)
            text.Append(" \"" + label.text.Replace("\n", "\\n") + "\"");
        if (go.GetComponent<Slider>() is Slider slider)
            text.Append(FormattableString.Invariant($" {slider.value}/{slider.maxValue}"));
        if (go.GetComponent<Toggle>() is Toggle toggle)
            text.Append(toggle.isOn ? " [on]" : " [off]");
        if (go.GetComponent<Image>() is Image image)
            text.Append(" <" + image.sprite?.name + ">");
        if (go.GetComponent<BoxCollider2D>() != null)
            text.Append(FormattableString.Invariant($" at ({go.transform.position.x:0}, {go.transform.position.y:0})"));
        text.AppendLine();
        var children = go.transform.children;
        for (int i = 0; i < children.Count; i++)
        {
            // a child is named by its index where a sibling has the same name
            var name = children[i].gameObject.name;
            Show(children[i].gameObject, path + "/" + (children.Count(c => c.gameObject.name == name) > 1 ? i.ToString() : name), text);
        }
    }
}
