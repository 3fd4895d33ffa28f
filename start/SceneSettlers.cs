// The start's settler parts of the game scene: the settler boats with their pier, and the fishing village's recruits (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static Boat settlerBoat;

    /// <summary>
    /// A settler's raft as BoatManager instantiates it (one for every kind of boat): the raft's props,
    /// which the boat turns on for its kind, its speech bubble and one settler's model.
    /// </summary>
    static Boat SettlerBoatPrefab()
    {
        if (settlerBoat != null) return settlerBoat;
        var k = new SceneKit(isPrefab: true);
        settlerBoat = BoatModel(k, k.Root("SettlerBoat"));
        k.Wake();
        return settlerBoat;
    }

    static Boat BoatModel(SceneKit k, GameObject root)
    {
        Boat boat = k.Add<Boat>(root);
        boat.boatType = Boat.BoatType.Settler;
        GameObject person = k.Go("Person", root);
        Character c = CharacterModel(k, person, true, false);
        c.awake = false;
        k.Own(c, "agent");
        boat.persons = new[] { person };
        k.Slots(boat, "speechButton");
        boat.blackClockFill = k.New<Image>("BlackClockFill", k.Go("Clock", root));
        return boat;
    }

    /// <summary>Where settler boats come from, dock and sail off to.</summary>
    static void SettlerPier(SceneKit k, BoatManager bm)
    {
        bm.settlerBoatPrefabs = new GameObject[System.Enum.GetValues(typeof(SubBoatType)).Length];
        for (int i = 0; i < bm.settlerBoatPrefabs.Length; i++) bm.settlerBoatPrefabs[i] = SettlerBoatPrefab().gameObject;
        bm.spawnPoint = k.Go("SpawnPoint", bm.gameObject).transform;
        bm.spawnPoint.position = new Vector3(-40, 0, 0);
        bm.destinationPoint = k.Go("DestinationPoint", bm.gameObject).transform;
        bm.destinationPoint.position = new Vector3(-40, 0, 30);
        bm.dockPoints = new DockPoint[3];
        for (int i = 0; i < bm.dockPoints.Length; i++)
        {
            bm.dockPoints[i] = k.New<DockPoint>("DockPoint (" + i + ")", bm.gameObject);
            bm.dockPoints[i].transform.position = new Vector3(-10 - 2 * i, 0, 0);
        }
    }

    /// <summary>The settlers' notes on the canvas (a death, a fireworks show), and the fishing village's recruits.</summary>
    static void SettlerParts(SceneKit k, Toolbox tb, GameObject canvas)
    {
        SettlerNotes notes = k.New<SettlerNotes>("SettlerNotes", canvas);
        notes.noteGroup = k.Go("NoteGroup", notes.gameObject).transform;
        for (int i = 0; i < 4; i++) k.New<SettlerNote>("SettlerNote (" + i + ")", notes.noteGroup.gameObject);
    }
}
