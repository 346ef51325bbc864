/*
 * Manages the procedurally built track. Each frame it collects the RoomBehavior pieces under
 * RoomParent and every ObjectID in the scene. Once the ID count reaches CurrMaxRooms, it writes
 * their GOIDs into a space-separated Seed, and it can rebuild a track from a typed seed.
 * RoomBehavior pieces read its RngChance, MaxRooms, SeedArray and CurrSeedArrayIndex to choose
 * what to spawn next. Shift+R removes the spawned pieces and re-arms the starting room so that
 * generation runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class PreCalculate : ModBehaviour
{
    public bool PrecalculateBool = true;
    public bool PreCalculateOnReset = false;

    public int CurrMaxRooms;
    public int MaxRooms = 50;

    public RoomBehavior[] SpawnedRooms;
    public ObjectID[] SpawnedRoomIds;

    public string[] AllGOIds;

    public float SpawnTimer;

    public bool FullSeed = false;

    public GameObject TheRoomParent;

    public Text textField;
    public string SeedInput;
    public string[] SeedArray;

    public GameObject StartingRoom;
    public string Seed;

    public string[] GeneratedSeedArray;

    public bool GeneratedSeed;
    public bool GenerateFromSeed;
    public bool testbutton = false;

    public GameObject[] TrackPieces;

    public Text SpawnNumSettings;

    public void Start()
    {
        // CurrMaxRooms is the ObjectID count at which the seed is captured; with MaxRooms 50 it is
        // 52.
        CurrMaxRooms = MaxRooms + 2;
    }

    public int number = 50;
    public void SetMaxRooms()
    {
        // Text that is not a number leaves MaxRooms unchanged, although TryParse still sets number
        // to 0.
        if (int.TryParse(SpawnNumSettings.text, out number))
        {
            MaxRooms = number;
        }
    }

    
    public InputField GenSeedResults;
    
   

    public int RngChance;
    public int CurrSeedArrayIndex = 0;

    public void CreateFromSeed()
    {
        GenerateFromSeed = true;
        GeneratedSeed = false;
        // Seed matching starts at entry 1, so RoomBehavior never compares entry 0.
        CurrSeedArrayIndex = 1;

        testbutton = false;


        foreach (ObjectID SpawnedTrackPiece in SpawnedRoomIds)
        {
            Destroy(SpawnedTrackPiece.gameObject);
        }

        StartingRoom = Instantiate(TrackPieces[0], Vector3.zero, Quaternion.identity) as GameObject;

        testbutton = false;
        // The rebuild's target count becomes the number of seed entries, which RoomBehavior also
        // checks before it spawns.
        CurrMaxRooms = SeedArray.Length;
    }

    void Update()
    {
        // RngChance cycles through 1..10, one step per frame (Repeat gives 0..9, then +1), so
        // RoomBehavior's thresholds depend on the frame count rather than on a random draw.
        RngChance = (int)Mathf.Repeat(RngChance, 10);
        RngChance++;

        StartingRoom = GameObject.FindWithTag("GameController");
        StartingRoom.name = "StartingLine";

        SeedInput = textField.text;
        GenSeedResults.text = Seed;



        if (testbutton)
        {
            CreateFromSeed();
        }

        if (TheRoomParent == null)
        {
            TheRoomParent = GameObject.Find("RoomParent");
        }

        //Counting Spawned Rooms
        SpawnedRooms = TheRoomParent.GetComponentsInChildren<RoomBehavior>();
        SpawnedRoomIds = FindObjectsOfType<ObjectID>();


        SeedArray = SeedInput.Split(' ');
        GeneratedSeedArray = Seed.Split(' ');

        //Reset Control
        if ((Input.GetKey("left shift") && Input.GetKeyDown("r")) && GeneratedSeed)
        {
            CurrMaxRooms = MaxRooms + 2;

            foreach (Transform child in TheRoomParent.transform)
            {
                Destroy(child.gameObject);
            }

            StartingRoom.GetComponentInChildren<RoomBehavior>().enabled = true;
            StartingRoom.GetComponentInChildren<RoomBehavior>().CanSpawnRoom = true;
            StartingRoom.GetComponentInChildren<RoomBehavior>().SpawnedRoom = null;
            StartingRoom.GetComponentInChildren<RoomBehavior>().EnteredRoom = false;
            StartingRoom.GetComponentInChildren<RoomBehavior>().NewSpawnedRoom = false;

            GenerateFromSeed = false;
            GeneratedSeed = false;
            FullSeed = false;
            
            if(PreCalculateOnReset)
            {
                PrecalculateBool = true;
            }
        }

        // IDs are appended in the reverse of the order FindObjectsOfType returned them.
        System.Array.Reverse(SpawnedRoomIds);
        for (int i = 0; i < SpawnedRoomIds.Length; i++)
        {
            if ((SpawnedRoomIds.Length >= CurrMaxRooms))
            {
                // All IDs are appended in one frame. On the next frame, splitting "id1 ... id52 "
                // gives 53 parts, which is more than the 52 pieces, so the trailing space is
                // trimmed and GeneratedSeed freezes the seed.
                if (GeneratedSeedArray.Length > SpawnedRoomIds.Length && !GeneratedSeed)
                {
                    GeneratedSeed = true;
                    Seed = Seed.Substring(0, Seed.Length - 1);
                }

                if (!GeneratedSeed)
                {
                    Seed = Seed + SpawnedRoomIds[i].GetComponentInChildren<ObjectID>().GOID + " ";
                }
            }
        }

        // Any count other than CurrMaxRooms clears the seed, so a seed only exists while the track
        // holds exactly that many pieces.
        if (SpawnedRoomIds.Length != CurrMaxRooms)
        { Seed = string.Empty; }

        for (int i = 0; i < SpawnedRooms.Length; i++)
        {
            if (SpawnedRooms[i].SpawnedRoom == null)
            {
                SpawnedRooms[i].SpawnedRoom = gameObject;
            }
        }

        // PrecalculateBool is turned off once there are more than MaxRooms pieces.
        if (SpawnedRooms.Length > MaxRooms)
        {
            PrecalculateBool = false;
        }
    }
}
