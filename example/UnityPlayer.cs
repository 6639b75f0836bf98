// Plays the Unity player's part, which can't run here: registers the assets, builds each scene when it is
// loaded, runs the frames and delivers the clicks. Scenes and art are not Unity's: the parts are built in
// code on a grid, and every sprite is a blank placeholder.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GallaDex.TrackAndTrainFramework.Example
{
    /// <summary>
    /// All state is static, and start may run again. It unloads the scene, registers the assets
    /// afresh and reloads the tracks.
    /// </summary>
    public static class UnityPlayer
    {
        /* the grid: tile i is column i % 10 and row i / 10, a part cellSize wide in the world */
        public const int columns = 10;
        /// <summary>
        /// This is the world spacing of the base track pieces; station panel tiles use 5.12
        /// instead.
        /// </summary>
        public const float cellSize = 10f;
        /// <summary>
        /// It is set by buildScene on each load, and stays empty until the first load.
        /// </summary>
        public static string currentScene = string.Empty;
        /// <summary>
        /// Only the single-track scene's DemoGameController receives this index.
        /// </summary>
        public static int trackIdxToUseInGame;
        private static BBTracksContainerScriptable tracksContainer;
        private static GameObject trainPrefab, vagonPrefab, carPrefab, cameraPrefab, trackItemPrefab;
        /// <summary>
        /// It keeps buildScene subscribed once across repeated start calls. A second subscription
        /// would build every scene twice.
        /// </summary>
        private static bool listening;

        /// <summary>
        /// Edge points lie half of cellSize from a part's centre, so two neighbouring parts share
        /// an edge point in the world. SplineWalker.reachNode matches nodes within 0.01 there to
        /// pass from one part's chain to the next.
        /// </summary>
        private static readonly Vector3 north = new Vector3(0, 0, 5), south = new Vector3(0, 0, -5), east = new Vector3(5, 0, 0), west = new Vector3(-5, 0, 0);

        /* the palette: sprite RailAndRoadImages/<part> and prefab RoadAndTrainPrefabs/<part> */
        public static readonly List<string> palette = new List<string>();

        /// <summary>
        /// The order matters: the old scene's objects are destroyed first, and the data folder is
        /// set before the tracks are read from it. Assets are registered before the menu scene is
        /// built, since the scenes use the prefabs.
        /// </summary>
        public static void start(string dataFolder, int trackIdx) {
            EngineHost.unloadScene();
            EngineHost.setPersistentDataPath(dataFolder);
            trackIdxToUseInGame = trackIdx;
            registerAssets();
            tracksContainer = loadTracks();
            // UnionWith adds nothing twice when start runs again.
            EngineHost.scenesInBuild.UnionWith(new[] { "MainMenu", "CreateGameUsingCreatedTrack", "CreateGameUsingCreatedTrackAndChoice" });
            if (!listening) {
                SceneManager.sceneLoaded += buildScene;
                listening = true;
            }
            // runFrame ends by calling SceneManager.loadPending, so the first frame finishes this
            // load and the second runs Start on the new behaviours.
            SceneManager.LoadScene("MainMenu");
            EngineHost.runFrame();
            EngineHost.runFrame();
        }

        /* a click on the active object of that name, surrounding spaces aside, then one frame */
        public static bool click(string name) {
            // The first transform whose trimmed name matches is clicked. This lets
            // "ButtonPlayGameManualSetTheTrack " be clicked without its trailing space.
            // OnMouseDown reaches OnMouseEventController or BBRotateRailSwitch on that object.
            foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
                if (t.name.Trim() == name.Trim()) {
                    t.gameObject.SendMessage("OnMouseDown", null);
                    EngineHost.runFrame();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// One TrackData is made for each rail-and-road file. The name is the second '_' field, so
        /// a file "a_Loop_b" gives "Loop". A missing picture gives an empty array, which
        /// Texture2D.LoadImage rejects, so the texture keeps its size.
        /// </summary>
        private static BBTracksContainerScriptable loadTracks() {
            BBTracksContainerScriptable container = ScriptableObject.CreateInstance<BBTracksContainerScriptable>();
            List<BBTracksContainerScriptable.TrackData> tracks = new List<BBTracksContainerScriptable.TrackData>();
            foreach (string fileName in CreatedRoadsAPI.getSingleCreatedRoads(CreatedRoadsAPI.TrackTypeAPI.RailAndRoad)) {
                BBTracksContainerScriptable.TrackData track = new BBTracksContainerScriptable.TrackData();
                track.trackname = fileName.Split('_')[1];
                track.TracksData = CommonStaticData.getStringList(fileName);
                string picture = Path.Combine(Application.persistentDataPath, fileName + ".png");
                track.bytes = File.Exists(picture) ? File.ReadAllBytes(picture) : new byte[0];
                tracks.Add(track);
            }
            container.tracksDataList = tracks.ToArray();
            return container;
        }

        /// <summary>
        /// Passing false to SetParent keeps local values, so localPosition is relative to the
        /// parent. A null parent leaves a root object.
        /// </summary>
        private static GameObject make(string name, Transform parent, Vector3 localPosition) {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// On a click, the GameController receives this message together with the button's own game
        /// object.
        /// </summary>
        private static GameObject button(string name, Transform parent, string message) {
            GameObject go = make(name, parent, Vector3.zero);
            go.AddComponent<Button>();
            go.AddComponent<OnMouseEventController>().message = message;
            return go;
        }

        /* a chain of path nodes, walked in order */
        private static GameObject chain(Transform part, string name, Vector3 from, Vector3 middle, Vector3 to) {
            // The nodes are children node0 to node2, and a walker goes from a node to the next
            // sibling. The creation order is therefore the walking order.
            GameObject path = make(name, part, Vector3.zero);
            Vector3[] points = { from, middle, to };
            for (int i = 0; i < points.Length; i++) {
                make("node" + i, path.transform, points[i]).AddComponent<pathNodes>();
            }
            return path;
        }

        /* a rail between two edges, with a chain each way; a curve bends around their corner */
        private static GameObject rail(string name, Vector3 from, Vector3 to) {
            GameObject part = new GameObject(name);
            // For a straight rail the ends cancel and middle is the centre. For north and east,
            // (5, 0, 5) times 0.2929 gives about (1.46, 0, 1.46), the 45-degree point on a
            // radius-5 arc around the corner (5, 0, 5).
            Vector3 middle = (from + to) * 0.2929f;
            chain(part.transform, "path0", from, middle, to);
            // The reverse chain lets a walker enter from either edge. reachNode takes the chain
            // whose next node lies ahead.
            chain(part.transform, "path1", to, middle, from);
            return part;
        }

        private static void addPart(GameObject prefab) {
            // Palette order follows registerAssets: six rails, four switches, four train starts,
            // then road_car.
            palette.Add(prefab.name);
            // The sprite is a blank 4 by 4 texture that carries the part's name; Program.show
            // prints that name.
            Sprite sprite = new Sprite();
            sprite.name = prefab.name;
            sprite.texture = new Texture2D(4, 4);
            sprite.texture.name = prefab.name;
            // Both the sprite and the prefab are registered under the part name, so one saved part
            // name finds both. Registration also takes the prefab out of the scene.
            EngineHost.registerResource("RailAndRoadImages/" + prefab.name, sprite);
            EngineHost.registerResource("RoadAndTrainPrefabs/" + prefab.name, prefab);
        }

        private static void registerAssets() {
            // Clearing stops repeated start calls from listing each part twice.
            palette.Clear();
            addPart(rail("railStraightH", west, east));
            addPart(rail("railStraightV", south, north));
            addPart(rail("railCurveNE", north, east));
            addPart(rail("railCurveES", east, south));
            addPart(rail("railCurveSW", south, west));
            addPart(rail("railCurveWN", west, north));
            /* switch k: entry, ahead and turn edges, as the station panel's arrows show them */
            Vector3[,] switches = { { north, south, west }, { east, west, north }, { south, north, east }, { west, east, south } };
            for (int k = 0; k < 4; k++) {
                GameObject part = new GameObject("railSwich_" + k);
                part.AddComponent<Button>();
                BBRotateRailSwitch rotateSwitch = part.AddComponent<BBRotateRailSwitch>();
                rotateSwitch.goAheadBranch = chain(part.transform, "goAhead", switches[k, 0], Vector3.zero, switches[k, 1]);
                // The turn branch bends with the same 0.2929 rule as a curved rail.
                rotateSwitch.goTurnBranch = chain(part.transform, "goTurn", switches[k, 0], (switches[k, 0] + switches[k, 2]) * 0.2929f, switches[k, 2]);
                // This matches the switch's starting state, GoAhead. gotRailSwitchButton then
                // toggles both branches together.
                rotateSwitch.goTurnBranch.SetActive(false);
                addPart(part);
            }
            for (int n = 0; n < 4; n++) {
                GameObject part = rail("railStraightH_train@" + n + "@", west, east);
                // The locomotive start sits at x = 3 and the wagons at 1, -1 and -3. A y rotation
                // of 90 makes each face +x.
                make("trainLocomotorPos", part.transform, new Vector3(3, 0, 0)).transform.rotation = Quaternion.Euler(0, 90, 0);
                for (int v = 0; v < 3; v++) {
                    make("trainVagon_" + v, part.transform, new Vector3(1 - 2 * v, 0, 0)).transform.rotation = Quaternion.Euler(0, 90, 0);
                }
                addPart(part);
            }
            GameObject road = new GameObject("road_car");
            make("Car", road.transform, Vector3.zero).transform.rotation = Quaternion.Euler(0, 90, 0);
            addPart(road);

            // The speed of 10 is above the 5 that SplineWalker.Start checks, so the background
            // sound starts playing.
            trainPrefab = new GameObject("trainLocomotor");
            trainPrefab.tag = "Player";
            SoundController sound = trainPrefab.AddComponent<SoundController>();
            sound.backgroundSound = trainPrefab.AddComponent<AudioSource>();
            SplineWalker walker = trainPrefab.AddComponent<SplineWalker>();
            walker.speed = 10f;
            walker.soundController = sound;
            vagonPrefab = new GameObject("trainVagon");
            // A wagon's own speed stays 0; it copies its locomotive's speed each Update once
            // theLocomotor is set.
            vagonPrefab.AddComponent<SplineWalker>();
            carPrefab = new GameObject("PlayerCar");
            carPrefab.tag = "Player";
            cameraPrefab = new GameObject("MainCameraTrain");
            cameraPrefab.AddComponent<SmoothFollow>();
            // Vehicle prefabs are inactive and outside the scene, so runFrame never starts or
            // updates the prefabs themselves.
            foreach (GameObject vehicle in new[] { trainPrefab, vagonPrefab, carPrefab }) {
                vehicle.SetActive(false);
                EngineHost.makeAsset(vehicle);
            }
            EngineHost.makeAsset(cameraPrefab);

            // Program.show reads this item's Text and RawImage. Its button sends
            // gotLoadAssetButtonClick.
            trackItemPrefab = new GameObject("TrackDataItem");
            make("TextAssetName", trackItemPrefab.transform, Vector3.zero).AddComponent<Text>();
            make("ImageTrackType", trackItemPrefab.transform, Vector3.zero).AddComponent<RawImage>();
            button("ButtonPlayTrack", trackItemPrefab.transform, "gotLoadAssetButtonClick");
            EngineHost.makeAsset(trackItemPrefab);
            // This no-data item has an Image but no Text, which Program.show prints as "none
            // saved".
            GameObject noData = new GameObject("CreatedAssetsItemNodata");
            make("ImageTrackType", noData.transform, Vector3.zero).AddComponent<Image>();
            EngineHost.registerResource("CreatedAssetsItemNodata", noData);
        }

        /// <summary>
        /// This runs on every scene load. The GameController tag is what OnMouseEventController,
        /// BBRotateRailSwitch and SplineWalker look up to send their messages.
        /// </summary>
        private static void buildScene(string sceneName) {
            currentScene = sceneName;
            GameObject controller = new GameObject("GameController");
            controller.tag = "GameController";
            if (sceneName == "MainMenu") {
                MainMenuController menu = controller.AddComponent<MainMenuController>();
                menu.trackEditorImage = new GameObject("TrackEditorImage");
                menu.trackEditorImage.SetActive(false);
                foreach (string name in new[] { "ButtonCreatePlayMode", "ButtonViewCreateTrackEditor", "ButtonPlayGameChooseTheTrack", "ButtonPlayGameManualSetTheTrack " }) {
                    // The menu buttons are root objects, with no parent.
                    button(name, null, "gotButtonClick");
                }
                return;
            }
            // 130 tiles are 13 rows of 10 for the single-track scene; any other name gets 140 and
            // the choice controller.
            int tiles = sceneName == "CreateGameUsingCreatedTrack" ? 130 : 140;
            GameObject panelCamera = new GameObject("CameraStationPanel");
            GameObject panel = new GameObject("StationPanel");
            GameObject baseTrack = new GameObject("CompleteRealBaseTrack");
            for (int i = 0; i < tiles; i++) {
                // Integer division picks the row. For example, tile 37 is column 7, row 3: panel
                // (35.84, -15.36, 0) and base (70, 0, -30).
                GameObject tile = make("base(" + i + ")", panel.transform, new Vector3(i % columns * 5.12f, -(i / columns) * 5.12f, 0));
                tile.AddComponent<SpriteRenderer>();
                tile.AddComponent<BBOnCreateBaseController>();
                tile.AddComponent<OnMouseEventController>().message = "gotClickOnTrackPartContainer";
                // The marker and the arrow start hidden. Program.show finds them by these names.
                make("New Sprite", tile.transform, Vector3.zero).AddComponent<SpriteRenderer>().enabled = false;
                make("New Sprite (1)", tile.transform, Vector3.zero).AddComponent<SpriteRenderer>().enabled = false;
                make("base_" + i, baseTrack.transform, new Vector3(i % columns * cellSize, 0, -(i / columns) * cellSize)).AddComponent<MeshRenderer>();
            }
            // The base track and its children are taken out of the scene, so they are not updated;
            // they reach the controller as CompleteRealBaseTrack.
            EngineHost.makeAsset(baseTrack);
            GameObject gameCanvas = new GameObject("GameCanvas");
            foreach (string name in new[] { "ButtonStationPanel", "ButtonChangeCamera", "ButtonMainmenu" }) {
                button(name, gameCanvas.transform, "gotButtonClick");
            }
            button("TrainSpeedUp", gameCanvas.transform, "gotClickOnTrainSpeed");
            // Both speed buttons send one message; the receiver tells them apart by the button
            // object it is given.
            button("TrainSpeedDown", gameCanvas.transform, "gotClickOnTrainSpeed");
            if (tiles == 130) {
                DemoGameController game = controller.AddComponent<DemoGameController>();
                game.trackIdxToUseInGame = trackIdxToUseInGame;
                game.tracksDataContainer = tracksContainer;
                game.carPrefab = carPrefab;
                game.trainPrefab = trainPrefab;
                game.vagonPrefab = vagonPrefab;
                game.MainCameraTrainPrefab = cameraPrefab;
                game.CameraStationPanel = panelCamera;
                game.CompleteRealBaseTrack = baseTrack;
                game.baseStationController = panel;
                game.updateStationPanel = true;
                return;
            }
            DemoGameControllerWithChoice choice = controller.AddComponent<DemoGameControllerWithChoice>();
            choice.ToPlayTrackDataItemPrefab = trackItemPrefab;
            choice.tracksDataContainer = tracksContainer;
            choice.carPrefab = carPrefab;
            choice.trainPrefab = trainPrefab;
            choice.vagonPrefab = vagonPrefab;
            choice.MainCameraTrainPrefab = cameraPrefab;
            choice.CameraStationPanel = panelCamera;
            choice.CompleteRealBaseTrack = baseTrack;
            choice.baseStationController = panel;
            choice.updateStationPanel = true;
            choice.CanvasTrackChoice = new GameObject("CanvasTrackChoice");
            // Program.show lists this root's children as the saved tracks.
            make("ContentCreatedassetDataRoot", choice.CanvasTrackChoice.transform, Vector3.zero);
            choice.GameCanvas = gameCanvas;
            // In the choice scene the game canvas and the panel start hidden; in the single-track
            // scene they start active.
            gameCanvas.SetActive(false);
            panel.SetActive(false);
        }
    }
}
