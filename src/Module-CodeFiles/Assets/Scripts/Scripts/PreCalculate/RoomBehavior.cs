/*
 * Each track piece extends the track from its SnapPoint child by instantiating the next piece,
 * linked back through PreviousRoom. In seed mode, IndexRotation steps through AllPieces one slot
 * per frame until a prefab's GOID matches the current seed entry; that prefab is spawned and this
 * piece disables itself. Otherwise the shared RngChance and a coin flip choose a straight piece, a
 * left turn or a right turn, and two turns in the same direction are never placed in a row. A
 * finish piece is spawned once SpawnCount reaches MaxRooms, and NewSpawnedRoom stops a piece from
 * spawning twice.
 */
using UnityEngine;
using ModTool.Interface;

public class RoomBehavior : ModBehaviour
{
    public GameObject SnapPoint;

    public enum TypeList { StraightPiece, TurnLeftPiece, TurnRightPiece, SloppedPiece };
    public TypeList PieceType;

    public enum LevelTypeList { City, Town, Forest, Beach };
    public LevelTypeList EnvType;

    public enum StreetWidthType { Narrow, Medium, Wide, Highway };
    public StreetWidthType Streetwidth;

    /// <summary>
    /// Set when no turn was placed and the previous piece was a turn in that direction; while it is
    /// set, EnteredRoom is not set.
    /// </summary>
    bool TryToSpawnAgain;

    public bool CanSpawnRoom = true;
    public bool EnteredRoom = false;
    public bool NewSpawnedRoom = false;
    public bool FindNewParent = true;

    public Object[] AllStraightRooms;
    public Object[] AllLeftTurns;
    public Object[] AllRightTurns;
    public Object[] AllCrossSections;
    public Object[] AllFinishRooms;
    public Object[] AllStartingRooms;
    public Object[] AllHillRoads;

    public GameObject SpawnedRoom;
    public GameObject PreviousRoom;

    public GameObject NewParent;

    public PreCalculate RoomOption;

    public int RandomRoomNumber;

    public GameObject[] AllPieces;

    public int IndexRotation;

    public int SpawnCount = 0;

    void Start()
    {
        // Requires a child named SnapPoint, whose position and rotation are used to place the next
        // piece.
        SnapPoint = transform.Find("SnapPoint").gameObject;

        // Each piece counts one more than its predecessor, so PreviousRoom must already be
        // assigned when Start runs.
        SpawnCount = PreviousRoom.GetComponent<RoomBehavior>().SpawnCount;
        SpawnCount++;
    }

    void Update()
    {
        if (RoomOption == null)
        {
            RoomOption = (PreCalculate)FindObjectOfType(typeof(PreCalculate));
        }

        //Create All Pieces Array (All Pieces)
        for (int i = 0; i < AllStraightRooms.Length + AllLeftTurns.Length + AllRightTurns.Length + AllFinishRooms.Length + AllStartingRooms.Length; i++)
        {
            AllPieces = new GameObject[i];
        }

        // Straight, left, right and finish prefabs are packed into AllPieces in that order, so
        // seed mode can search all of them through one index.
        AllStraightRooms.CopyTo(AllPieces, 0);
        AllLeftTurns.CopyTo(AllPieces, AllStraightRooms.Length);
        AllRightTurns.CopyTo(AllPieces, AllStraightRooms.Length + AllLeftTurns.Length);
        AllFinishRooms.CopyTo(AllPieces, AllStraightRooms.Length + AllLeftTurns.Length + AllRightTurns.Length);


        // With 8 pieces, IndexRotation runs 0..7 and then back to 0, so any entry present in
        // AllPieces is reached within 8 frames.
        IndexRotation = (int)Mathf.Repeat(IndexRotation + 1, AllPieces.Length);

        //Seed Controlled Spawning
        if (RoomOption.GenerateFromSeed)
        {
            CanSpawnRoom = false;
            // A piece is spawned only when the prefab at the rotating index carries the current
            // seed GOID and the scene still holds fewer ObjectIDs than there are seed entries.
            if (AllPieces[IndexRotation].GetComponent<ObjectID>().GOID == RoomOption.SeedArray[RoomOption.CurrSeedArrayIndex] && RoomOption.SpawnedRoomIds.Length != RoomOption.SeedArray.Length)
            {
                // Advancing the shared index hands the next seed entry to the newly spawned piece.
                RoomOption.CurrSeedArrayIndex++;

                SpawnedRoom = Instantiate(AllPieces[IndexRotation], SnapPoint.transform.position, SnapPoint.transform.rotation) as GameObject;

                GetComponent<RoomBehavior>().enabled = false;
            }
        }


        if (CanSpawnRoom)
        {
            if (PreviousRoom != null)
            {
                // A piece that follows a turn takes on that turn's type unless it is the opposite
                // turn. This then blocks the same-direction turn branch further down.
                if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnRightPiece && (GetComponent<RoomBehavior>().PieceType != TypeList.TurnLeftPiece))
                {
                    GetComponent<RoomBehavior>().PieceType = TypeList.TurnRightPiece;
                }
                else if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnLeftPiece && (GetComponent<RoomBehavior>().PieceType != TypeList.TurnRightPiece))
                {
                    GetComponent<RoomBehavior>().PieceType = TypeList.TurnLeftPiece;
                }
            }
        }

        NewParent = GameObject.Find("RoomParent");
        if (FindNewParent)
        {
            // While FindNewParent is set, the piece is reparented under RoomParent every frame,
            // and once it has spawned its successor it disables itself.
            transform.parent = NewParent.transform;

            if ((transform.parent).name == "RoomParent" && NewSpawnedRoom)
            {
                gameObject.GetComponent<RoomBehavior>().enabled = false;
            }
        }

        // Null links fall back to this object, so the PreviousRoom lookups below still find a
        // RoomBehavior.
        if (PreviousRoom == null)
        {
            PreviousRoom = gameObject;
        }
        if (SpawnedRoom == null)
        {
            SpawnedRoom = gameObject;
        }

        // SloppedPiece pieces skip both the finish check and random spawning.
        if (GetComponent<RoomBehavior>().PieceType != TypeList.SloppedPiece)
        {
            //If it's the end...
            if (SpawnCount > RoomOption.MaxRooms - 1 && CanSpawnRoom)
            {
                CanSpawnRoom = false;

                if (!NewSpawnedRoom)
                {
                    SpawnedRoom = Instantiate(AllFinishRooms[UnityEngine.Random.Range(0, AllFinishRooms.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation) as GameObject;
                    NewSpawnedRoom = true;
                }
            }

            // Range with integer bounds excludes the maximum, so this is 0 (left) or 1 (right).
            RandomRoomNumber = UnityEngine.Random.Range(0, 2);
            if (CanSpawnRoom)
            {
                //Spawn Straights
                if ((RoomOption.RngChance >= 0 && RoomOption.RngChance <= 6) && !NewSpawnedRoom)
                {
                    SpawnedRoom = Instantiate(AllStraightRooms[UnityEngine.Random.Range(0, AllStraightRooms.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation) as GameObject;
                    NewSpawnedRoom = true;
                    TryToSpawnAgain = false;

                    // The back link lets the new piece copy SpawnCount in its Start and check this
                    // piece's turn type.
                    SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;
                }

                //Spawn Left Turns
                if ((RoomOption.RngChance >= 6 && RoomOption.RngChance <= 10) && (RandomRoomNumber == 0) && (!NewSpawnedRoom) &&
                    (GetComponent<RoomBehavior>().PieceType != TypeList.TurnLeftPiece) && (AllLeftTurns.Length > 0))
                {
                    SpawnedRoom = Instantiate(AllLeftTurns[UnityEngine.Random.Range(0, AllLeftTurns.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation) as GameObject;
                    NewSpawnedRoom = true;
                    TryToSpawnAgain = false;
                    SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;

                    gameObject.GetComponent<RoomBehavior>().enabled = false;
                }
                else if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnLeftPiece)
                {
                    TryToSpawnAgain = true;
                }

                //Spawn Right Turns
                if ((RoomOption.RngChance >= 6 && RoomOption.RngChance <= 10) && (RandomRoomNumber == 1) && (!NewSpawnedRoom) && (GetComponent<RoomBehavior>().PieceType != TypeList.TurnRightPiece))
                {
                    SpawnedRoom = Instantiate(AllRightTurns[UnityEngine.Random.Range(0, AllRightTurns.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation) as GameObject;
                    NewSpawnedRoom = true;
                    TryToSpawnAgain = false;

                    SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;
                }
                else if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnRightPiece)
                {
                    TryToSpawnAgain = true;
                }
            }

            // EnteredRoom is set unless a blocked turn left TryToSpawnAgain set.
            if (!TryToSpawnAgain)
            { EnteredRoom = true; }
        }

        if (SpawnedRoom == null)
        { SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject; }
    }
}
