/*
 * Tests the example scene's random track spawner. The spawner lays a start piece, MaxRooms rooms
 * and a finish end to end. Each test then checks piece placement, the seed text, or how typed
 * settings, seed rebuilds and reset keys change the next track.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests
{
    // Builds the example's scene and waits for its whole random track.
    static string[] Track(int maxRooms)
    {
        Example.Build();
        Example.Spawner.MaxRooms = maxRooms;
        Example.AwaitTrack();
        return Example.Pieces().Select(piece => piece.GOID).ToArray();
    }

    [Fact]
    public void RandomTrackSpawnsEachPieceAtTheLastSnapPointUntilTheFinish()
    {
        Track(10);
        ObjectID[] pieces = Example.Pieces();
        // 10 rooms plus the starting line and the finish make 12 pieces.
        Assert.Equal(12, pieces.Length);
        for (int i = 1; i < pieces.Length; i++)
        {
            // Each piece sits at the world position of the SnapPoint child of the piece before it.
            Assert.True(pieces[i].transform.position == pieces[i - 1].transform.Find("SnapPoint").position);
            Assert.Equal(Example.RoomParent.transform, pieces[i].transform.parent);
            // The piece at index i-1 records SpawnCount i-1, so the starting line holds 0.
            Assert.Equal(i - 1, pieces[i - 1].GetComponent<RoomBehavior>().SpawnCount);
        }
        Assert.Equal("F", pieces[11].GOID);
    }

    [Fact]
    public void TurnsAlternateBetweenLeftAndRight()
    {
        // Only turn pieces are kept, so a straight between two lefts would still read as LL.
        string turns = string.Concat(Track(50).Where(id => id == "L" || id == "R"));
        Assert.DoesNotContain("LL", turns);
        Assert.DoesNotContain("RR", turns);
    }

    [Fact]
    public void TheStartingLineSpawnsTheFinishWhenMaxRoomsIsZero()
    {
        Assert.Equal(new[] { "S", "F" }, Track(0));
    }

    [Fact]
    public void TheSpawnerFindsRoomParentByNameWhenItIsNotSet()
    {
        Example.Build();
        Example.Spawner.TheRoomParent = null;
        Example.AwaitTrack();
        // Without a preset room parent, the spawner still finishes the track and sets
        // GeneratedSeed.
        Assert.True(Example.Spawner.GeneratedSeed);
    }

    [Fact]
    public void SeedShownListsTheGOIDsFromStartToFinish()
    {
        string[] ids = Track(10);
        // The seed is the pieces' GOIDs joined with single spaces, and the same string is stored
        // in Seed.
        Assert.Equal(string.Join(" ", ids), Example.Spawner.GenSeedResults.text);
        Assert.Equal(Example.Spawner.Seed, Example.Spawner.GenSeedResults.text);
    }

    [Fact]
    public void SetMaxRoomsTakesATypedNumberAndTheNextResetBuildsThatLength()
    {
        Track(10);
        // The empty and non-numeric entries leave MaxRooms at the 6 set by the first entry.
        foreach (string typed in new[] { "6", "", "abc" })
        {
            Example.Type(Example.Spawner.SpawnNumSettings, typed);
            Example.Spawner.SetMaxRooms();
            Assert.Equal(6, Example.Spawner.MaxRooms);
        }
        Example.Press("left shift", "r");
        Example.AwaitTrack();
        // 6 rooms plus start and finish give 8 pieces.
        Assert.Equal(8, Example.Pieces().Length);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RebuildFromSeedPlacesThePiecesTheSeedNames(bool viaTestbutton)
    {
        string seed = string.Join(" ", Track(6));
        Vector3[] positions = Example.Pieces().Select(piece => piece.transform.position).ToArray();
        Example.Type(Example.Spawner.textField, seed);
        // Covers both rebuild paths: setting the testbutton flag for the spawner to act on, or
        // calling CreateFromSeed directly.
        if (viaTestbutton)
        {
            Example.Spawner.testbutton = true;
        }
        else
        {
            Example.Spawner.CreateFromSeed();
        }
        Example.AwaitTrack();
        Assert.Equal(seed, Example.Spawner.GenSeedResults.text);
        Assert.Equal(positions, Example.Pieces().Select(piece => piece.transform.position));
        Assert.True(Example.Pieces()[0].transform.position == Vector3.zero);
    }

    [Fact]
    public void ShiftRBuildsANewTrackFromTheSameStartingLineAndROnlyDoesNot()
    {
        Track(6);
        ObjectID[] pieces = Example.Pieces();
        Example.Spawner.PreCalculateOnReset = true;
        Example.Spawner.PrecalculateBool = false;
        // R alone leaves the same piece objects in place.
        Example.Press("r");
        Assert.Equal(pieces, Example.Pieces());
        Example.Press("left shift", "r");
        Assert.True(Example.Spawner.PrecalculateBool);
        Example.AwaitTrack();
        Assert.Equal(8, Example.Pieces().Length);
        // The same starting line object is kept, while the old second piece is gone.
        Assert.Equal(pieces[0], Example.Pieces()[0]);
        Assert.DoesNotContain(pieces[1], Example.Pieces());
    }

    [Fact]
    public void SetRoomParentMovesTheFinishUnderRoomParentAndDisablesItself()
    {
        Track(2);
        // The finish is the last piece, and its SetRoomParent component reparents it and then
        // turns itself off.
        SetRoomParent finish = Example.Pieces().Last().GetComponent<SetRoomParent>();
        Assert.Equal(Example.RoomParent.transform, finish.transform.parent);
        Assert.False(finish.enabled);
    }
}
