// Does the engine's part for the game's scripts: builds each scene by build index with its fields
// wired as the editor would, and plays typed commands from standard input, one a line.
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps no run state of its own besides the click table: objects, time and the current scene live
/// in Engine. That is why Main and the tests can both drive the game through Start and Command.
/// </summary>
public static class Example
{
    /// <summary>
    /// Panels start here and the Out marker sits here, 1000 units above Center at the origin. A
    /// panel built at Off therefore already stands where Out is.
    /// </summary>
    static readonly Vector3 Off = new Vector3(0, 1000, 0);
    /// <summary>
    /// Maps a button's name to what clicking it does. Build clears it, so only the current scene's
    /// buttons answer, and a later Button with the same name replaces the earlier entry.
    /// </summary>
    static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();

    public static void Main()
    {
        Start();
        // ReadLine returns null only at the end of input; an empty line still reaches Command,
        // which ignores it.
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>
    /// Engine.Start clears PlayerPrefs, resets time and builds scene 0 through Build, so each call
    /// begins a fresh run at the menu.
    /// </summary>
    public static void Start() => Engine.Start(Build);

    public static void Command(string line)
    {
        // Runs of spaces count as one, so "click   Play" works. A blank line leaves no words, and
        // verb is null.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault(), arg = words.Length > 1 ? words[1] : "";
        // The first active object tagged Truck. A level's four trucks are built inactive, so this
        // stays null until the level's scripts turn one on, and in scenes without trucks.
        var truck = Engine.objects.Find(o => o.tag == "Truck" && o.activeInHierarchy);
        // GameObject.Find sees only active objects, so "enter Finish" ends in the cannot-do
        // message while Finish is still inactive.
        var zone = GameObject.Find(arg);
        // A click on a name that no current button registered falls through the other verbs and
        // ends in the cannot-do message.
        if (verb == "click" && clicks.ContainsKey(arg))
        {
            // Searched among all objects, inactive ones included, so a hidden button is found and
            // reported instead of giving null.
            var button = Engine.objects.Find(o => o.name == arg);
            if (!button.activeInHierarchy || !button.GetComponent<Button>().interactable) Console.WriteLine($"{arg} is not active or not interactable");
            else clicks[arg]();
        }
        else if ((verb == "enter" || verb == "exit") && zone != null && truck != null)
            zone.SendMessage(verb == "enter" ? "OnTriggerEnter" : "OnTriggerExit", truck.GetComponent<Collider>());
        else if (verb == "hit" && truck != null && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float speed))
        {
            // The hit's speed reaches the truck only as its Rigidbody velocity along z, since the
            // Collision sent is empty. For example, "hit 20" sets (0, 0, 20).
            truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
            truck.SendMessage("OnCollisionEnter", new Collision());
        }
        else if (verb == "key" && Enum.TryParse(arg, out KeyCode key)) Engine.ReleaseKey(key);
        else if (verb == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Runs Math.Round(seconds / step) frames; for example, 1.1 s gives 70 frames of 1/64
            // s. It returns early, so no extra frame follows.
            Engine.Run(seconds);
            return;
        }
        else if (verb == "gizmos")
        {
            // Sent to every object, inactive ones too. The copy keeps the loop valid if a handler
            // creates an object.
            foreach (var o in Engine.objects.ToArray()) o.SendMessage("OnDrawGizmos");
            return;
        }
        else if (verb == "show")
        {
            Show();
            return;
        }
        else
        {
            // Blank lines are ignored silently. Anything else unhandled, including a wait or hit
            // whose number does not parse, is echoed back.
            if (verb != null) Console.WriteLine($"cannot do: {line}");
            return;
        }
        // Every command that got this far (click, refused click, enter, exit, hit, key) runs one
        // frame. A released key is therefore seen by Update in that frame and cleared after it.
        Engine.Frame();
    }

    static void Show()
    {
        // Keys never set print 0, as PlayerPrefs.GetInt gives.
        var saved = new[] { "TotalCash", "VehicleNo", "MaxLevel", "LevelNo", "Amount" }.Select(key => $"{key} {PlayerPrefs.GetInt(key)}");
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}; {string.Join(", ", saved)}");
        foreach (var o in Engine.objects)
        {
            string line = $"{o.name} {(o.activeInHierarchy ? "active" : "inactive")} {o.transform.position}";
            if (o.GetComponent<Text>() is Text text) line += $" text \"{text.text}\"";
            // Fill shows at most two decimals, for example 0.8, and the sprite reads none when
            // nothing overrides the image.
            if (o.GetComponent<Image>() is Image image) line += $" fill {image.fillAmount:0.##} sprite {image.overrideSprite?.name ?? "none"}";
            if (o.GetComponent<Button>() is Button button) line += $" interactable {button.interactable}";
            if (o.GetComponent<Slider>() is Slider slider) line += $" value {slider.value}";
            Console.WriteLine(line);
        }
    }

    public static void Build(int scene)
    {
        // Cleared first, so buttons of the scene being replaced no longer answer clicks.
        clicks.Clear();
        // Every scene starts with Center at the origin and Out at Off, the two places its panels
        // are wired to.
        var center = Obj("Center").transform;
        var outside = Obj("Out", Off).transform;
        // Build indices: 0 is the menu, 1 the garage, 2 level selection, and 3 to 22 the twenty
        // levels. An index above 22 gets only Center and Out.
        if (scene == 0) Menu(center, outside);
        else if (scene == 1) Garage(center, outside);
        else if (scene == 2) LevelSelection();
        else if (scene <= 22) Level(center, outside);
    }

    static void Menu(Transform center, Transform outside)
    {
        var loader = Loader();
        var panels = Obj("PanelShowing").AddComponent<PanelShowing>();
        panels.Center = center;
        panels.Out = outside;
        panels.Destination1 = Obj("Destination1", new Vector3(-300, 0, 0)).transform;
        panels.Destination2 = Obj("Destination2", new Vector3(-1000, 0, 0)).transform;
        var panel = Obj("Panel", Off);
        var panelAtX = Obj("PanelAtX", panels.Destination2.position);
        Button("Play", loader.NextScence);
        Button("ShowPanel", () => panels.ShowPanel(panel));
        Button("DeActivatePanel", () => panels.DeActivatePanel(panel));
        Button("ShowPanelAtX", () => panels.ShowPanelAtX(panelAtX));
        Button("DeActivatePanelAtX", () => panels.DeActivatePanelAtX(panelAtX));
    }

    static void Garage(Transform center, Transform outside)
    {
        var loader = Loader();
        var selection = Obj("Vehicle_Selection").AddComponent<Vehicle_Selection>();
        var saving = Obj("Saving_Retrieving_Vehicle_No").AddComponent<Saving_Retrieving_Vehicle_No>();
        // Prices are shown only as one text label per specification; the first truck costs 0.
        string[] prices = { "0", "500", "1500", "3000" };
        selection.Vehicle = new GameObject[4];
        selection.Specification = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Vehicle[i] and Specification[i] belong together, so Truck1 pairs with
            // Specification1, and so on.
            var vehicle = selection.Vehicle[i] = Obj("Truck" + (i + 1));
            var specification = selection.Specification[i] = Obj("Specification" + (i + 1));
            // A specification's children are named after its truck: Truck1Speed, Truck1Capacity,
            // Truck1Handling, then Truck1Price.
            foreach (var detail in new[] { "Speed", "Capacity", "Handling" }) Obj(vehicle.name + detail, parent: specification);
            Label(vehicle.name + "Price", prices[i], specification);
        }
        // The saving script gets the same array, so both scripts index the same four trucks.
        saving.Vehicle = selection.Vehicle;
        selection.Amount = Label("Cash", "0");
        selection.NextVehicleButton = Button("Next", selection.NextVehicle);
        selection.LastVehicleButton = Button("Last", selection.LastVehicle);
        // Lock is a plain object, not a Button, so it cannot be clicked.
        selection.LockButton = Obj("Lock");
        // Saves the shown vehicle before asking for the next scene, so the level built afterwards
        // reads the new VehicleNo.
        selection.SelectButton = Button("Select", () => { saving.SelectedVehicleNo(); loader.NextScence(); });
        selection.BuyButton = Button("Buy", () => selection.BuyVehicle(null));
        selection.NotEnoughMoney = Obj("NotEnoughMoney", Off);
        selection.Center = center;
        selection.Out = outside;
    }

    static void LevelSelection()
    {
        var loader = Loader();
        var unlocking = Obj("LevelUnLoocking").AddComponent<LevelUnLoocking>();
        // Button n loads build index n + 2, so Level1 loads scene 3 and Level20 scene 22. Each
        // lambda captures its own n from Select.
        unlocking.LevelNo = Enumerable.Range(1, 20).Select(n => Button("Level" + n, () => loader.changeLevel(n + 2))).ToArray();
    }

    static void Level(Transform center, Transform outside)
    {
        var loader = Loader();
        var saving = Obj("Saving_Retrieving_Vehicle_No").AddComponent<Saving_Retrieving_Vehicle_No>();
        var timer = Obj("Timer").AddComponent<Timer>();
        var pickup = Obj("Pickup");
        // Finish starts inactive, so trucks cannot enter it until a script turns it on.
        var finish = Obj("Finish", active: false);
        pickup.tag = "startPosition";
        finish.tag = "endPosition";
        // zones[0] is the pickup, and the damage, timer and pause scripts are all given this one.
        var zones = new[] { pickup.AddComponent<GarbageCollection>(), finish.AddComponent<GarbageCollection>() };
        var health = Obj("HealthBar").AddComponent<Image>();
        var failed = Obj("LevelFailed", Off);
        var failedTime = Label("FailedTime", "0");
        var trucks = new GameObject[4];
        var animTrucks = new GameObject[4];
        var controllers = new RCC_CarControllerV3[4];
        for (int i = 0; i < 4; i++)
        {
            // All four trucks start inactive; which one the level shows is left to the scene's
            // scripts.
            var truck = trucks[i] = Obj("Truck" + (i + 1), active: false);
            truck.tag = "Truck";
            truck.AddComponent<Rigidbody>();
            // The Collider that the enter and exit commands pass to the zones.
            truck.AddComponent<Collider>();
            controllers[i] = truck.AddComponent<RCC_CarControllerV3>();
            var damage = truck.AddComponent<DamageDealing>();
            damage.Health = 100;
            damage.DamageSlider = health;
            damage.LevelFailed = failed;
            damage.garbage = zones[0];
            damage.StopTime = timer;
            damage.FailedTime = failedTime;
            damage.Center = center;
            // A child of the truck, so it is active in hierarchy only while its truck is.
            Obj(truck.name + "Body", parent: truck);
            animTrucks[i] = Obj("AnimTruck" + (i + 1), active: false);
        }
        saving.Vehicle = trucks;

        var trash = Obj("Trash");
        var garbageText = Obj("GarbageText", Off);
        var complete = Obj("LevelComplete", Off);
        var transparent = Obj("Transparent", active: false);
        var earning = Label("Earning", "1000");
        var completeTime = Label("CompleteTime", "0");
        // Both zones get identical wiring; they differ only in tag and in starting activity.
        foreach (var zone in zones)
        {
            zone.Trucks = trucks;
            zone.Anim_Trucks = animTrucks;
            zone.EndingPosition = finish;
            zone.Trash = trash;
            zone.GarbageText = garbageText;
            zone.LevelComplete = complete;
            zone.Transparent = transparent;
            zone.StopTime = timer;
            zone.Earning = earning;
            zone.CompleteTime = completeTime;
            zone.AudioSetting = controllers;
            zone.Center = center;
            zone.Out = outside;
        }

        var cameras = Obj("AnimationCameraActivating").AddComponent<AnimationCameraActivating>();
        cameras.DrivingCamera = Obj("DrivingCamera");
        cameras.DrivingCamera.AddComponent<RCCHoodCamera>();
        cameras.AnimationCamera = Obj("AnimationCamera", active: false);
        cameras.AnimationCamera.AddComponent<RCCWheelCamera>();
        timer.RoundImage = Obj("Ring").AddComponent<Image>();
        // Named so that Show and the tests can tell it apart from no sprite.
        timer.RedSprite = new Sprite { name = "Red" };
        timer.EndPanel = Obj("TimeOver", Off);
        timer.Active = cameras;
        timer.Garbage = zones[0];
        timer.Center = center;

        var pause = Obj("PauseGame").AddComponent<PauseGame>();
        var pausePanel = Obj("PausePanel", Off);
        pause.StopRCC = zones[0];
        pause.Center = center;
        pause.Out = outside;
        Button("Pause", () => pause.Pause(pausePanel));
        Button("Resume", () => pause.Resume(pausePanel));
        Button("Restart", loader.RestartScence);
        Button("Next", loader.NextScence);
        Button("Retry", loader.RestartScenceLevelFailed);
        Button("Garage", () => loader.changeLevel(1));
        Obj("RCCResetScene").AddComponent<RCCResetScene>();

        var brakes = Obj("RCC_AIBrakeZonesContainer").AddComponent<RCC_AIBrakeZonesContainer>();
        // Each tuple holds position, box size and target speed.
        foreach (var (at, size, speed) in new[] { (new Vector3(10, 0, 50), new Vector3(8, 4, 10), 30f), (new Vector3(-20, 0, 120), new Vector3(8, 4, 20), 20f) })
        {
            // Numbered from the count before Add, giving BrakeZone1, then BrakeZone2.
            var zone = Obj("BrakeZone" + (brakes.brakeZones.Count + 1), at);
            zone.AddComponent<BoxCollider>().size = size;
            zone.AddComponent<RCC_AIBrakeZone>().targetSpeed = speed;
            brakes.brakeZones.Add(zone.transform);
        }
    }

    /// <summary>
    /// Every scene builds one loading bar, with its panel and bar hidden at first; the Bar carries
    /// the Slider.
    /// </summary>
    static LoadingBar Loader()
    {
        var loader = Obj("LoadingBar").AddComponent<LoadingBar>();
        loader.LoadingPanel = Obj("LoadingPanel", active: false);
        loader.bar = Obj("Bar", active: false);
        loader.bar.AddComponent<Slider>();
        return loader;
    }

    /// <summary>
    /// Placed at the given position (the origin by default) and active unless told otherwise.
    /// Parenting comes last and leaves the position unchanged.
    /// </summary>
    static GameObject Obj(string name, Vector3 at = default, bool active = true, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.transform.position = at;
        o.SetActive(active);
        if (parent != null) o.transform.SetParent(parent.transform);
        return o;
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        var label = Obj(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Registers click under the button's name and returns the GameObject, which is what the
    /// scripts' button fields hold.
    /// </summary>
    static GameObject Button(string name, Action click)
    {
        var button = Obj(name);
        button.AddComponent<Button>();
        clicks[name] = click;
        return button;
    }
}
