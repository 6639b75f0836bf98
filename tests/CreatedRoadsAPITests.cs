/*
 * Checks CreatedRoadsAPI against track files in a fresh temporary folder: the constructor creates
 * the folder, clears the stub scene and makes the folder the persistent data path, and Dispose
 * deletes it. Each test writes files directly or through the API, calls the API, then checks
 * return values, files on disk, or components on stub game objects. Parallel runs are turned off
 * because EngineHost holds one static scene and one data path for all tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GallaDex.TrackAndTrainFramework;
using GallaDex.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using API = GallaDex.TrackAndTrainFramework.CreatedRoadsAPI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CreatedRoadsAPITests : IDisposable
{
    /// <summary>
    /// Format N gives 32 hex digits without hyphens. xUnit builds one instance per test, so each
    /// test gets its own empty folder.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "tracks" + Guid.NewGuid().ToString("N"));

    public CreatedRoadsAPITests()
    {
        Directory.CreateDirectory(folder);
        // Unloading clears game objects left by earlier tests from the shared stub scene, so only
        // this test's slots and toggles can be found.
        EngineHost.unloadScene();
        EngineHost.setPersistentDataPath(folder);
    }

    public void Dispose() { Directory.Delete(folder, true); }

    private void write(string name, params string[] lines) { File.WriteAllLines(Path.Combine(folder, name), lines); }
    private bool exists(string name) { return File.Exists(Path.Combine(folder, name)); }

    [Fact]
    public void listsSavedTracksOfAllTypesAndOfOneType()
    {
        // The two .png twins and the unprefixed "notes" are the entries every listing is expected
        // to skip.
        foreach (string name in new[] { "trackData_Main", "trackData_Main.png", "KartTrackData_Kart", "cityRoadData_Town", "HQDRoadData_Hq", "RailAndRoad_Loop", "RailAndRoad_Loop.png", "notes" }) write(name, "slot(0)#a");

        // The expected order is ordinal: capital H, K and R sort before lowercase c and t. The
        // name-only listing keeps that order and drops everything up to the first underscore.
        Assert.Equal(new[] { "HQDRoadData_Hq", "KartTrackData_Kart", "RailAndRoad_Loop", "cityRoadData_Town", "trackData_Main" }, API.getAllCreatedRoads());
        Assert.Equal(new[] { "Hq", "Kart", "Loop", "Town", "Main" }, API.getAllCreatedRoadsOnlyName());
        Assert.Equal(new[] { "trackData_Main" }, API.getSingleCreatedRoads(API.TrackTypeAPI.RedAndYellowRaceTrack));
        Assert.Equal(new[] { "KartTrackData_Kart" }, API.getSingleCreatedRoads(API.TrackTypeAPI.KartTrack));
        Assert.Equal(new[] { "Loop" }, API.getSingleCreatedRoadsOnlyName(API.TrackTypeAPI.RailAndRoad));
        Assert.Equal(new[] { "Town" }, API.getSingleCreatedRoadsOnlyName(API.TrackTypeAPI.SimpleCityRoad));
    }

    [Fact]
    public void readsATracksPartsRawAndParsed()
    {
        write("trackData_Main", "slot(12)#curveLeft", "slot(3)#straight");

        Assert.Equal(new[] { "slot(12)#curveLeft", "slot(3)#straight" }, API.getCompleteListOfTrackPartsDirty("Main", API.TrackTypeAPI.RedAndYellowRaceTrack));
        // The parsed form keeps the index inside the parentheses as the string "12", takes the
        // name after '#', and tags each part with the track's name and type. A missing file under
        // the kart prefix, or an unknown name, is expected to give null, not an empty list.
        List<API.TrackPartData> parts = API.getCompleteListOfTrackParts("Main", API.TrackTypeAPI.RedAndYellowRaceTrack);
        Assert.Equal(2, parts.Count);
        Assert.Equal("12", parts[0].partPositionIdx);
        Assert.Equal("curveLeft", parts[0].partName);
        Assert.Equal("Main", parts[1].trackName);
        Assert.Equal(API.TrackTypeAPI.RedAndYellowRaceTrack, parts[1].trackType);
        Assert.Null(API.getCompleteListOfTrackPartsDirty("Main", API.TrackTypeAPI.KartTrack));
        Assert.Null(API.getCompleteListOfTrackParts("None", API.TrackTypeAPI.RedAndYellowRaceTrack));
    }

    private static Toggle toggle(bool isOn)
    {
        Toggle t = new GameObject("toggle").AddComponent<Toggle>();
        t.isOn = isOn;
        return t;
    }

    [Fact]
    public void savesAndReadsBackExtraComponentsOfARaceTrack()
    {
        API.ExtraComponentOnRaceTrack data = new API.ExtraComponentOnRaceTrack { WantFences = true, WantTires = true };
        // This save takes the prefixed name with true, and a later one takes the bare name alone.
        // Both are expected to address the same Main track.
        API.saveExtraComponentOnRaceTrack(data, "trackData_Main", true);

        API.ExtraComponentOnRaceTrack read = API.getExtraComponentValueOnRaceTrack("Main");
        Assert.True(read.WantFences && read.WantTires && !read.WantLamp && !read.WantLightOnLamp);
        API.setExtraComponentOnTrackRace(out bool lightOnLamps, out bool lamps, out bool fences, out bool tires, "trackData_Main");
        Assert.True(fences && tires && !lamps && !lightOnLamps);
        // The light toggle starts on and is expected to stay on although the record has no light,
        // so while the file exists this overload leaves it alone. After the empty save removes the
        // file, every toggle is expected off.
        Toggle tLight = toggle(true), tLamps = toggle(false), tFences = toggle(false), tTires = toggle(false);
        API.setExtraComponentOnTrackRace(tLight, tLamps, tFences, tTires, "Main");
        Assert.True(tFences.isOn && tTires.isOn && !tLamps.isOn);
        Assert.True(tLight.isOn);

        API.saveExtraComponentOnRaceTrack(new API.ExtraComponentOnRaceTrack(), "Main");
        Assert.False(exists("trackExtraProps_Main"));
        API.setExtraComponentOnTrackRace(tLight, tLamps, tFences, tTires, "Main");
        Assert.False(tLight.isOn || tFences.isOn || tTires.isOn);
    }

    [Fact]
    public void savesAndReadsBackExtraComponentsOfAnHQDRoad()
    {
        // The name forms are swapped compared with the race track: the bare name for the first
        // save, and the prefixed name with true for the empty save.
        API.saveExtraComponentOnHQDRoad(new API.ExtraComponentOnHQDRoad { WantLampsOnHQDTrack = true, WantTrafficLightsOnHQDTrack = true }, "Hq");

        API.ExtraComponentOnHQDRoad read = API.getExtraComponentValueOnHQDRoad("Hq");
        Assert.True(read.WantLampsOnHQDTrack && read.WantTrafficLightsOnHQDTrack && !read.WantPropsOnHQDTrack);
        API.setExtraComponentOnHQDRoad(out bool lamps, out bool props, out bool trafficLights, "HQDRoadData_Hq");
        Assert.True(lamps && trafficLights && !props);
        Toggle tLamps = toggle(false), tProps = toggle(false), tLights = toggle(false);
        API.setExtraComponentOnHQDRoad(tLamps, tProps, tLights, "Hq");
        Assert.True(tLamps.isOn && tLights.isOn && !tProps.isOn);

        API.saveExtraComponentOnHQDRoad(new API.ExtraComponentOnHQDRoad(), "HQDRoadData_Hq", true);
        Assert.False(exists("trackExtraPropsHQDTrack_Hq"));
        API.setExtraComponentOnHQDRoad(tLamps, tProps, tLights, "Hq");
        Assert.False(tLamps.isOn || tLights.isOn);
    }

    [Fact]
    public void savesAndReadsBackExtraComponentsOfAKartTrack()
    {
        API.saveExtraComponentOnKartTrack(new API.ExtraComponentOnKartTrack { WantRailOnKartTrack = true }, "KartTrackData_Kart", true);

        API.ExtraComponentOnKartTrack read = API.getExtraComponentValueOnKartTrack("Kart");
        Assert.True(read.WantRailOnKartTrack && !read.WantPropsOnKartTrack && !read.WantTreesOnKartTrack);
        API.setExtraComponentOnKartTrack(out bool trees, out bool props, out bool rail, "KartTrackData_Kart");
        Assert.True(rail && !props && !trees);
        Toggle tTrees = toggle(false), tProps = toggle(false), tRail = toggle(false);
        API.setExtraComponentOnKartTrack(tTrees, tProps, tRail, "Kart");
        Assert.True(tRail.isOn && !tProps.isOn && !tTrees.isOn);

        API.saveExtraComponentOnKartTrack(new API.ExtraComponentOnKartTrack(), "Kart");
        Assert.False(exists("trackExtraPropsKartTrack_Kart"));
        API.setExtraComponentOnKartTrack(tTrees, tProps, tRail, "Kart");
        Assert.False(tRail.isOn);
    }

    [Fact]
    public void setsAndReadsBackACarStartingPoint()
    {
        API.setCarStartingPoint("HQDRoadData_Main", 3, API.TrackTypeAPI.HQDRoad);

        // Both the bare name with its type and the full prefixed name read back "3". A type or
        // track with nothing stored is expected to give "0".
        Assert.Equal("3", API.getCarStartingPointIdx("Main", API.TrackTypeAPI.HQDRoad));
        Assert.Equal("3", API.getCarStartingPointIdxUsingPrefixAndName("HQDRoadData_Main", API.TrackTypeAPI.HQDRoad));
        Assert.Equal("0", API.getCarStartingPointIdx("Main", API.TrackTypeAPI.KartTrack));
        Assert.Equal("0", API.getCarStartingPointIdxUsingPrefixAndName("trackData_Main", API.TrackTypeAPI.RedAndYellowRaceTrack));
    }

    private static Sprite sprite(string name)
    {
        // Each call makes a distinct object with a matching name, so Assert.Same can tell a
        // registered resource from a passed-in sprite.
        Sprite s = new Sprite { name = name, texture = new Texture2D(4, 4) };
        s.texture.name = name;
        return s;
    }

    private static GameObject slot(int i)
    {
        GameObject go = new GameObject("slot(" + i + ")");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<BBOnCreateBaseController>();
        return go;
    }

    [Fact]
    public void rebuildsATracksSlotsFromItsFile()
    {
        // Two distinct sprites named "straight" are registered under different paths, so
        // Assert.Same shows which path each track type loads from.
        Sprite plain = sprite("straight"), rail = sprite("straight");
        EngineHost.registerResource("straight", plain);
        EngineHost.registerResource("RailAndRoadImages/straight", rail);
        write("cityRoadData_Town", "slot(0)#straight", "slot(1)#curve");
        GameObject slot0 = slot(0), slot1 = slot(1);

        // The slot is expected to get the registered resource, not the passed-in sprite. "curve"
        // has neither, so slot(1) keeps a null sprite.
        API.createTrackImagesFromFile("cityRoadData_Town", new[] { sprite("straight") }, "slot", false, '#', false, API.TrackTypeAPI.SimpleCityRoad);
        Assert.Same(plain, slot0.GetComponent<SpriteRenderer>().sprite);
        // City roads double the scale with a 2.56 collider, while rail and road keeps scale 1 with
        // 5.12. Since 2 times 2.56 equals 1 times 5.12, the slot's size is the same either way.
        Assert.Equal(2f, slot0.transform.localScale.x);
        Assert.Equal(2.56f, slot0.GetComponent<BoxCollider2D>().size.x);
        Assert.Null(slot1.GetComponent<SpriteRenderer>().sprite);

        API.createTrackImagesFromFile("cityRoadData_Town", new[] { sprite("straight") }, "slot", false, '#', false, API.TrackTypeAPI.RailAndRoad);
        Assert.Same(rail, slot0.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1f, slot0.transform.localScale.x);
        Assert.Equal(5.12f, slot0.GetComponent<BoxCollider2D>().size.x);

        GameObject item = new GameObject("paletteItem");
        item.AddComponent<Image>().sprite = sprite("straight");
        item.AddComponent<BBDragHandler>();
        item.transform.localScale = new Vector3(3, 3, 3);
        // With game-object palette items and both flags true, slot(0) is expected to get a child
        // copy "propImage(0)". The copy has renewImage off, unlike the original, and scale 1
        // rather than the item's 3. slot(1) gets no copy.
        API.createTrackImagesFromFile("cityRoadData_Town", new[] { item }, "slot", true, '#', true, API.TrackTypeAPI.KartTrack);
        Transform copy = slot0.transform.Find("propImage(0)");
        Assert.False(copy.GetComponent<BBDragHandler>().renewImage);
        Assert.True(item.GetComponent<BBDragHandler>().renewImage);
        Assert.Equal(1f, copy.localScale.x);
        Assert.Null(slot1.transform.Find("propImage(1)"));

        // Resetting the scale makes the expected 2 come from this HQD call alone.
        slot0.transform.localScale = new Vector3(1, 1, 1);
        API.createTrackImagesFromFile("cityRoadData_Town", new[] { item }, "slot", false, '#', false, API.TrackTypeAPI.HQDRoad);
        Assert.Same(plain, slot0.GetComponent<SpriteRenderer>().sprite);
        Assert.False(slot0.GetComponent<BBOnCreateBaseController>().isEmpty);
        Assert.True(slot1.GetComponent<BBOnCreateBaseController>().isEmpty);
        Assert.Equal(2f, slot0.transform.localScale.x);
        Assert.Equal(2.56f, slot0.GetComponent<BoxCollider2D>().size.y);
    }

    [Fact]
    public void deletesATrackWithItsSideFiles()
    {
        write("trackData_Main", "slot(0)#a");
        write("trackExtraProps_Main", "fences");
        write("redYellowCarPointIdx_Main", "2");
        write("trackData_Other", "slot(0)#a");
        write("RailAndRoad_Loop", "slot(0)#a");

        // trackData_Other shares the prefix and must survive. Main's extra props and car start
        // index files must be deleted along with its track file.
        API.deleteCompleteTracksFiles(API.TrackTypeAPI.RedAndYellowRaceTrack, "Main");
        API.deleteCompleteTracksFiles(API.TrackTypeAPI.RailAndRoad, "Loop");
        Assert.Equal(new[] { "trackData_Other" }, API.getAllCreatedRoads());
        Assert.False(exists("trackExtraProps_Main") || exists("redYellowCarPointIdx_Main"));
    }

    [Fact]
    public void tellsTheTrackTypeOfAPrefix()
    {
        // With true the prefix must match in full, underscore included, so "HQDRoadData" and a
        // whole file name give Null. With false, "RailAndRoad" matches without an underscore.
        Assert.Equal(API.TrackTypeAPI.HQDRoad, API.getTrackTypeBasedOnPrefixName("HQDRoadData_", true));
        Assert.Equal(API.TrackTypeAPI.RailAndRoad, API.getTrackTypeBasedOnPrefixName("RailAndRoad", false));
        Assert.Equal(API.TrackTypeAPI.Null, API.getTrackTypeBasedOnPrefixName("HQDRoadData", true));
        Assert.Equal(API.TrackTypeAPI.Null, API.getTrackTypeBasedOnPrefixName("KartTrackData_Main", true));
    }
}
