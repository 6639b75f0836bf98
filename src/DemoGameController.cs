/*
 * Sets up and runs a track demo from saved track data, then handles its buttons and messages.
 * Start reads the chosen track's part list, caches the train marker sprites of the 130 station
 * panel tiles, and starts StartGame. StartGame paints each part's image onto its panel tile,
 * instantiates a matching prefab for every filled tile, records switches, spawns cars, locomotors
 * and wagons, and picks the camera target. The handlers below then drive speed, camera cycling,
 * panel train markers and switch arrows. Panel tile index i is the shared key carried by tile
 * base(i), slot base_i, part railBlock_i and locomotor trainLocomotor_i.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GallaDex.TrackAndTrainFramework; 

namespace GallaDex.TrackAndTrainFramework
{
    public class DemoGameController : MonoBehaviour
    {
        /* this to remove the map on created track */
        public bool removeTilesBasement = false;
        /* THIS TILED TRACK CONTAINER CONTAINS ALL TRACK, CAN REMOVE IF YOU WANT ONLY CONNECTED TRACKS (enabled = false)*/
        public bool removeTrackContainerTiles = false;
        [Header("Manual Example To Set Track To Use")]
        //this is just a index to the track you want to use
        public int trackIdxToUseInGame;
        //point this public to the BB tracks scriptable object, eg: BBLabMasterTrackContainer_V2 menu create
        public BBTracksContainerScriptable tracksDataContainer;
        /// <summary>
        /// carPrefab, trainPrefab and vagonPrefab are instantiated by StartGame, which reads a
        /// SplineWalker from each train and wagon instance.
        /// </summary>
        public GameObject carPrefab;
        public GameObject trainPrefab;
        public GameObject vagonPrefab;
        /// <summary>
        /// StartGame replaces this prefab reference with the instantiated camera, and does so only
        /// when a train or a car is present.
        /// </summary>
        public GameObject MainCameraTrainPrefab;
        public GameObject CameraStationPanel;
        /// <summary>
        /// Replaced in StartGame by its instance at the origin; that instance needs children
        /// base_0, base_1 and so on, one per panel tile, which become the parents of the placed
        /// track parts.
        /// </summary>
        public GameObject CompleteRealBaseTrack;
        /// <summary>
        /// Parent of the panel tiles base(0) to base(129); Start and StartGame look up on each tile
        /// a SpriteRenderer, a BBOnCreateBaseController and children New Sprite (train marker) and
        /// New Sprite (1) (switch arrow).
        /// </summary>
        public GameObject baseStationController;
        /// <summary>
        /// Overwritten in StartGame with the SmoothFollow of the instantiated camera before any
        /// target is set.
        /// </summary>
        public SmoothFollow smoothFollowOnCamera;
        /// <summary>
        /// Index into playerVehicles of the object the camera follows; starts at 0, which
        /// activateTrains targets first.
        /// </summary>
        private int activeCamera;
        /// <summary>
        /// Copied into every non-car SplineWalker's m_updateStationPanel by activateTrains.
        /// </summary>
        public bool updateStationPanel = false;
        /// <summary>
        /// One entry per Player-tagged object, at the same index as in playerVehicles; previousPos
        /// is the panel tile whose train marker is lit for it, -1 while none is.
        /// </summary>
        public struct PlayerVehiclesData
        {
            public string locomotorName;
            public int lastPos;
            public int previousPos;
        }
        /* the status of camera on start or from original tracks data*/
        [Header("x=distance y=height z=rotDamping w=heightDamp")]
        public Vector4 m_playerCarCameraSettings = new Vector4(8.0f, 2.0f, 3.0f, 3.0f);
        /* the number of tiles on the station panel */
        private const int numberOfTilesOnStationPanel = 130;
        /* list of track data information, one entry per track part: "#"-separated, with the panel index between parentheses */
        private List<string> trackData;
        /* storing train informationon station panel */
        private PlayerVehiclesData[] playerVehiclesData;
        /* retrive all player vehicles locomotors */
        public GameObject[] playerVehicles;
        /* the train vehicle locomotor gameObject */
        private GameObject currentActiveLocomotor;
        /* train locomotor camera settings */
        [Header("x=distance y=height z=rotDamping w=heightDamp")]
        public Vector4 m_playerTrainLocomotorCameraSettings = new Vector4(40.0f, 15f, 3.0f, 3.0f);
        /// <summary>
        /// Train marker sprite of each panel tile, indexed by tile number, filled in Start and lit
        /// and coloured by gotTrainChangeRailBlock.
        /// </summary>
        private List<SpriteRenderer> listOfTrainIndicatorOnStationPanel = new List<SpriteRenderer>();
        private List<SpriteRenderer> listOfSwitchIndicatorOnStationPanel = new List<SpriteRenderer>();
        
        /* container to store all swich controller on run-time*/
        public List<CommonStaticData.RotateRailSwitchData> listOfRotateSwitchController = new List<CommonStaticData.RotateRailSwitchData>();
        //TO SET SWITCH ROTATION ON STATION PANEL 
        private Quaternion arrowRotationUp = new Quaternion(0, 0, 0, 1); 
        /// <summary>
        /// About the z axis, right is a quarter turn clockwise, down a half turn and left a quarter
        /// turn counter-clockwise from up, which is the identity.
        /// </summary>
        private Quaternion arrowRotationRight = new Quaternion(0, 0, -0.7f, 0.7f); 
        private Quaternion arrowRotationDown = new Quaternion(0, 0, -1, 0); 
        private Quaternion arrowRotationleft = new Quaternion(0, 0, -0.7f, -0.7f); 
        /// <summary>
        /// Tile index text of the locomotor the camera follows, taken from its name
        /// trainLocomotor_i; gotTrainChangeRailBlock compares against it to choose the red marker
        /// and currentActiveLocomotor.
        /// </summary>
        private string currentCameraIsOnTrainIdx = string.Empty; 
        
        /// <summary>
        /// Starts StartGame last because StartGame and the panel handlers read trackData and the
        /// marker lists filled here.
        /// </summary>
        void Start() {
            // Throws if trackIdxToUseInGame is outside tracksDataList.
            trackData = tracksDataContainer.tracksDataList[trackIdxToUseInGame].TracksData;
            /* create two container to store train and switches at station panel */
            for (int i = 0; i < numberOfTilesOnStationPanel; i++) {
                // Each Find assumes tiles base(0) to base(129) and their two child sprites exist;
                // a missing one makes this line throw.
                listOfTrainIndicatorOnStationPanel.Add(baseStationController.transform.Find("base(" + i + ")").Find("New Sprite").GetComponent<SpriteRenderer>());
                listOfSwitchIndicatorOnStationPanel.Add(baseStationController.transform.Find("base(" + i + ")").Find("New Sprite (1)").GetComponent<SpriteRenderer>());
            }
            StartCoroutine(StartGame());
        }
        /* GUI controller to select statin panel or chage camera test*/
        private void gotButtonClick(GameObject _go) {
            // Dispatches on the clicked object's name; any other name does nothing.
            switch (_go.name) {
                case "ButtonStationPanel":
                    if (CameraStationPanel.activeSelf) {
                        CameraStationPanel.SetActive(false);
                    }
                    else {
                        CameraStationPanel.SetActive(true);
                    }
                    break;
                case "ButtonChangeCamera":
                    changeCamera();
                    break;
                case "ButtonMainmenu":
                    UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
                    break;
            }
        }

        /* GUI controller to increase or decrease speed */
        private void gotClickOnTrainSpeed(GameObject _go) {
            switch (_go.name) {
                case "TrainSpeedUp":
                    // Stays null until gotTrainChangeRailBlock reports the followed train while
                    // the station panel is shown, so until then both speed buttons do nothing.
                    if (currentActiveLocomotor) {
                        // Steps of 5 up to 55: from 50 a press gives 55, and at 55 further presses
                        // are ignored.
                        if (currentActiveLocomotor.GetComponent<SplineWalker>().speed < 55f) {
                            currentActiveLocomotor.GetComponent<SplineWalker>().speed += 5f;
                        }
                        // The background sound starts only above 5, so the first press from 0 (to
                        // 5) stays silent and the second (to 10) turns it on.
                        if (currentActiveLocomotor.GetComponent<SplineWalker>().speed > 5f)
                        {
                            currentActiveLocomotor.GetComponent<SplineWalker>().soundController.setBackgroundSound(true);
                        }
                    }
                    break;
                case "TrainSpeedDown":
                    if (currentActiveLocomotor)
                    {
                        // A negative speed skips the decrement but still reaches the clamp below,
                        // which sets it to 0 and stops the sound.
                        if(currentActiveLocomotor.GetComponent<SplineWalker>().speed>=0) {
                            /* to not restore speed on stop blocks */
                            if(currentActiveLocomotor.GetComponent<SplineWalker>().speed <0){
                                return;
                            }
                            currentActiveLocomotor.GetComponent<SplineWalker>().speed -= 5f;
                        }
                        // Going from 5 to 0, or lower, pins the speed at 0 and stops the
                        // background sound.
                        if (currentActiveLocomotor.GetComponent<SplineWalker>().speed <= 0f)
                        {
                            currentActiveLocomotor.GetComponent<SplineWalker>().speed = 0;
                            currentActiveLocomotor.GetComponent<SplineWalker>().soundController.setBackgroundSound(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the scene in two passes: first the panel tiles from trackData, then, after an
        /// end-of-frame wait, a track prefab for each filled tile plus its vehicles; it ends by
        /// choosing what the camera follows.
        /// </summary>
        IEnumerator StartGame() {
            GameObject _car = null;
            GameObject _train = null;
            GameObject _vagon = null, _vagon2 = null, _vagon3 = null;
            List<GameObject> VehiclesListTrain = new List<GameObject>();
            List<GameObject> VehiclesListWagon = new List<GameObject>();
            List<GameObject> trackPartsList = new List<GameObject>();
            /* a container with all buttons on track station panel to monitor the clicks*/
            OnMouseEventController[] _imageContainer = baseStationController.GetComponentsInChildren<OnMouseEventController>();
            // Rebuilt by name so that entry i is tile base(i); the number of
            // OnMouseEventController children only sets how many tiles are scanned later.
            OnMouseEventController[] newImageContainer = new OnMouseEventController[_imageContainer.Length];
            for (int i = 0; i < _imageContainer.Length; i++) {
                newImageContainer[i] = baseStationController.transform.Find("base(" + i + ")").GetComponent<OnMouseEventController>(); ;
            }
            /* constructing the track on station panel to be usende on run-time */
            for (int _trackPartIndex = 0; _trackPartIndex < trackData.Count; _trackPartIndex++) {
                // Each trackData entry names its panel tile between parentheses and its image in
                // the second '#' field; that image is loaded from Resources/RailAndRoadImages.
                string _index = CommonStaticData.getValueBetweenChar('(', ')', trackData[_trackPartIndex]);
                string[] _dataSegments = trackData[_trackPartIndex].Split('#');
                var testSprite = Resources.Load<Sprite>("RailAndRoadImages/" + _dataSegments[1]);
                var goToModify = baseStationController.transform.Find("base(" + _index + ")");
                goToModify.GetComponent<SpriteRenderer>().sprite = testSprite;
                // Only tiles with isEmpty false get a prefab in the second pass below.
                goToModify.GetComponent<BBOnCreateBaseController>().isEmpty = false;
            }
            
            /* THIS IS THE PARENT THAT CONTAINS TILED TRACKS THAT IS SHOWED ONLY ON STATION MODE ON RUN-TIME*/
            CompleteRealBaseTrack = Instantiate(CompleteRealBaseTrack, new Vector3(0, 0, 0), Quaternion.identity); 
            /* hide all meshes of the tiled track container */
            if (removeTrackContainerTiles) {
                // Runs before any track part is parented into the container, so only the
                // container's own meshes are hidden, not the parts placed later.
                MeshRenderer[] meshInChildren = CompleteRealBaseTrack.GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer child in meshInChildren) {
                    child.enabled = false;
                }
            }
            // The rest of the setup runs at the end of this frame rather than immediately.
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < newImageContainer.Length; i++) {
                 Transform _gridItem = baseStationController.transform.Find("base(" + i + ")");
                 // The tile's sprite name doubles as the prefab path under
                 // Resources/RoadAndTrainPrefabs.
                 if (!_gridItem.GetComponent<BBOnCreateBaseController>().isEmpty) {
                    // Unity names the instance after the prefab plus (Clone); every name test
                    // below reads that name, so they must run before the rename to railBlock_i.
                    GameObject _trackpart = Instantiate(Resources.Load("RoadAndTrainPrefabs/" + _gridItem.GetComponent<SpriteRenderer>().sprite.name)) as GameObject;
                          
                    //lets hide the basement in case you want
                    if (removeTilesBasement) {
                          //if has basement and  to  remove on start
                          Transform _basement = _trackpart.transform.Find("_canRemove");
                          // Prefabs with a _canRemove child lose just that child; otherwise the
                          // root's own MeshRenderer is turned off, which needs one to exist.
                          if (_basement) {
                             _basement.gameObject.SetActive(false);
                          }
                          /* for track created with just a unic model */
                          else {
                             _trackpart.GetComponent<MeshRenderer>().enabled = false;
                         }
                 }
                  /**
                  * if is switch store on control array, no future modification on positions 
                  * valid for editor mode trasnformation & for only visualize stationPanel trasnformation
                  */
                 if (_trackpart.name.Contains("Swich")) {
                     //creating switch controller data
                     CommonStaticData.RotateRailSwitchData _tmpSwitch;
                     // One controller record per switch part, keyed by its panel tile index.
                     _tmpSwitch = new CommonStaticData.RotateRailSwitchData();
                     _tmpSwitch.bBRotateRailSwitchScript = _trackpart.GetComponentInChildren<BBRotateRailSwitch>();
                     // Every switch starts in GoAhead, matching the arrow set just below, so the
                     // first panel click in setRailSwitchOnRunnigMode turns it to GoTurn.
                     _tmpSwitch.switchState = BBRotateRailSwitch.SwitchState.GoAhead;
                     _tmpSwitch.positionIdx = i;
                     listOfRotateSwitchController.Add(_tmpSwitch);
                     //setting visible indicator
                     Transform _swichStationIndicators = newImageContainer[i].transform.Find("New Sprite (1)");
                     // Only tiles holding a switch show the arrow sprite.
                     _swichStationIndicators.GetComponent<SpriteRenderer>().enabled = true;
                     
                            //adaptating the visuals to match to the position 
                            string[] _tmp2 = _trackpart.name.Split('_');
                            // The field after the first '_' is the orientation plus the (Clone)
                            // suffix; for an instance named Swich_3(Clone) it is 3(Clone), turning
                            // the arrow -90 degrees.
                            string _rotationIndex = _tmp2[1];
                            // Rotate is relative, so from an unrotated arrow the results for 0 to
                            // 3 (down, left, up, right) equal the GoAhead arrows set later by
                            // updateSwitchRotaion and setRailSwitchOnRunnigMode; other values
                            // leave the arrow as it is.
                            switch (_rotationIndex) {
                                case "3(Clone)":
                                    _swichStationIndicators.Rotate(Vector3.forward * -90);
                                    break;
                                case "2(Clone)":
                                    break;
                                case "1(Clone)":
                                    _swichStationIndicators.Rotate(Vector3.forward * 90);
                                    break;
                                case "0(Clone)":
                                    _swichStationIndicators.Rotate(Vector3.forward * -180);
                                    break;
                            }
                        }
                            // The full prefab name is kept in idSegment because the wagon count is
                            // read from it after the rename below.
                            bool isTrain = false;
                            string idSegment = string.Empty;
                            if (_trackpart.name.Contains("_train")) {
                                isTrain = true;
                                idSegment = _trackpart.name;
                            }
                            bool isCar = false;
                            // A part whose name contains lowercase car gets a car spawned at its
                            // child named Car.
                            if (_trackpart.name.Contains("car")) {
                                isCar = true;
                            }
                            // Each placed part goes into container slot base_i at zero local
                            // offset, so its placement comes from the container, not the prefab.
                            GameObject _parent = CompleteRealBaseTrack.transform.Find("base_" + i).gameObject;
                            _trackpart.transform.SetParent(_parent.transform);
                            _trackpart.transform.localPosition = new Vector3(0, 0, 0);
                            _trackpart.name = "railBlock_" + i;//respecting spacing caracter data to easy read at trackBuilder
                            trackPartsList.Add(_trackpart);
                            if (isCar) {
                                Transform _gridItemWithMessage = _trackpart.transform.Find("Car");
                                // If several parts carry a car, each spawns one, but _car keeps
                                // only the last, which is the only one the camera code below can
                                // target or activates.
                                _car = Instantiate(carPrefab, _gridItemWithMessage.position, _gridItemWithMessage.rotation);
                            }
                            //train
                            if (isTrain) {
                                /* retriving train locomotors+vagons data */
                                string[] splitTrain = idSegment.Split('@');
                                // The field after the first '@' of the original prefab name picks
                                // how many wagons follow the locomotor: 1, 2 or 3, with 0 or any
                                // other value giving none.
                                string _trainIdentifier = splitTrain[1];
                                // Found by the names just assigned, so this is the same object as
                                // _trackpart.
                                GameObject _trackContentToApplyTrain = CompleteRealBaseTrack.transform.Find("base_" + i + "/railBlock_" + i).gameObject;
                                /* contains vehicles positions */
                                Transform _gridItemTrainLocomotor = _trackContentToApplyTrain.transform.Find("trainLocomotorPos");
                                // Spawn poses come from the part's trainLocomotorPos and
                                // trainVagon_0 to trainVagon_2 children.
                                Transform _gridItemTrainWagon0 = _trackContentToApplyTrain.transform.Find("trainVagon_0");
                                Transform _gridItemTrainWagon1 = _trackContentToApplyTrain.transform.Find("trainVagon_1");
                                Transform _gridItemTrainWagon2 = _trackContentToApplyTrain.transform.Find("trainVagon_2");
                                _train = Instantiate(trainPrefab, _gridItemTrainLocomotor.position, _gridItemTrainLocomotor.rotation); // //respecting spacing caracter data to easy read at trackBuilder
                                // activateTrains, changeCamera and gotTrainChangeRailBlock read
                                // the tile index back from this name with Split('_')[1]; a train
                                // on tile 12 is trainLocomotor_12.
                                _train.name = "trainLocomotor_" + i;
                                VehiclesListTrain.Add(_train);
                                switch (_trainIdentifier) {
                                    case "0":
                                        break;
                                    case "1":
                                        _vagon = Instantiate(vagonPrefab, _gridItemTrainWagon0.position, _gridItemTrainWagon0.rotation);
                                        // Each wagon is tied to its locomotor, and only the wagon
                                        // at the end of the chain gets isLastVagon.
                                        _vagon.GetComponent<SplineWalker>().theLocomotor = _train;
                                        _vagon.GetComponent<SplineWalker>().isLastVagon = true;
                                        VehiclesListWagon.Add(_vagon);
                                        break;
                                    case "2":
                                        _vagon = Instantiate(vagonPrefab, _gridItemTrainWagon0.position, _gridItemTrainWagon0.rotation);
                                        _vagon.GetComponent<SplineWalker>().theLocomotor = _train;
                                        _vagon2 = Instantiate(vagonPrefab, _gridItemTrainWagon1.position, _gridItemTrainWagon1.rotation);
                                        _vagon2.GetComponent<SplineWalker>().theLocomotor = _train;
                                        _vagon2.GetComponent<SplineWalker>().isLastVagon = true;
                                        VehiclesListWagon.Add(_vagon);
                                        VehiclesListWagon.Add(_vagon2);
                                        break;
                                    case "3":
                                        _vagon = Instantiate(vagonPrefab, _gridItemTrainWagon0.position, _gridItemTrainWagon0.rotation);
                                        _vagon.GetComponent<SplineWalker>().theLocomotor = _train;
                                        _vagon2 = Instantiate(vagonPrefab, _gridItemTrainWagon1.position, _gridItemTrainWagon1.rotation);
                                        _vagon2.GetComponent<SplineWalker>().theLocomotor = _train;
                                        _vagon3 = Instantiate(vagonPrefab, _gridItemTrainWagon2.position, _gridItemTrainWagon2.rotation);
                                        _vagon3.GetComponent<SplineWalker>().theLocomotor = _train;
                                        _vagon3.GetComponent<SplineWalker>().isLastVagon = true;
                                        VehiclesListWagon.Add(_vagon);
                                        VehiclesListWagon.Add(_vagon2);
                                        VehiclesListWagon.Add(_vagon3);
                                        break;
                                }
                            }
                        }
                    }
            if (_car != null) {
                _car.SetActive(true);
            }
            /*! not have train on track */
            if (VehiclesListTrain.Count < 1 && _car != null) {
                // With a car but no train, the camera follows the car with the car settings; with
                // neither, no camera is created.
                MainCameraTrainPrefab = Instantiate(MainCameraTrainPrefab);
                smoothFollowOnCamera = MainCameraTrainPrefab.GetComponent<SmoothFollow>();
                smoothFollowOnCamera.target = _car.transform;
                smoothFollowOnCamera.distance = m_playerCarCameraSettings.x;
                smoothFollowOnCamera.height = m_playerCarCameraSettings.y;
                smoothFollowOnCamera.rotationDamping = m_playerCarCameraSettings.z;
                smoothFollowOnCamera.heightDamping = m_playerCarCameraSettings.w;
                
                // Changing camera cycles playerVehicles, which this branch never fills, so the
                // button is hidden when GameObject.Find, which skips inactive objects, finds it.
                GameObject _tmpGo = GameObject.Find("ButtonChangeCamera");
                if (_tmpGo) {
                    _tmpGo.SetActive(false);
                }
            }
            else if (VehiclesListTrain.Count > 0) {
                MainCameraTrainPrefab = Instantiate(MainCameraTrainPrefab);
                for (int i = 0; i < VehiclesListWagon.Count; i++) {
                    VehiclesListWagon[i].SetActive(true);
                }
                // Vehicles are activated before activateTrains because FindGameObjectsWithTag
                // returns active objects only.
                foreach (GameObject t in VehiclesListTrain) {
                    t.SetActive(true);
                }
                // Must be set before activateTrains, which assigns its target and distances.
                smoothFollowOnCamera = MainCameraTrainPrefab.GetComponent<SmoothFollow>();
                activateTrains();
                /* search for messengers on track to update train position on track station panel */
                foreach (GameObject item in trackPartsList) {
                    // Once the trains are active, setYValue is called on every pathNodes inside
                    // the placed parts.
                    pathNodes[] _messengerNodes = item.GetComponentsInChildren<pathNodes>();
                    foreach (pathNodes mnode in _messengerNodes) {
                        mnode.setYValue();
                    }
                }
            }
        }

        ///SET TRAINS TO CAMERA
        private void activateTrains() {
             // Fills playerVehicles and the parallel playerVehiclesData, points the camera at
             // entry 0 and applies car or train settings by whether its name contains Car.
             playerVehicles = GameObject.FindGameObjectsWithTag("Player"); //retrive all trains
             playerVehiclesData = new PlayerVehiclesData[playerVehicles.Length];
                 for (int i = 0; i < playerVehiclesData.Length; i++) {
                     Debug.Log("-> playerVehicles[x].name : " + playerVehicles[i].name);
                     playerVehiclesData[i].locomotorName = playerVehicles[i].name;
                     // -1 means no panel marker is lit yet, so the first rail block message clears
                     // nothing.
                     playerVehiclesData[i].lastPos = -1;
                     playerVehiclesData[i].previousPos = -1;
                 }
          
                 // With no Player-tagged object found, the camera is left without a target.
                 if (playerVehicles.Length > 0) {
                     smoothFollowOnCamera.target = playerVehicles[0].transform;
                     string[] spltActiveCamera;
                     if (!playerVehicles[0].name.Contains("Car")) {
                           // For trainLocomotor_12 this stores 12, making that train the red one
                           // on the panel.
                           spltActiveCamera = playerVehicles[0].transform.name.Split('_');
                           currentCameraIsOnTrainIdx = spltActiveCamera[1];
                     }
                     if (playerVehicles[0].name.Contains("Car")) {
                           smoothFollowOnCamera.distance = m_playerCarCameraSettings.x;
                           smoothFollowOnCamera.height = m_playerCarCameraSettings.y;
                           smoothFollowOnCamera.rotationDamping = m_playerCarCameraSettings.z;
                           smoothFollowOnCamera.heightDamping = m_playerCarCameraSettings.w;
                     } else //its train
                     {
                           smoothFollowOnCamera.distance = m_playerTrainLocomotorCameraSettings.x;
                           smoothFollowOnCamera.height = m_playerTrainLocomotorCameraSettings.y;
                           smoothFollowOnCamera.rotationDamping = m_playerTrainLocomotorCameraSettings.z;
                           smoothFollowOnCamera.heightDamping = m_playerTrainLocomotorCameraSettings.w;
                     }
                     //send the station panel mode status
                     foreach (GameObject item in playerVehicles) {
                         // Only objects whose name lacks Car get the panel flag, and each of them
                         // needs a SplineWalker.
                         if (!item.name.Contains("Car")) {
                             item.GetComponent<SplineWalker>().m_updateStationPanel = updateStationPanel;
                            }
                     }
                 }
            }
        /* camera controller to changing between trains on run-time */
        private void changeCamera() {
                // Cycles through playerVehicles and wraps: with three entries the index goes 0, 1,
                // 2, 0.
                if (activeCamera == (playerVehicles.Length - 1)) {
                    activeCamera = 0;
                }
                else {
                    activeCamera += 1;
                }
                smoothFollowOnCamera.target = playerVehicles[activeCamera].transform;
                // Switching to a car leaves currentCameraIsOnTrainIdx, and so the red panel
                // marker, on the previously followed train.
                if (playerVehicles[activeCamera].name.Contains("Car")) {
                     smoothFollowOnCamera.distance = m_playerCarCameraSettings.x;
                     smoothFollowOnCamera.height = m_playerCarCameraSettings.y;
                     smoothFollowOnCamera.rotationDamping = m_playerCarCameraSettings.z;
                     smoothFollowOnCamera.heightDamping = m_playerCarCameraSettings.w;
                } else //its train
                {
                     string[] spltActiveCamera;
                     spltActiveCamera = playerVehicles[activeCamera].transform.name.Split('_');
                     // The red marker and the speed buttons move to this train at its next rail
                     // block message, not at once.
                     currentCameraIsOnTrainIdx = spltActiveCamera[1];
                     smoothFollowOnCamera.distance = m_playerTrainLocomotorCameraSettings.x;
                     smoothFollowOnCamera.height = m_playerTrainLocomotorCameraSettings.y;
                     smoothFollowOnCamera.rotationDamping = m_playerTrainLocomotorCameraSettings.z;
                     smoothFollowOnCamera.heightDamping = m_playerTrainLocomotorCameraSettings.w;
                 }
        }
        /* messages sent by trains to station panel on run-time to show the train on station panel */
        private void gotTrainChangeRailBlock(string blockId) {
                // Messages arriving while the panel camera is hidden are dropped, so a marker
                // keeps the tile from the last message received while the panel was shown.
                if (CameraStationPanel.activeSelf) {
                    // blockId has the form locomotorName#tileIndex, for example
                    // trainLocomotor_12#40; the index must be numeric and within 0 to 129 or the
                    // lookups below throw.
                    string[] _tmp = blockId.Split('#');
                    string _locomotorName = _tmp[0];
                    int _blockId = int.Parse(_tmp[1]);
                    for (int i = 0; i < playerVehiclesData.Length; i++) {
                        if (playerVehiclesData[i].locomotorName == _locomotorName) {
                            //clear last
                            if (playerVehiclesData[i].previousPos != -1) {
                                listOfTrainIndicatorOnStationPanel[playerVehiclesData[i].previousPos].enabled = false;
                            }
                            playerVehiclesData[i].previousPos = _blockId;
                            listOfTrainIndicatorOnStationPanel[_blockId].enabled = true;
                            string[] _spltTrainIdx = playerVehiclesData[i].locomotorName.Split('_');
                            // Only the followed train turns red, and this branch is what sets
                            // currentActiveLocomotor for the speed buttons; playerVehicles[i]
                            // matches because both arrays share indices.
                            if (_spltTrainIdx[1] == currentCameraIsOnTrainIdx) {
                                listOfTrainIndicatorOnStationPanel[_blockId].color = Color.red;
                                currentActiveLocomotor = playerVehicles[i];
                            }
                            else {
                                // Every other train is shown yellow.
                                listOfTrainIndicatorOnStationPanel[_blockId].color = Color.yellow;
                            }
                            break;
                        }
                    }
                }
            }                           
        /// <summary>
        /// Toggles the switch on panel tile posIdx between GoAhead and GoTurn, turns its arrow,
        /// then drives the track switch through gotRailSwitchButton. The second '_' field of the
        /// tile sprite name is the orientation 0-3. A tile with no stored switch does nothing.
        /// </summary>
        private void setRailSwitchOnRunnigMode(string posIdx, SpriteRenderer switchName) {
                /*retriving switch data to apply rotation*/
                string[] _tmp = switchName.sprite.name.Split('_');
                // The arrow is the clicked tile's New Sprite (1) child, and _tmp[1] from the tile
                // sprite name is the orientation.
                SpriteRenderer spriteRendererOfThis = switchName.transform.Find("New Sprite (1)").GetComponent<SpriteRenderer>();
                for (int i = 0; i < listOfRotateSwitchController.Count; i++) {
                    //search on 
                    if (listOfRotateSwitchController[i].positionIdx == int.Parse(posIdx)) {
                        CommonStaticData.RotateRailSwitchData _tmp3 = listOfRotateSwitchController[i];
                        BBRotateRailSwitch.SwitchState _tmpState = listOfRotateSwitchController[i].switchState;
                        // GoTurn arrows are the GoAhead arrows turned a further quarter turn
                        // clockwise: for orientation 2, GoAhead points up and GoTurn points right.
                        switch (_tmpState) {
                            case BBRotateRailSwitch.SwitchState.GoAhead:
                                _tmp3.switchState = BBRotateRailSwitch.SwitchState.GoTurn;
                                switch (_tmp[1]) {
                                    case "0":
                                        spriteRendererOfThis.transform.rotation = arrowRotationleft; break;
                                    case "1":
                                        spriteRendererOfThis.transform.rotation = arrowRotationUp; break;
                                    case "2":
                                        spriteRendererOfThis.transform.rotation = arrowRotationRight; break;
                                    case "3":
                                        spriteRendererOfThis.transform.rotation = arrowRotationDown; break;
                                }
                                break;
                            case BBRotateRailSwitch.SwitchState.GoTurn:
                                _tmp3.switchState = BBRotateRailSwitch.SwitchState.GoAhead;
                                switch (_tmp[1]) {
                                    case "0":
                                        spriteRendererOfThis.transform.rotation = arrowRotationDown; break;
                                    case "1":
                                        spriteRendererOfThis.transform.rotation = arrowRotationleft; break;
                                    case "2":
                                        spriteRendererOfThis.transform.rotation = arrowRotationUp; break;
                                    case "3":
                                        spriteRendererOfThis.transform.rotation = arrowRotationRight; break;
                                }
                                break;
                        }
                        // Writing _tmp3 back at i is what the next click reads as the current
                        // state.
                        listOfRotateSwitchController[i] = _tmp3;
                        // The Button is looked up under the switch's root object and passed with
                        // true to the switch's own gotRailSwitchButton, after the stored state has
                        // already changed.
                        GameObject _switchEmitter = listOfRotateSwitchController[i].bBRotateRailSwitchScript.transform.root.GetComponentInChildren<Button>().gameObject;
                        listOfRotateSwitchController[i].bBRotateRailSwitchScript.gotRailSwitchButton(_switchEmitter, true);
                        break;
                    }
                }
            }
        //UPDATE SWITCH ROTATION TO MATCH WITH THE MESSAGE SENT 
        private void updateSwitchRotaion(BBRotateRailSwitch.SwitchMessageStruct _mess) {
                /* setting the switch visuals on station panel */
                string[] _tmp1 = _mess.senderGameObject.name.Split('_');
                // The tile index is read after the first '_' of the sender's name, so a sender
                // named railBlock_15 updates tile base(15).
                string _idx = _tmp1[1];
                Transform _tmpTransform = baseStationController.transform.Find("base(" + _idx + ")");
                string[] _tmp2 = _tmpTransform.GetComponent<SpriteRenderer>().sprite.name.Split('_');
                GameObject _swichStationIndicator = _tmpTransform.Find("New Sprite (1)").gameObject;
                // The arrow moves and the message's switchState is stored in listOfRotateSwitchController.
                BBRotateRailSwitch.SwitchState _tmpState = _mess.switchState;
                // Every stored entry for that tile takes the message's state, so a later panel
                // click toggles from the state the track reported.
                for (int i = 0; i < listOfRotateSwitchController.Count; i++) {
                    if (listOfRotateSwitchController[i].positionIdx == int.Parse(_idx)) {
                        CommonStaticData.RotateRailSwitchData _tmp3 = listOfRotateSwitchController[i];
                        _tmp3.switchState = _tmpState;
                        listOfRotateSwitchController[i] = _tmp3;
                    }
                }
                // Same orientation-to-arrow table as setRailSwitchOnRunnigMode; values other than
                // 0 to 3 leave the arrow unchanged.
                switch (_tmpState) {
                    case BBRotateRailSwitch.SwitchState.GoAhead:
                        switch (_tmp2[1]) {
                            case "0":
                                _swichStationIndicator.transform.rotation = arrowRotationDown;
                                break;
                            case "1":
                                _swichStationIndicator.transform.rotation = arrowRotationleft;
                                break;
                            case "2":
                                _swichStationIndicator.transform.rotation = arrowRotationUp;
                                break;
                            case "3":
                                _swichStationIndicator.transform.rotation = arrowRotationRight;
                                break;
                        }
                        break;
                    case BBRotateRailSwitch.SwitchState.GoTurn:
                        switch (_tmp2[1]) {
                            case "0":
                                _swichStationIndicator.transform.rotation = arrowRotationleft;
                                break;
                            case "1":
                                _swichStationIndicator.transform.rotation = arrowRotationUp;
                                break;
                            case "2":
                                _swichStationIndicator.transform.rotation = arrowRotationRight;
                                break;
                            case "3":
                                _swichStationIndicator.transform.rotation = arrowRotationDown;
                                break;
                        }
                        break;
                }
            }
        /// <summary>
        /// Sets only the panel arrow, with the same table as the private overload; unlike it, this
        /// leaves the state stored in listOfRotateSwitchController unchanged, and the next panel
        /// click toggles from that stored state.
        /// </summary>
        public void updateSwitchRotaion(GameObject _switch,BBRotateRailSwitch.SwitchState _state) {
                /* setting the switch visuals on station panel */
                string[] _tmp1 = _switch.name.Split('_');
                string _idx = _tmp1[1];
                Transform _tmpTransform = baseStationController.transform.Find("base(" + _idx + ")");
                string[] _tmp2 = _tmpTransform.GetComponent<SpriteRenderer>().sprite.name.Split('_');
                GameObject _swichStationIndicator = _tmpTransform.Find("New Sprite (1)").gameObject;
                Debug.Log("[][][][][][][][][][][][]][][][][][][]][][][][][][][] updateSwitchRotaion : " + _switch.name+" : "+_state);
                switch (_state) {
                    case BBRotateRailSwitch.SwitchState.GoAhead:
                        switch (_tmp2[1]) {
                            case "0":
                                _swichStationIndicator.transform.rotation = arrowRotationDown;
                                break;
                            case "1":
                                _swichStationIndicator.transform.rotation = arrowRotationleft;
                                break;
                            case "2":
                                _swichStationIndicator.transform.rotation = arrowRotationUp;
                                break;
                            case "3":
                                _swichStationIndicator.transform.rotation = arrowRotationRight;
                                break;
                        }
                        break;
                    case BBRotateRailSwitch.SwitchState.GoTurn:
                        switch (_tmp2[1]) {
                            case "0":
                                _swichStationIndicator.transform.rotation = arrowRotationleft;
                                break;
                            case "1":
                                _swichStationIndicator.transform.rotation = arrowRotationUp;
                                break;
                            case "2":
                                _swichStationIndicator.transform.rotation = arrowRotationRight;
                                break;
                            case "3":
                                _swichStationIndicator.transform.rotation = arrowRotationDown;
                                break;
                        }
                        break;
                }
            }
        /* controller to handle switch rotation */
        private void gotClickOnTrackPartContainer(GameObject _go) {
                // Only tiles whose sprite name contains Swich react; the tile index comes from
                // between the parentheses of the clicked object's name, so base(15) gives 15.
                if (_go.GetComponent<SpriteRenderer>().sprite.name.Contains("Swich")) {
                    string _segmentIdx = CommonStaticData.getValueBetweenChar('(', ')', _go.name);
                    setRailSwitchOnRunnigMode(_segmentIdx, _go.GetComponent<SpriteRenderer>());
                }
            }
        }
}
