// The game's one scene, built in code as the engine would load it from the scene file, and the
// VehicleData resource with its car prefabs. Art is blank: clips and materials are named placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 from fresh objects through the helpers at the end; Launcher.Start registers Build
/// as that scene and runs Vehicles inside Host.Asset, so the cars made there stay prefabs outside
/// the scene.
/// </summary>
public static class GameScene
{
    // The canvases that `show` lists, in the order they are drawn.
    public static readonly List<GameObject> canvases = new List<GameObject>();

    public static void Build()
    {
        // Build runs again on every load of scene 0, as when RCC_Demo.RestartScene reloads the
        // active scene, so the list is emptied first; otherwise show would also walk the canvases
        // of the scene just unloaded.
        canvases.Clear();
        var level = Make("LevelManager").AddComponent<LevelManager>();
        var camera = Make("Camera").AddComponent<RCC_Camera>();
        camera.pivot = Make("Pivot", camera.gameObject);
        Make("GarageCamera").AddComponent<CameraCarSelection>();
        var achievements = Make("GPManager").AddComponent<GPManager>();
        var store = Make("IAPManager").AddComponent<IAPManager>();
        Make("Waypoints").AddComponent<RCC_AIWaypointsContainer>();
        Make("Demo").AddComponent<RCC_Demo>();
        // No position is given, so the spawn point sits at the world origin.
        level.spawnPoint = Make("SpawnPoint").transform;
        level.sountracks = new[] { new AudioClip("Soundtrack 1"), new AudioClip("Soundtrack 2") };

        // Only this canvas, TopBar and Drag are made active, so these three are all that show
        // lists right after loading.
        level.mainMenuCanvas = Canvas("MainMenu", true);
        // The lambda reads level.selectCarCanvas when clicked, not now; the field is only set
        // further down, so passing its current value here would pass the still unset field.
        Button(level.mainMenuCanvas, "Play", () => level.OpenCanvas(level.selectCarCanvas));
        Button(level.mainMenuCanvas, "Store", () => level.OpenCanvas(level.storeCanvas));
        Button(level.mainMenuCanvas, "Achievements", achievements.ShowAchievements);
        Button(level.mainMenuCanvas, "ResetAchievements", achievements.ResetAchievements);
        Button(level.mainMenuCanvas, "RateUs", level.RateUs);
        Button(level.mainMenuCanvas, "Quit", level.QuitGame);
        var spawner = Make("TrafficSpawner").AddComponent<TSTrafficSpawner>();
        spawner.amount = 10;
        // Its starting value 10 matches spawner.amount; it is set inside Slider before the
        // listener below is attached, so building the slider calls nothing.
        var traffic = Slider(level.mainMenuCanvas, "Traffic", 50, 10);
        // The new value is dropped and the slider itself is passed instead.
        traffic.onValueChanged.AddListener(value => level.TrafficCarsAmout(traffic));

        level.selectCarCanvas = Canvas("SelectCar");
        Button(level.selectCarCanvas, "Previous", level.PreviousCar);
        Button(level.selectCarCanvas, "Next", level.NextCar);
        // An empty label, unlike a null one, gives the button a Label child, whose text show
        // prints after the button's name.
        level.buyCarCoins = Button(level.selectCarCanvas, "BuyCoins", () => level.BuyCar(true), "");
        level.buyCarKM = Button(level.selectCarCanvas, "BuyKM", () => level.BuyCar(false), "");
        level.selectCar = Button(level.selectCarCanvas, "Select", () => { level.SelectCar(); level.OpenCanvas(level.selectModCanvas); });
        level.customizeCar = Button(level.selectCarCanvas, "Customize", () => level.OpenCanvas(level.customizationCanvas));
        Button(level.selectCarCanvas, "Back", () => level.OpenCanvas(level.mainMenuCanvas));

        level.selectModCanvas = Canvas("SelectMode");
        string[] modes = { "FreeRoam", "Survival", "Trailblazer", "Gateway", "Pursuit" };
        for (int i = 0; i < modes.Length; i++)
        {
            // A copy per iteration: a lambda capturing i itself would see the loop's final value,
            // 5, on every click, which is outside the modes array.
            int mode = i;
            Button(level.selectModCanvas, modes[i], () =>
            {
                level.SelectMode(mode);
                // Index 2 is Trailblazer in the array above, the only mode that opens a level
                // choice; the others wait for Start.
                if (mode == 2)
                    level.OpenCanvas(level.selectTrailblazerLevelCanvas);
            });
        }
        Button(level.selectModCanvas, "Start", level.StartGame);
        Button(level.selectModCanvas, "Back", () => level.OpenCanvas(level.selectCarCanvas));

        level.selectTrailblazerLevelCanvas = Canvas("SelectTrailblazerLevel");
        level.trailblazerLevels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            // Copied for the same reason as mode above; a level button selects its level and
            // starts the game at once, with no separate Start step.
            Button(level.selectTrailblazerLevelCanvas, "Level" + (i + 1), () => { level.SelectTrailblazerLevel(index); level.StartGame(); });
            // Every cone of a level is a child of it, and nothing else is.
            level.trailblazerLevels[i] = Make("TrailblazerLevel" + (i + 1), null, false);
            // Level i+1 gets i+3 cones, so three, four and five, spaced 30 apart from z 40: the
            // third level's five sit at 40, 70, 100, 130 and 160. The levels are inactive, so
            // their cones are not awakened until a level is switched on.
            for (int c = 0; c < i + 3; c++)
            {
                // Names such as Cone2_3 (level 2, cone 3) are what Launcher's hit, enter and leave
                // look up with GameObject.Find.
                var cone = Make("Cone" + (i + 1) + "_" + (c + 1), level.trailblazerLevels[i], true, 0, 40 + 30 * c);
                cone.AddComponent<Rigidbody>();
                // A trigger, so a cone is reached by an enter rather than a collision.
                cone.AddComponent<SphereCollider>().isTrigger = true;
                cone.AddComponent<Trailblazer>();
                Make("Arrow UI", cone);
            }
        }
        Button(level.selectTrailblazerLevelCanvas, "Back", () => level.OpenCanvas(level.selectModCanvas));

        level.customizationCanvas = Canvas("Customization");
        level.colorPickerCanvas = Canvas("ColorPicker");
        var picker = level.colorPickerCanvas.AddComponent<ColorPicker>();
        picker.pickedColor = Color.white;
        // Each channel's maximum and starting value are 1, matching the white pickedColor.
        picker.red = Slider(level.colorPickerCanvas, "Red", 1, 1);
        picker.green = Slider(level.colorPickerCanvas, "Green", 1, 1);
        picker.blue = Slider(level.colorPickerCanvas, "Blue", 1, 1);
        foreach (var slider in new[] { picker.red, picker.green, picker.blue })
            slider.onValueChanged.AddListener(value => picker.UpdateOn());
        // One part button per CustomizationType on the Customization canvas and, for every type
        // but Police, one colour button on the ColorPicker canvas.
        foreach (ModificationButton.CustomizationType type in Enum.GetValues(typeof(ModificationButton.CustomizationType)))
        {
            // Declared null first, inside the loop, so the click lambda can refer to the button
            // made in the same statement; it runs only on a click, after part is set, and each
            // iteration keeps its own variable.
            ModificationButton part = null;
            part = Button(level.customizationCanvas, type.ToString(), () => part.ChangePart()).gameObject.AddComponent<ModificationButton>();
            part.customizationPart = type;
            if (type == ModificationButton.CustomizationType.Police)
                continue;
            ModificationButton color = null;
            color = Button(level.colorPickerCanvas, type + "Color", () => color.ChangeColor()).gameObject.AddComponent<ModificationButton>();
            // Only colour buttons set buttonType; part buttons keep ModificationButton's default.
            color.buttonType = ModificationButton.ButtonType.Color;
            color.customizationPart = type;
        }
        Button(level.customizationCanvas, "Paint", () => level.OpenCanvas(level.colorPickerCanvas));
        Button(level.customizationCanvas, "Back", () => level.OpenCanvas(level.selectCarCanvas));
        Button(level.colorPickerCanvas, "Back", () => level.OpenCanvas(level.customizationCanvas));

        level.storeCanvas = Canvas("Store");
        // The index passed to Purchase is the pack's position here, so Coins25K is 0 and Coins500K
        // is 4.
        string[] packs = { "Coins25K", "Coins50K", "Coins100K", "Coins250K", "Coins500K" };
        for (int i = 0; i < packs.Length; i++)
        {
            int pack = i;
            Button(level.storeCanvas, packs[i], () => store.Purchase(pack));
        }
        Button(level.storeCanvas, "Back", () => level.OpenCanvas(level.mainMenuCanvas));

        level.gameplayCanvas = Canvas("Gameplay");
        Label(level.gameplayCanvas, "Timer").gameObject.AddComponent<CountDownTimer>();
        level.damageSlider = Slider(level.gameplayCanvas, "Damage");
        level.felonySlider = Slider(level.gameplayCanvas, "Felony");
        level.damageRivalSlider = Slider(level.gameplayCanvas, "RivalDamage");
        // The rival damage slider and the cone counter start hidden; show skips inactive items.
        level.damageRivalSlider.gameObject.SetActive(false);
        level.counterText = Label(level.gameplayCanvas, "Cones");
        level.counterText.gameObject.SetActive(false);

        level.topBarCanvas = Canvas("TopBar", true);
        level.moneyText = Label(level.topBarCanvas, "Money");
        level.totalKMText = Label(level.topBarCanvas, "KM");
        level.totalPursuitsText = Label(level.topBarCanvas, "Pursuits");
        level.dragCanvas = Canvas("Drag", true);
        level.countDownAndFadeCanvas = Canvas("CountDown");
        // This and Warning below are the only labels given text here; every other label starts
        // empty.
        Label(level.countDownAndFadeCanvas, "Ready", "Get ready!");
        level.policeLightsGradientFadeCanvas = Canvas("PoliceOverlay");
        Label(level.policeLightsGradientFadeCanvas, "Warning", "POLICE");
        level.loadingScreenCanvas = Canvas("LoadingScreen");
        Slider(level.loadingScreenCanvas, "Loading");

        var info = Make("InfoDisplayer").AddComponent<InfoDisplayer>();
        info.content = Canvas("Info");
        info.descriptionUI = Label(info.content, "Message");
        Button(info.content, "CloseInfo", info.Close);
        var billboard = Make("BillboardDisplayer").AddComponent<BillboardDisplayer>();
        billboard.content = Canvas("Billboard");
        billboard.titleUI = Label(billboard.content, "Title");
        billboard.descriptionUI = Label(billboard.content, "Description");
        Button(billboard.content, "CloseBillboard", billboard.Close);

        // Traffic, a cop among it, and the cars that the modes bring in.
        for (int i = 1; i <= 2; i++)
            TrafficAI(Make("TrafficCar" + i, null, true, 4, 60 * i));
        // Of the cop cars only CopCar starts active, 30 ahead of the origin; the survivor cops at
        // z 50 and 400 and the gateway car at -15 start inactive.
        Cop("CopCar", true, 30);
        level.survivorCars = new[] { Cop("SurvivorCop1", false, 50).gameObject, Cop("SurvivorCop2", false, 400).gameObject };
        level.gatewayCar = Cop("GatewayCar", false, -15).gameObject;
        // The pursued car is an AI-flagged controller with canControl off and no CopCarSwitcher,
        // unlike the cars that Cop makes.
        level.pursuitCar = Make("PursuitCar", null, false, 0, 20);
        var chased = level.pursuitCar.AddComponent<RCC_CarControllerV3>();
        chased.AIController = true;
        chased.canControl = false;
        level.pursuitCar.AddComponent<RivalManager>();
        level.pursuitCar.AddComponent<SphereCollider>();

        // Scenery.
        var reflector = Make("Reflector", null, true, 4, 30);
        reflector.AddComponent<LensFlare>();
        reflector.AddComponent<SphereCollider>().isTrigger = true;
        reflector.AddComponent<ReflectorLight>();
        Make("FlareBatch").AddComponent<ProFlareBatch>();
        var flare = Make("Flare");
        flare.AddComponent<ProFlare>();
        flare.AddComponent<RotateTransform>();
        var obstacle = Make("Obstacle", null, true, -4, 50);
        obstacle.AddComponent<Rigidbody>();
        obstacle.AddComponent<Obstacle>();
        var fallOut = Make("FallOut", null, true, 0, -100);
        fallOut.AddComponent<SphereCollider>().isTrigger = true;
        fallOut.AddComponent<RestartGameOnTrigger>();
    }

    /// <summary>
    /// Called inside Host.Asset by Launcher.Start, so these cars are never awakened nor found in
    /// the scene.
    /// </summary>
    public static VehicleData Vehicles()
    {
        var data = new VehicleData();
        // Only Hatchback starts unlocked, at price 0; Coupe has price 5000 and KMToUnlock 20,
        // Muscle 25000 and 100.
        data.vehicles = new[] { Vehicle("Hatchback", 0, 0, true), Vehicle("Coupe", 5000, 20, false), Vehicle("Muscle", 25000, 100, false) };
        return data;
    }

    static VehicleData.Vehicles Vehicle(string name, int price, int km, bool unlocked) =>
        new VehicleData.Vehicles { vehicle = Car(name), price = price, KMToUnlock = km, unlocked = unlocked };

    // A car prefab with parts of every type: front bumps and grills are necessary, the other optional
    // parts have an empty slot; wheels come in two sets of four, each wheel's variants side by side.
    static RCC_CarControllerV3 Car(string name)
    {
        var car = Make(name);
        car.tag = "Player";
        var controller = car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<SphereCollider>();
        car.AddComponent<PlayerManager>().engineSmoke = Make("EngineSmoke", car).AddComponent<ParticleSystem>();
        var parts = car.AddComponent<CustomizationParts>();
        parts.necessaryFrontBumps = true;
        parts.necessaryGrills = true;
        // Counts are indexed by the enum's numeric value, so they assume its ten values run 0 to 9
        // in declaration order; a value of 10 or more would throw IndexOutOfRangeException.
        int[] counts = { 2, 2, 2, 2, 2, 8, 2, 1, 1, 2 };
        foreach (CustomizationPart.CustomizationPartType type in Enum.GetValues(typeof(CustomizationPart.CustomizationPartType)))
            for (int i = 0; i < counts[(int)type]; i++)
            {
                // Wheels are named WheelA and WheelB in turn, so the eight share two names; other
                // parts take their type's name and a count from 1.
                var part = Make(type + (type == CustomizationPart.CustomizationPartType.Wheel ? "AB"[i % 2].ToString() : (i + 1).ToString()), car);
                part.AddComponent<CustomizationPart>().customizationType = type;
                part.AddComponent<Renderer>().sharedMaterials = new[] { new Material(part.name + " paint") };
            }
        return controller;
    }

    static GameObject Cop(string name, bool active, float z)
    {
        var cop = Make(name, null, active, 0, z);
        // The cop's controller is AI-flagged and not controllable; CopCarSwitcher receives it as
        // its RCC script and the traffic AI added below as its iTS script.
        var controller = cop.AddComponent<RCC_CarControllerV3>();
        controller.AIController = true;
        controller.canControl = false;
        cop.AddComponent<SphereCollider>();
        cop.AddComponent<RivalManager>();
        var switcher = cop.AddComponent<CopCarSwitcher>();
        switcher.RCCControllerScripts = new MonoBehaviour[] { controller };
        switcher.iTSControllerScripts = new MonoBehaviour[] { TrafficAI(cop) };
        // The police lights are an inactive child of the cop.
        switcher.policeLights = Make("PoliceLights", cop, false);
        switcher.sirenClip = new AudioClip("Siren");
        return cop;
    }

    static TSTrafficAI TrafficAI(GameObject car)
    {
        var ai = car.AddComponent<TSTrafficAI>();
        ai.playerSensor = Make("PlayerSensor", car).AddComponent<SphereCollider>();
        return ai;
    }

    /// <summary>
    /// Every scene and prefab object comes from here: it is placed at (x, 0, z) relative to its
    /// parent, or to the world without one, and is set active last.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0)
    {
        var made = new GameObject(name);
        // A null parent is false through UnityEngine.Object's bool conversion, which makes the
        // object a root.
        made.transform.SetParent(parent ? parent.transform : null, false);
        made.transform.localPosition = new Vector3(x, 0, z);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Canvases are recorded in creation order, which is the order show prints them.
    /// </summary>
    static GameObject Canvas(string name, bool active = false)
    {
        var canvas = Make(name, null, active);
        canvases.Add(canvas);
        return canvas;
    }

    static Text Label(GameObject canvas, string name, string text = "")
    {
        var label = Make(name, canvas).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(GameObject canvas, string name, UnityAction onClick, string label = null)
    {
        var button = Make(name, canvas).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // A null label makes no child at all; an empty string still makes an empty Label child.
        if (label != null)
            Label(button.gameObject, "Label", label);
        return button;
    }

    static Slider Slider(GameObject canvas, string name, float maxValue = 1, float value = 0)
    {
        // maxValue is set before value because Slider clamps value to its range: Traffic's 10, set
        // first, would be cut to 1, the default maximum.
        var slider = Make(name, canvas).AddComponent<Slider>();
        slider.maxValue = maxValue;
        slider.value = value;
        return slider;
    }
}
