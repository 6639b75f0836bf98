/*
 * End-to-end scene tests that write track files into a private temp folder, start the game through
 * UnityPlayer, click named buttons and objects, step frames through EngineHost, and then inspect
 * the resulting GameObjects. Each track is a text file whose lines are the '|'-separated entries
 * of a track string. The helpers playSetTrack and playChosenTrack reach the same track by the two
 * menu routes. Other helpers locate panel tiles, their marker and arrow sprites, locomotives and
 * the follow camera by their scene names.
 */
using System;
using System.IO;
using System.Linq;
using GallaDex.TrackAndTrainFramework;
using GallaDex.TrackAndTrainFramework.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : IDisposable
{
    private const string loop = "slot(11)#railCurveES|slot(12)#railStraightH_train@2@|slot(13)#railSwich_3|slot(14)#railCurveSW|slot(24)#railStraightV|slot(34)#railCurveWN|slot(33)#railStraightH|slot(32)#railStraightH|slot(31)#railCurveNE|slot(21)#railStraightV|slot(50)#road_car";
    /// <summary>
    /// A new Guid in "N" form gives each test instance its own folder; xUnit builds one instance
    /// per test, so tests never share track files.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "scenes" + Guid.NewGuid().ToString("N"));

    public SceneTests() { Directory.CreateDirectory(folder); }

    /// <summary>
    /// Recursive delete also removes the png files some tests add next to the tracks.
    /// </summary>
    public void Dispose() { Directory.Delete(folder, true); }

    /// <summary>
    /// Writes "RailAndRoad_" plus the name with no extension, one line per entry; calling it again
    /// with the same name overwrites the earlier track.
    /// </summary>
    private void track(string name, string parts) { File.WriteAllLines(Path.Combine(folder, "RailAndRoad_" + name), parts.Split('|')); }

    private void playSetTrack(string parts)
    {
        track("loop", parts);
        UnityPlayer.start(folder, 0);
        UnityPlayer.click("ButtonPlayGameManualSetTheTrack");
        // Two frames pass before the caller asserts, so what the scene builds over its first
        // frames is present.
        frames(2);
    }

    private void playChosenTrack(string parts)
    {
        track("loop", parts);
        UnityPlayer.start(folder, 0);
        UnityPlayer.click("ButtonPlayGameChooseTheTrack");
        // One frame lets the track list fill before the track's entry, named after it, is clicked.
        frames(1);
        UnityPlayer.click("loop");
    }

    private static void frames(int n) { for (int i = 0; i < n; i++) EngineHost.runFrame(); }
    private static GameObject find(string name) { return GameObject.Find(name); }
    /// <summary>
    /// The "New Sprite" child of a panel tile is the block marker whose enabled flag and colour the
    /// tests read.
    /// </summary>
    private static SpriteRenderer marker(int tile) { return find("base(" + tile + ")").transform.Find("New Sprite").GetComponent<SpriteRenderer>(); }
    /// <summary>
    /// Rotating the up vector by the arrow's rotation gives its pointing direction; the tests treat
    /// x &gt; 0.9 as go-ahead and y &lt; -0.9 as turn.
    /// </summary>
    private static Vector3 arrow(int tile) { return find("base(" + tile + ")").transform.Find("New Sprite (1)").rotation * Vector3.up; }
    private static SplineWalker train(int tile) { return find("trainLocomotor_" + tile).GetComponent<SplineWalker>(); }
    /// <summary>
    /// Takes the first SmoothFollow found and throws if the scene has none.
    /// </summary>
    private static SmoothFollow followCamera() { return UnityEngine.Object.FindObjectsOfType<SmoothFollow>()[0]; }

    [Fact]
    public void menuButtonsLoadTheirScenesAndToggleTheEditorImage()
    {
        track("loop", loop);
        UnityPlayer.start(folder, 0);
        GameObject image = find("GameController").GetComponent<MainMenuController>().trackEditorImage;

        // Two clicks on the same button show the editor image and then hide it again.
        UnityPlayer.click("ButtonViewCreateTrackEditor");
        Assert.True(image.activeSelf);
        UnityPlayer.click("ButtonViewCreateTrackEditor");
        Assert.False(image.activeSelf);
        // This button leaves the menu in place, while the choose-track button changes scene.
        UnityPlayer.click("ButtonCreatePlayMode");
        Assert.Equal("MainMenu", UnityPlayer.currentScene);
        Assert.NotNull(find("ButtonCreatePlayMode"));
        UnityPlayer.click("ButtonPlayGameChooseTheTrack");
        Assert.Equal("CreateGameUsingCreatedTrackAndChoice", UnityPlayer.currentScene);

        // Restarting returns to the main menu with the same folder.
        UnityPlayer.start(folder, 0);
        UnityPlayer.click("ButtonPlayGameManualSetTheTrack");
        Assert.Equal("CreateGameUsingCreatedTrack", UnityPlayer.currentScene);
        frames(2);
        UnityPlayer.click("ButtonMainmenu");
        Assert.Equal("MainMenu", UnityPlayer.currentScene);
        // Back at the menu, the locomotive from the played scene no longer exists.
        Assert.Null(find("trainLocomotor_12"));
    }

    [Fact]
    public void setTrackSceneBuildsThePanelTheTrackAndTheVehicles()
    {
        playSetTrack(loop);

        Assert.Equal("railSwich_3", find("base(13)").GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(find("base(13)").GetComponent<BBOnCreateBaseController>().isEmpty);
        // Tile 0 has no entry in the track string, so it stays empty and gets no rail block.
        Assert.True(find("base(0)").GetComponent<BBOnCreateBaseController>().isEmpty);
        Assert.Equal("base_12", find("railBlock_12").transform.parent.name);
        Assert.Null(find("railBlock_0"));
        GameObject locomotive = find("trainLocomotor_12");
        // A delta of 0 requires the locomotive to sit exactly on the x position of its block's
        // anchor.
        Assert.Equal(find("railBlock_12").transform.Find("trainLocomotorPos").position.x, locomotive.transform.position.x, 0);
        // The loop places a train at slot 12, and two walkers name its locomotive; only the second
        // is marked as the last wagon.
        SplineWalker[] wagons = UnityEngine.Object.FindObjectsOfType<SplineWalker>().Where(w => w.theLocomotor == locomotive).ToArray();
        Assert.Equal(2, wagons.Length);
        Assert.False(wagons[0].isLastVagon);
        Assert.True(wagons[1].isLastVagon);
        GameObject car = find("PlayerCar(Clone)");
        Assert.Equal(find("railBlock_50").transform.Find("Car").position.z, car.transform.position.z);
        Assert.Same(locomotive.transform, followCamera().target);
        Assert.True(train(12).m_updateStationPanel);
    }

    private static byte[] png(int width, int height)
    {
        // Fixed 24-byte array; only the four size bytes are filled in below.
        byte[] bytes = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0 };
        // Width and height go in as two-byte big-endian values at offsets 18 and 22, for example
        // 300 becomes 1 and 44. Only the low 16 bits are kept.
        bytes[18] = (byte)(width >> 8); bytes[19] = (byte)width;
        bytes[22] = (byte)(height >> 8); bytes[23] = (byte)height;
        return bytes;
    }

    [Fact]
    public void choiceSceneListsTheTracksAndBuildsTheChosenOne()
    {
        track("alpha", loop);
        track("beta", "slot(5)#railStraightH");
        // Only beta gets an image file, so the two list entries can be told apart by texture size.
        File.WriteAllBytes(Path.Combine(folder, "RailAndRoad_beta.png"), png(300, 200));
        UnityPlayer.start(folder, 0);
        UnityPlayer.click("ButtonPlayGameChooseTheTrack");
        frames(1);

        Transform list = find("ContentCreatedassetDataRoot").transform;
        Assert.Equal(2, list.childCount);
        Assert.Equal("alpha", list.GetChild(0).Find("TextAssetName").GetComponent<Text>().text);
        // Alpha has no image file, and its entry's texture is 4 pixels wide rather than a loaded
        // picture.
        Assert.Equal(4, list.GetChild(0).Find("ImageTrackType").GetComponent<RawImage>().texture.width);
        Assert.Equal("beta", list.GetChild(1).Find("TextAssetName").GetComponent<Text>().text);
        Texture2D picture = list.GetChild(1).Find("ImageTrackType").GetComponent<RawImage>().texture;
        Assert.Equal(300, picture.width);
        Assert.Equal(200, picture.height);

        UnityPlayer.click("beta");
        // Beta is the second listed entry, so choosing it sets index 1.
        Assert.Equal(1, find("GameController").GetComponent<DemoGameControllerWithChoice>().tracksDataContainer.activeTrackToPlay);
        Assert.Null(find("CanvasTrackChoice"));
        Assert.NotNull(find("ButtonStationPanel"));
        Assert.NotNull(find("railBlock_5"));
        Assert.Null(find("railBlock_12"));

        // The png file stays behind, yet the list shows only the no-data item, so an image without
        // its track file is not listed.
        File.Delete(Path.Combine(folder, "RailAndRoad_alpha"));
        File.Delete(Path.Combine(folder, "RailAndRoad_beta"));
        UnityPlayer.start(folder, 0);
        UnityPlayer.click("ButtonPlayGameChooseTheTrack");
        frames(1);
        list = find("ContentCreatedassetDataRoot").transform;
        Assert.Equal(1, list.childCount);
        Assert.Equal("CreatedAssetsItemNodata(Clone)", list.GetChild(0).name);
    }

    [Fact]
    public void stationPanelButtonHidesAndShowsThePanelWhichThenMissesTheTrainsReports()
    {
        playSetTrack(loop);
        // After 15 frames the train at slot 12 has lit its marker.
        frames(15);
        Assert.True(marker(12).enabled);

        UnityPlayer.click("ButtonStationPanel");
        Assert.Null(find("CameraStationPanel"));
        // While the panel is hidden the train runs on for 30 frames, but on reshowing, marker 12
        // is still lit and 13 is not, unlike the visible-panel run in
        // trainsReportTheirBlocksOnThePanel.
        frames(30);
        UnityPlayer.click("ButtonStationPanel");
        Assert.NotNull(find("CameraStationPanel"));
        Assert.True(marker(12).enabled);
        Assert.False(marker(13).enabled);
    }

    [Fact]
    public void changeCameraCyclesThroughTheVehicles()
    {
        playSetTrack(loop);
        SmoothFollow follow = followCamera();

        UnityPlayer.click("ButtonChangeCamera");
        Assert.Equal("PlayerCar(Clone)", follow.target.name);
        // The car is followed from distance 8 and the locomotive from 40, so a second click
        // returns to the locomotive.
        Assert.Equal(8f, follow.distance);
        UnityPlayer.click("ButtonChangeCamera");
        Assert.Equal("trainLocomotor_12", follow.target.name);
        Assert.Equal(40f, follow.distance);
        frames(100);
        Assert.True(follow.transform.position.y > 5f);
    }

    [Fact]
    public void speedButtonsDriveTheFollowedTrainOnceItHasReported()
    {
        playSetTrack(loop);
        SplineWalker walker = train(12);
        UnityPlayer.click("TrainSpeedUp");
        // A click before the train has run 15 frames still raises the speed to 10.
        Assert.Equal(10f, walker.speed);
        frames(15);

        for (int i = 0; i < 10; i++) UnityPlayer.click("TrainSpeedUp");
        // Ten more clicks bring the speed to 55, with the background sound playing.
        Assert.Equal(55f, walker.speed);
        Assert.True(walker.soundController.backgroundSound.isPlaying);
        // Twelve clicks down end at exactly 0, which stops the sound.
        for (int i = 0; i < 12; i++) UnityPlayer.click("TrainSpeedDown");
        Assert.Equal(0f, walker.speed);
        Assert.False(walker.soundController.backgroundSound.isPlaying);
        // A single click up from 0 does not restart the sound, but a second one does.
        UnityPlayer.click("TrainSpeedUp");
        Assert.False(walker.soundController.backgroundSound.isPlaying);
        UnityPlayer.click("TrainSpeedUp");
        Assert.True(walker.soundController.backgroundSound.isPlaying);
    }

    [Fact]
    public void trainsReportTheirBlocksOnThePanel()
    {
        // Adds a second train at slot 32, whose blocks are marked yellow while the first train's
        // are red.
        playSetTrack(loop.Replace("slot(32)#railStraightH", "slot(32)#railStraightH_train@0@"));
        frames(15);
        Assert.Equal(Color.red, marker(12).color);
        Assert.Equal(Color.yellow, marker(32).color);

        // After 30 more frames each train's marker has moved one block on: 12 to 13 and 32 to 33.
        frames(30);
        Assert.False(marker(12).enabled);
        Assert.True(marker(13).enabled);
        Assert.Equal(Color.red, marker(13).color);
        Assert.False(marker(32).enabled);
        Assert.Equal(Color.yellow, marker(33).color);
    }

    [Fact]
    public void switchFlipsFromThePanelAndBackAndFromTheTrack()
    {
        playChosenTrack(loop);
        BBRotateRailSwitch rotateSwitch = find("railBlock_13").GetComponent<BBRotateRailSwitch>();
        Assert.True(arrow(13).x > 0.9f);

        // Clicking the panel tile or the rail block flips the same switch, and each flip turns the
        // arrow between right and down.
        UnityPlayer.click("base(13)");
        Assert.Equal(BBRotateRailSwitch.SwitchState.GoTurn, rotateSwitch.switchState);
        Assert.True(rotateSwitch.goTurnBranch.activeSelf && !rotateSwitch.goAheadBranch.activeSelf);
        Assert.True(arrow(13).y < -0.9f);
        UnityPlayer.click("base(13)");
        Assert.Equal(BBRotateRailSwitch.SwitchState.GoAhead, rotateSwitch.switchState);
        Assert.True(arrow(13).x > 0.9f);

        UnityPlayer.click("railBlock_13");
        Assert.Equal(BBRotateRailSwitch.SwitchState.GoTurn, rotateSwitch.switchState);
        Assert.True(arrow(13).y < -0.9f);
        UnityPlayer.click("base(13)");
        Assert.Equal(BBRotateRailSwitch.SwitchState.GoAhead, rotateSwitch.switchState);
        Assert.True(arrow(13).x > 0.9f);
    }

    [Fact]
    public void trainsRunThroughASwitchByTheBranchItShows()
    {
        // The extra straight at slot 23 gives the switch's turn branch somewhere to lead.
        playSetTrack(loop + "|slot(23)#railStraightV");
        frames(80);
        // Left going ahead, the train passes x = 35 within 80 frames and lights marker 14.
        Assert.True(train(12).transform.position.x > 35f);
        Assert.True(marker(14).enabled);

        // Starting again rewrites the loop file and rebuilds the scene, so the switch is back to
        // go-ahead before this run flips it.
        playSetTrack(loop + "|slot(23)#railStraightV");
        UnityPlayer.click("railBlock_13");
        Assert.True(arrow(13).y < -0.9f);
        frames(150);
        Vector3 stop = train(12).transform.position;
        // On the turn branch the train ends up at x 30, z -25 (to two decimals), with marker 23
        // lit.
        Assert.Equal(30f, stop.x, 2);
        Assert.Equal(-25f, stop.z, 2);
        Assert.True(marker(23).enabled);
        // Even after the train has stopped there, the panel tile can still turn the switch back to
        // go-ahead.
        UnityPlayer.click("base(13)");
        Assert.Equal(BBRotateRailSwitch.SwitchState.GoAhead, find("railBlock_13").GetComponent<BBRotateRailSwitch>().switchState);
        Assert.True(arrow(13).x > 0.9f);
    }
}
