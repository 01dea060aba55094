// The start: does the engine's part for the game's scripts. It registers the game's one scene and the
// VehicleData resource, loads the scene, runs frames of 0.1 s and reads typed commands, one a line,
// until quit, the game's Quit button or the end of input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Launcher
{
    public const float FrameTime = 0.1f;
    const string Usage = "Commands: show, click NAME, slide NAME VALUE, wait SECONDS, drive KMH, hit NAME SPEED, enter NAME, leave NAME, quit\n";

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
                case "hit":
                case "enter":
                case "leave":
                    var target = GameObject.Find(words[1]);
                    if (!target)
                        return "No " + words[1] + " here\n";
                    Touch(words[0], target, LevelManager.Instance.player.gameObject, words[0] == "hit" ? float.Parse(words[2]) : 0);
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

    // A collision is sent to both cars at the same relative speed and wakes their bodies; a trigger
    // is entered or left by the player's car.
    static void Touch(string how, GameObject target, GameObject car, float speed)
    {
        if (how != "hit")
        {
            target.SendMessage(how == "enter" ? "OnTriggerEnter" : "OnTriggerExit", car.GetComponent<Collider>());
            return;
        }
        foreach (var (one, other) in new[] { (target, car), (car, target) })
        {
            var body = one.GetComponent<Rigidbody>();
            if (body)
                body.WakeUp();
            one.SendMessage("OnCollisionEnter", new Collision(other, new Vector3(0, 0, speed)));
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
}
