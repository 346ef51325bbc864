// The start: a mod has no main, so this does the host's part that the game loading the mod does. It builds the scene that
// the mod's prefabs and scene hold (blank art), runs the frames, presses keys and calls the buttons' methods as a player
// would, and prints what each job produced. Arguments, standing for what a player types: [track length] [seed].
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>
    /// A power-of-two fraction, so sums of it stay exact in float: 64 frames add up to exactly one
    /// second, and the tests can expect values such as 10/64 per frame.
    /// </summary>
    public const float FrameTime = 1 / 64f;
    /// <summary>
    /// Simulated seconds since the last Build. Only Frames advances it, and Main prints it with the
    /// ferris wheel.
    /// </summary>
    public static float Elapsed;

    /// <summary>
    /// Build sets these and Main and the tests read them. Each Build replaces all of them along
    /// with the scene.
    /// </summary>
    public static GameObject RoomParent, MainCamera, SpawnerCamera;
    public static PreCalculate Spawner;
    public static PauseDetection Menu;
    public static Collider Player;
    public static EventTimer Timer;
    public static TimerTrigger FirstTrigger, SecondTrigger, FinishTrigger;
    public static CarMove Car;
    public static CrossRoadCars Traffic;
    public static FerrisWheel Wheel;

    public static void Build()
    {
        // Empties the shared scene and input and resets the time scale and cursor. A second Build,
        // which each test makes, therefore starts from nothing rather than adding to the last
        // scene.
        PlayerLoop.Clear();
        Elapsed = 0;
        RoomParent = new GameObject("RoomParent");

        Transform prefabs = new GameObject("Prefabs").transform;
        // An inactive root makes every prefab under it inactive in the hierarchy, so frames never
        // run them and the Find calls skip them; only copies made by Instantiate are live.
        prefabs.gameObject.SetActive(false);
        // Each piece's SnapPoint child sits at snapPosition, turned snapTurn about y. That is 10
        // along z for Start, Straight and Finish, and 5 to the side and 5 ahead with a quarter
        // turn for the two turns.
        GameObject start = Piece(prefabs, "Start", "S", new Vector3(0, 0, 10), 0);
        GameObject straight = Piece(prefabs, "Straight", "I", new Vector3(0, 0, 10), 0);
        GameObject left = Piece(prefabs, "LeftTurn", "L", new Vector3(-5, 0, 5), -90);
        GameObject right = Piece(prefabs, "RightTurn", "R", new Vector3(5, 0, 5), 90);
        GameObject finish = Piece(prefabs, "Finish", "F", new Vector3(0, 0, 10), 0);
        // Finish is the only piece given SetRoomParent, and Piece gives it no RoomBehavior because
        // its GOID is F.
        finish.AddComponent<SetRoomParent>();
        start.tag = "GameController";
        left.GetComponent<RoomBehavior>().PieceType = RoomBehavior.TypeList.TurnLeftPiece;
        right.GetComponent<RoomBehavior>().PieceType = RoomBehavior.TypeList.TurnRightPiece;
        // Finish is left out because it has no RoomBehavior, so GetComponent would give null for
        // it. The lists are filled before the start prefab is instantiated below, so the live copy
        // is made from the filled prefab.
        foreach (GameObject piece in new[] { start, straight, left, right })
        {
            RoomBehavior room = piece.GetComponent<RoomBehavior>();
            room.AllStraightRooms = new Object[] { straight };
            room.AllLeftTurns = new Object[] { left };
            room.AllRightTurns = new Object[] { right };
            room.AllFinishRooms = new Object[] { finish };
            room.AllStartingRooms = new Object[] { start };
        }
        start.GetComponent<RoomBehavior>().FindNewParent = false;
        // The one live piece Build makes: a root named Start(Clone) at the origin, which Pieces()
        // finds while the prefabs stay hidden.
        Object.Instantiate(start, Vector3.zero, Quaternion.identity);

        Spawner = new GameObject("Spawner").AddComponent<PreCalculate>();
        Spawner.TheRoomParent = RoomParent;
        // Main types the seed into textField and the track length into SpawnNumSettings before
        // calling CreateFromSeed and SetMaxRooms. It reads the seed back from GenSeedResults.
        Spawner.textField = new GameObject("SeedInput").AddComponent<Text>();
        Spawner.GenSeedResults = new GameObject("SeedResults").AddComponent<InputField>();
        Spawner.SpawnNumSettings = new GameObject("SpawnNumSettings").AddComponent<Text>();
        Spawner.TrackPieces = new[] { start };

        MainCamera = new GameObject("Main Camera");
        // Camera.main looks up this tag, and the map camera test compares the map camera's heading
        // with this camera's 30° about y.
        MainCamera.tag = "MainCamera";
        MainCamera.AddComponent<Camera>();
        MainCamera.transform.position = new Vector3(3, 2, -8);
        MainCamera.transform.eulerAngles = new Vector3(10, 30, 0);
        SpawnerCamera = new GameObject("SpawnerCamera");
        SpawnerCamera.AddComponent<Camera>();
        Menu = new GameObject("Menu").AddComponent<PauseDetection>();
        // Two canvases; the menu test expects both to turn on and off together.
        Menu.MenuCanvas = new[] { new GameObject("PauseCanvas"), new GameObject("MapCanvas") };
        Menu.SpawnerCamera = SpawnerCamera;

        GameObject human = new GameObject("Player_Human");
        // The player is a bare Collider under Player_Human, which Main hands to the triggers'
        // OnTriggerEnter.
        Player = new GameObject("Body").AddComponent<Collider>();
        Player.transform.parent = human.transform;

        Timer = new GameObject("Timer").AddComponent<EventTimer>();
        Timer.TimerString = Timer.gameObject.AddComponent<InputField>();
        // TimerString is the text Main prints after each step of the time trial.
        Timer.TimeStop = true;
        FirstTrigger = new GameObject("FirstStartTrigger").AddComponent<TimerTrigger>();
        FirstTrigger.IsFirstStartTrigger = true;
        SecondTrigger = new GameObject("SecondStartTrigger").AddComponent<TimerTrigger>();
        SecondTrigger.IsSecondStartTrigger = true;
        FinishTrigger = new GameObject("FinishTrigger").AddComponent<TimerTrigger>();
        FinishTrigger.IsFinish = true;

        Car = new GameObject("NPCCar").AddComponent<CarMove>();
        // Root waypoints, so their local values are world ones: z 20 facing 0°, then x 20 facing
        // 90°, then back to z 0 facing 180°.
        Car.Waypoints = new[] { Waypoint(0, 20, 0), Waypoint(20, 20, 90), Waypoint(20, 0, 180) };
        Traffic = new GameObject("CrossRoad").AddComponent<CrossRoadCars>();
        Traffic.CarsPos = new[] { new GameObject("CarA").transform };
        Traffic.OpposingCarsPos = new[] { new GameObject("CarB").transform };
        Traffic.OpposingCarsPos2 = new[] { new GameObject("CarC").transform };
        // One car on each list; the cross-road test shows the three cars moving 10, 20 and 5 units
        // along z in the first second.
        Traffic.CarSpeed = 10;
        Traffic.CarSpeed3 = 20;
        Traffic.CarSpeed4 = 5;
        Wheel = new GameObject("FerrisWheel").AddComponent<FerrisWheel>();
        Wheel.flipedwheels = true;
    }

    static GameObject Piece(Transform prefabs, string name, string goid, Vector3 snapPosition, float snapTurn)
    {
        GameObject piece = new GameObject(name);
        piece.transform.parent = prefabs;
        piece.AddComponent<ObjectID>().GOID = goid;
        // GOID F marks the finish, the one piece built without a RoomBehavior.
        if (goid != "F")
        {
            piece.AddComponent<RoomBehavior>();
        }
        Transform snapPoint = new GameObject("SnapPoint").transform;
        snapPoint.parent = piece.transform;
        snapPoint.localPosition = snapPosition;
        snapPoint.localRotation = Quaternion.Euler(0, snapTurn, 0);
        return piece;
    }

    static Transform Waypoint(float x, float z, float heading)
    {
        // A root object, so the localPosition and localRotation set here are also its world
        // position and heading.
        Transform waypoint = new GameObject("Waypoint").transform;
        waypoint.localPosition = new Vector3(x, 0, z);
        waypoint.localRotation = Quaternion.Euler(0, heading, 0);
        return waypoint;
    }

    // Runs count frames, or fewer when done() holds after one.
    public static void Frames(int count, Func<bool> done = null)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame(FrameTime);
            Elapsed += FrameTime;
            // done is tested after the frame and after Elapsed moves on, so at least one frame
            // runs whenever count is positive; a count of 0 runs none.
            if (done != null && done())
            {
                return;
            }
        }
    }

    // Holds the keys down for one frame.
    public static void Press(params string[] keys)
    {
        // SetKey adds each key to both Held and Down, and the frame clears Down at its end, so
        // GetKeyDown is true for just this frame. Keys passed in one call go down together, as
        // Shift+R needs.
        Array.ForEach(keys, key => Input.SetKey(key, true));
        Frames(1);
        // A key already held before the call gives no GetKeyDown, and it is released here all the
        // same.
        Array.ForEach(keys, key => Input.SetKey(key, false));
    }

    public static void Type(Text field, string text)
    {
        // One frame runs after the write and before the caller goes on to call the spawner's
        // button method.
        field.text = text;
        Frames(1);
    }

    // Waits for the whole track, then a frame more for GenSeedResults to show the finished seed.
    public static void AwaitTrack()
    {
        // 5000 frames are about 78 simulated seconds; the cap ends the wait even if GeneratedSeed
        // never turns true.
        Frames(5000, () => Spawner.GeneratedSeed);
        Frames(1);
    }

    /// <summary>
    /// FindObjectsOfType gives the newest first, so Reverse puts the oldest live piece at index 0
    /// and the newest last. The inactive prefabs are not included.
    /// </summary>
    public static ObjectID[] Pieces() => Object.FindObjectsOfType<ObjectID>().Reverse().ToArray();

    static void Main(string[] args)
    {
        Build();
        AwaitTrack();
        // Kept so that this same track can be rebuilt later when no seed argument is given.
        string seed = Spawner.GenSeedResults.text;
        Console.WriteLine($"Random track: {Pieces().Length} pieces for MaxRooms {Spawner.MaxRooms}, " +
            $"{RoomParent.GetComponentsInChildren<ObjectID>().Length} under RoomParent, ends at {Pieces().Last().name}");
        Console.WriteLine($"Seed shown: {seed}");
        SetRoomParent roomParent = RoomParent.GetComponentInChildren<SetRoomParent>();
        Console.WriteLine($"Room parent: {roomParent.name} under {roomParent.transform.parent.name}, SetRoomParent enabled {roomParent.enabled}");

        // args[0] stands for the track length a player types. SetMaxRooms is then called between
        // frames, as a button's click would call it.
        if (args.Length > 0)
        {
            Type(Spawner.SpawnNumSettings, args[0]);
            Spawner.SetMaxRooms();
            Console.WriteLine($"Track length: \"{args[0]}\" typed, MaxRooms {Spawner.MaxRooms}");
        }
        Press("left shift", "r");
        AwaitTrack();
        Console.WriteLine($"Reset (Shift+R): {Pieces().Length} pieces, seed {Spawner.GenSeedResults.text}");

        // With no second argument, the first track's seed is typed back, so the comparison printed
        // below checks a round trip of that seed.
        string typed = args.Length > 1 ? args[1] : seed;
        Type(Spawner.textField, typed);
        Spawner.CreateFromSeed();
        AwaitTrack();
        Console.WriteLine($"Rebuilt from \"{typed}\": seed {Spawner.GenSeedResults.text}, the same: {Spawner.Seed == typed}, " +
            $"starting line at {Pieces()[0].transform.position}");

        // SendMessage calls OnTriggerEnter at once, between frames, on each component of the
        // trigger object. Both start triggers are entered before any frame runs.
        FirstTrigger.gameObject.SendMessage("OnTriggerEnter", Player);
        SecondTrigger.gameObject.SendMessage("OnTriggerEnter", Player);
        // 100 frames are 1.5625 simulated seconds.
        Frames(100);
        Console.WriteLine($"Time trial: in both start triggers, 100 frames: {Timer.TimerString.text}");
        FinishTrigger.gameObject.SendMessage("OnTriggerEnter", Player);
        Frames(10);
        Console.WriteLine($"Time trial: finish entered, 10 frames more: {Timer.TimerString.text}");
        Press("r");
        Console.WriteLine($"Time trial: R pressed: {Timer.TimerString.text}");

        Press("m");
        // The frames after M let the menu and the map camera run before their state is printed.
        Frames(200);
        Camera map = SpawnerCamera.GetComponent<Camera>();
        Console.WriteLine($"Pause menu (M): open {Menu.MenuActive}, canvases active {Menu.MenuCanvas.All(c => c.activeSelf)}, cursor {Cursor.visible}");
        Console.WriteLine($"Map camera: at {SpawnerCamera.transform.position}, size {map.orthographicSize:0.0} for a track of " +
            $"{Menu.PointsDist:0.0}, rect {map.rect.width:0.00} x {map.rect.height:0.00}");
        Press("m");
        Frames(200);
        Console.WriteLine($"Pause menu (M again): open {Menu.MenuActive}, canvases active {Menu.MenuCanvas.Any(c => c.activeSelf)}, cursor {Cursor.visible}");
        Console.WriteLine($"Minimap: at {SpawnerCamera.transform.position} heading {SpawnerCamera.transform.eulerAngles.y:0.0} " +
            $"(main camera {MainCamera.transform.position} heading {MainCamera.transform.eulerAngles.y:0.0}), size {map.orthographicSize:0.0}, " +
            $"rect {map.rect.width:0.00} x {map.rect.height:0.00}");

        Console.WriteLine($"NPC car: at {Car.transform.position} heading {Car.transform.eulerAngles.y:0.0}, next waypoint {Car.WaypointsIndex}");
        Console.WriteLine($"Cross-road cars: {string.Join(", ", new[] { Traffic.CarsPos[0], Traffic.OpposingCarsPos[0], Traffic.OpposingCarsPos2[0] }.Select(c => c.name + " z " + c.localPosition.z.ToString("0.00")))}");
        // Elapsed counts every frame since Build, the waits for the track included.
        Console.WriteLine($"Ferris wheel: after {Elapsed:0.00} s at {Wheel.SpinSpeed}°/s about {Wheel.SpinDir}, flipped: {Wheel.transform.rotation.eulerAngles}");
    }
}
