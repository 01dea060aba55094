// The start: does the engine's part for the game's scripts. It registers the game's one scene and the
// VehicleData resource, loads the scene, runs frames of 0.1 s and reads typed commands, one a line,
// until quit, the game's Quit button or the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Launcher
{
    public const float FrameTime = 0.1f;
    const string Usage = "Commands: show, click NAME, slide NAME VALUE, wait SECONDS, drive KMH, hit NAME SPEED [OTHER], enter NAME, leave NAME, look [NAME], quit\n";

    public static void Main()
    {
        Start();
        Console.Write(Usage);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Console.Write(Do(line));
        if (!Host.quit)
            Application.Quit();
    }

    public static void Start()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset();
        VehicleData.instance = null;
        Host.AddResource("VehicleData", Host.Asset(GameScene.Vehicles));
        Host.AddScene(0, GameScene.Build);
        SceneManager.LoadScene(0);
        Host.Frame(FrameTime);
    }

    // Runs one typed command as the player's input, then a frame; returns what it has to say.
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: return "";
                case "show": return Show();
                case "wait": return Run(float.Parse(words[1]));
                case "quit": Application.Quit(); return "";
                case "click":
                    var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                    if (!button)
                        return "No button " + words[1] + " on screen\n";
                    if (!button.interactable)
                        return words[1] + " is disabled\n";
                    button.onClick.Invoke();
                    break;
                case "slide":
                    var slider = UnityEngine.Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == words[1]);
                    if (!slider)
                        return "No slider " + words[1] + " on screen\n";
                    slider.value = float.Parse(words[2]);
                    break;
                case "drive":
                    LevelManager.Instance.player.GetComponent<RCC_CarControllerV3>().speed = float.Parse(words[1]);
                    break;
                case "look":
                case "hit":
                case "enter":
                case "leave":
                    var target = words[0] == "look" && words.Length == 1 ? LevelManager.Instance.player.gameObject : GameObject.Find(words[1]);
                    if (!target)
                        return "No " + words[1] + " here\n";
                    if (words[0] == "look")
                        return Look(target);
                    var other = words[0] == "hit" && words.Length > 3 ? GameObject.Find(words[3]) : LevelManager.Instance.player.gameObject;
                    if (!other)
                        return "No " + words[3] + " here\n";
                    Touch(words[0], target, other, words[0] == "hit" ? float.Parse(words[2]) : 0);
                    break;
                default: return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
        return Run(FrameTime);
    }

    // A collision is sent to both objects at the same relative speed and wakes their bodies; a trigger
    // is entered or left by the player's car.
    static void Touch(string how, GameObject target, GameObject other, float speed)
    {
        if (how != "hit")
        {
            target.SendMessage(how == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
            return;
        }
        foreach (var (one, against) in new[] { (target, other), (other, target) })
        {
            var body = one.GetComponent<Rigidbody>();
            if (body)
                body.WakeUp();
            one.SendMessage("OnCollisionEnter", new Collision(against, new Vector3(0, 0, speed)));
        }
    }

    static string Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Host.quit; i++)
            Host.Frame(FrameTime);
        return "";
    }

    // What the screen shows: the active canvases with their texts, slider values and buttons.
    static string Show()
    {
        var screen = new StringBuilder();
        foreach (var canvas in GameScene.canvases.Where(c => c.activeInHierarchy))
        {
            screen.Append(canvas.name + ":\n");
            for (int i = 0; i < canvas.transform.childCount; i++)
            {
                GameObject item = canvas.transform.GetChild(i).gameObject;
                var text = item.GetComponent<Text>();
                var slider = item.GetComponent<Slider>();
                var button = item.GetComponent<Button>();
                var label = item.GetComponentInChildren<Text>();
                if (!item.activeInHierarchy)
                    continue;
                if (button)
                    screen.Append("  [" + item.name + (label ? ": " + label.text.Replace("\n", " ") : "") + "]" + (button.interactable ? "" : " (disabled)") + "\n");
                else if (slider)
                    screen.Append("  " + item.name + ": " + slider.value.ToString("0.##") + "\n");
                else if (text && text.enabled)
                    screen.Append("  " + item.name + ": " + text.text.Replace("\n", " ") + "\n");
            }
        }
        return screen.ToString();
    }

    // What the world shows of an active object: where it stands and faces, then it and its active parts.
    static string Look(GameObject target)
    {
        var world = new StringBuilder(target.name + " at " + Triple(target.transform.position) + ", facing " + Triple(target.transform.forward) + ":\n");
        Look(target, world, "  ");
        return world.ToString();
    }

    // A part by name with its place beside its parent, the colour of each material, a flare's
    // brightness, smoke, a sound playing, a body asleep or loose, a car controller or traffic script
    // switched off and the spawner's amount.
    static void Look(GameObject part, StringBuilder world, string indent)
    {
        var shows = new List<string>();
        Vector3 place = part.transform.localPosition;
        if (indent.Length > 2 && (place.x != 0 || place.y != 0 || place.z != 0))
            shows.Add("at " + Triple(place));
        var renderer = part.GetComponent<Renderer>();
        if (renderer)
            shows.AddRange(renderer.materials.Select(m => "colour " + Triple(new Vector3(m.color.r, m.color.g, m.color.b))));
        var flare = part.GetComponent<LensFlare>();
        if (flare)
            shows.Add("brightness " + Number(flare.brightness));
        var smoke = part.GetComponent<ParticleSystem>();
        if (smoke && smoke.emission.enabled)
            shows.Add("smoke on");
        var sound = part.GetComponent<AudioSource>();
        if (sound && sound.isPlaying)
            shows.Add("playing " + sound.clip.name);
        var body = part.GetComponent<Rigidbody>();
        if (body && (body.IsSleeping() || !body.isKinematic))
            shows.Add(body.IsSleeping() ? "asleep" : "loose");
        var controller = part.GetComponent<RCC_CarControllerV3>();
        if (controller && !controller.enabled)
            shows.Add("car controller off");
        var traffic = part.GetComponent<TSTrafficAI>();
        if (traffic && !traffic.enabled)
            shows.Add("traffic off");
        var spawner = part.GetComponent<TSTrafficSpawner>();
        if (spawner)
            shows.Add("amount " + spawner.amount);
        world.Append(indent + part.name + (shows.Count > 0 ? ": " + string.Join(", ", shows) : "") + "\n");
        for (int i = 0; i < part.transform.childCount; i++)
            if (part.transform.GetChild(i).gameObject.activeInHierarchy)
                Look(part.transform.GetChild(i).gameObject, world, indent + "  ");
    }

    static string Triple(Vector3 value) => "(" + Number(value.x) + ", " + Number(value.y) + ", " + Number(value.z) + ")";

    // Two decimals, with no minus sign on a zero.
    static string Number(float value) => (MathF.Round(value, 2) + 0f).ToString();
}
