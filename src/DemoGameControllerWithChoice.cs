/*
 * Runs the track-choice demo: the player picks a saved track from a generated list, and the scene
 * then paints the station panel tiles, places the matching rail prefabs under an instance of the
 * base track, and spawns cars, locomotives and wagons on the blocks that carry them. Control
 * passes from Start, which caches the panel's marker renderers and builds the list, to
 * gotLoadAssetButtonClick, which selects the track and starts the StartGame coroutine. StartGame
 * in turn calls activateTrains when trains exist. The follow camera cycles through the
 * Player-tagged vehicles, and the speed buttons act on the train it follows. During play the panel
 * mirrors the layout: locomotive reports light tile markers, and switch toggles from panel clicks
 * or switch messages keep listOfRotateSwitchController and the arrows in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GallaDex.TrackAndTrainFramework{

    public class DemoGameControllerWithChoice : MonoBehaviour {

        /// <summary>
        /// When true, each placed rail hides its "_canRemove" child, or disables its own
        /// MeshRenderer when that child is absent.
        /// </summary>
        public bool removeTilesBasement;
        /// <summary>
        /// When true, every MeshRenderer under the instanced base track is disabled right after the
        /// instance is created.
        /// </summary>
        public bool removeTrackContainerTiles;
        public GameObject ToPlayTrackDataItemPrefab;
        /// <summary>
        /// Supplies tracksDataList; gotLoadAssetButtonClick writes the chosen index into
        /// activeTrackToPlay, which StartGame then reads.
        /// </summary>
        public BBTracksContainerScriptable tracksDataContainer;
        public GameObject carPrefab;
        public GameObject trainPrefab;
        public GameObject vagonPrefab;
        public GameObject MainCameraTrainPrefab;
        public GameObject CameraStationPanel;
        /// <summary>
        /// Starts as a prefab and is replaced by its own instance in StartGame; that instance must
        /// have a child "base_n" for every tile index n that carries a part.
        /// </summary>
        public GameObject CompleteRealBaseTrack;
        /// <summary>
        /// Parent of the panel tiles "base(0)" to "base(139)"; each tile needs a SpriteRenderer, a
        /// BBOnCreateBaseController and an OnMouseEventController, plus the children "New Sprite"
        /// (train marker) and "New Sprite (1)" (switch arrow).
        /// </summary>
        public GameObject baseStationController;
        [HideInInspector]
        public SmoothFollow smoothFollowOnCamera;

        //wayt for scene
        public GameObject CanvasTrackChoice;
        public GameObject GameCanvas;
   
        /// <summary>
        /// Index into playerVehicles of the followed vehicle; the starting value 0 matches the
        /// first target that activateTrains picks.
        /// </summary>
        private int activeCamera = 0;

        /// <summary>
        /// Copied into m_updateStationPanel of every non-car player vehicle by activateTrains.
        /// </summary>
        public bool updateStationPanel;

        /// <summary>
        /// Start appends the names in tracksDataList order, so entry i pairs with tracksDataList[i]
        /// in popolateCreatedAssets.
        /// </summary>
        public List<string> tracksList = new List<string>();

        [Header("x=distance y=height z=rotDamping w=heightDamp")]
        public Vector4 m_playerCarCameraSettings = new Vector4(8f, 2f, 3f, 3f);
        [Header("x=distance y=height z=rotDamping w=heightDamp")]
        public Vector4 m_playerTrainLocomotorCameraSettings = new Vector4(40f, 15f, 3f, 3f);

        /// <summary>
        /// One entry per Player-tagged object, kept at the same index as playerVehicles so
        /// gotTrainChangeRailBlock can map a matching name back to its GameObject.
        /// </summary>
        public struct PlayerVehiclesData{

            public string locomotorName;
            public int lastPos; //cambio di posizione nel caso vi sia un solo treno come target della camera
            /// <summary>
            /// Tile index of the marker currently lit for this locomotive, or -1 before its first
            /// report.
            /// </summary>
            public int previousPos;
        }

        PlayerVehiclesData[] playerVehiclesData;

        public GameObject[] playerVehicles;

        /// <summary>
        /// Entry i is the train marker of tile "base(i)", so a tile index reported to
        /// gotTrainChangeRailBlock indexes it directly.
        /// </summary>
        List<SpriteRenderer> listOfTrainIndicatorOnStationPanel = new List<SpriteRenderer>();
        List<SpriteRenderer> listOfSwitchIndicatorOnStationPanel = new List<SpriteRenderer>();
        /// <summary>
        /// Tiles are named "base(0)" up to "base(139)".
        /// </summary>
        const int numberOfTilesOnStationPanel = 140;

        /// <summary>
        /// One entry per switch rail placed in StartGame, keyed by positionIdx (the tile index);
        /// switchState follows every toggle.
        /// </summary>
        public  List<CommonStaticData.RotateRailSwitchData> listOfRotateSwitchController = new List<CommonStaticData.RotateRailSwitchData>();

        /// <summary>
        /// Absolute arrow rotations about z. Up is the identity and Right is -90°. Down is 180°.
        /// Left, (0,0,-0.7,-0.7), is the negated form of +90° and so turns the arrow the same way.
        /// </summary>
        Quaternion arrowRotationUp = new Quaternion( 0f,0f,0f,1f);
        Quaternion arrowRotationRight = new Quaternion( 0f,0f,-0.7f,0.7f);
        Quaternion arrowRotationDown = new Quaternion( 0f,0f,-1,0); 
        Quaternion arrowRotationleft =  new Quaternion( 0f,0f,-0.7f,-0.7f); 

        /// <summary>
        /// Caches the 140 marker renderers, then lists every track name and builds one choice
        /// button per track; a missing tile or child makes Find return null and the chained call
        /// throw.
        /// </summary>
        void Start(){

            for (int i = 0; i < numberOfTilesOnStationPanel; i++){

                listOfTrainIndicatorOnStationPanel.Add(baseStationController.transform.Find("base(" + i + ")").Find("New Sprite").GetComponent<SpriteRenderer>());
                listOfSwitchIndicatorOnStationPanel.Add(baseStationController.transform.Find("base(" + i + ")").Find("New Sprite (1)").GetComponent<SpriteRenderer>());
            }

            for (int i = 0; i < tracksDataContainer.tracksDataList.Length; i++){

                tracksList.Add(tracksDataContainer.tracksDataList[i].trackname);
            }

            popolateCreatedAssets();
        }


        /// <summary>
        /// Dispatches on the clicked object's name and ignores any other name. "ButtonStationPanel"
        /// flips the panel camera, which also gates gotTrainChangeRailBlock.
        /// </summary>
        void gotButtonClick(GameObject _go){

            switch (_go.name){

                case "ButtonStationPanel":

                    if (CameraStationPanel.activeSelf){

                        CameraStationPanel.SetActive(false);
                    }
                    else{

                        CameraStationPanel.SetActive(true);
                    }

                break;
                case "ButtonChangeCamera":

                    changeCamera();

                break;
                // Leaves this scene for the "MainMenu" scene.
                case "ButtonMainmenu":

                    SceneManager.LoadScene("MainMenu");
                    
                break;
                
            }
        }

        /// <summary>
        /// The locomotive the speed buttons act on; set only in gotTrainChangeRailBlock when the
        /// followed train reports a block, so the buttons do nothing until then.
        /// </summary>
        private GameObject currentActiveLocomotor;

        /// <summary>
        /// Steps speed by 5 within 0 to 55. Up from 0 gives 5 with the sound still off, and a
        /// second press gives 10 and turns it on. From 50 a press reaches 55, and further presses
        /// stop there since 55 is not below 55.
        /// </summary>
        void gotClickOnTrainSpeed(GameObject _go){

            switch(_go.name){

                case "TrainSpeedDown":
                
                    if(currentActiveLocomotor){
                        if (currentActiveLocomotor.GetComponent<SplineWalker>().speed >= 0){

                            currentActiveLocomotor.GetComponent<SplineWalker>().speed -= 5f;
                        }

                        // Down from 5 gives 0, which is clamped and mutes the background sound; a
                        // negative speed skips the subtraction and is raised to 0 the same way.
                        if (currentActiveLocomotor.GetComponent<SplineWalker>().speed <= 0f){

                            currentActiveLocomotor.GetComponent<SplineWalker>().speed = 0;

                            currentActiveLocomotor.GetComponent<SplineWalker>().soundController.setBackgroundSound(false);
                        }
                    }
                break;
                case "TrainSpeedUp":

                    if(currentActiveLocomotor){
                        if (currentActiveLocomotor.GetComponent<SplineWalker>().speed < 55)
                        {

                            currentActiveLocomotor.GetComponent<SplineWalker>().speed += 5f;
                        }

                        if (currentActiveLocomotor.GetComponent<SplineWalker>().speed > 5){

                            currentActiveLocomotor.GetComponent<SplineWalker>().soundController.setBackgroundSound(true);
                        }
                    }
                break;
            }
        }

        /// <summary>
        /// Picks the track whose name equals the button's name, which popolateCreatedAssets set.
        /// With duplicate names the last match wins, and with no match activeTrackToPlay keeps its
        /// old value.
        /// </summary>
        void gotLoadAssetButtonClick(GameObject _go){


            for (int i = 0; i < tracksDataContainer.tracksDataList.Length; i++){


                if (tracksDataContainer.tracksDataList[i].trackname == _go.name){

                    tracksDataContainer.activeTrackToPlay = i;
                }
            }

            // Shows the station panel and the game UI, hides the choice list, then builds the
            // scene over the following frames.
            baseStationController.SetActive(true);
            CanvasTrackChoice.SetActive(false);
            GameCanvas.SetActive(true);
            StartCoroutine(StartGame());

        }

        private List<string> trackData;
        /// <summary>
        /// Coroutine that builds the chosen track. It sets the tile sprites first, then creates the
        /// base track instance, and after one end-of-frame wait places the rail prefabs, vehicles
        /// and camera.
        /// </summary>
        IEnumerator StartGame(){

            // Each entry must hold the tile index in parentheses and the sprite name as its second
            // '#'-separated segment.
            trackData = tracksDataContainer.tracksDataList[tracksDataContainer.activeTrackToPlay].TracksData;

            // PROCESS STATION PANEL STUFF
            //***************************
            for (int i = 0; i < numberOfTilesOnStationPanel; i++)
            {

                listOfTrainIndicatorOnStationPanel.Add(baseStationController.transform.Find("base(" + i + ")").Find("New Sprite").GetComponent<SpriteRenderer>());
                listOfSwitchIndicatorOnStationPanel.Add(baseStationController.transform.Find("base(" + i + ")").Find("New Sprite (1)").GetComponent<SpriteRenderer>());
            }
            //***************************

            GameObject _car = null;
            GameObject _train;
            GameObject _vagon;
            GameObject _vagon2;
            GameObject _vagon3;
            List<GameObject> VehiclesListTrain = new List<GameObject>();
            List<GameObject> VehiclesListWagon = new List<GameObject>();
            List<GameObject> trackPartsList = new List<GameObject>();

            OnMouseEventController[] _imageContainer = baseStationController.GetComponentsInChildren<OnMouseEventController>();

            OnMouseEventController[] newImageContainer = new OnMouseEventController[_imageContainer.Length];

            // Rebuilds the controllers ordered by tile index, so newImageContainer[n] is "base(n)"
            // whatever order GetComponentsInChildren returned them in.
            for (int _c = 0; _c < _imageContainer.Length; _c++)
            {

                newImageContainer[_c] = baseStationController.transform.Find("base(" + _c + ")").GetComponent<OnMouseEventController>();
            }


            for (int i = 0; i < trackData.Count; i++)
            {

                //############################
                string _index = CommonStaticData.getValueBetweenChar('(', ')', trackData[i]);
                // The index is inserted into "base(...)", and segment 1 names the sprite; for
                // example, segment 1 "name" loads "RailAndRoadImages/name".
                string[] _dataSegments = trackData[i].Split('#');
                Sprite _sprite = Resources.Load<Sprite>("RailAndRoadImages/" + _dataSegments[1]);

                Transform _tile = baseStationController.transform.Find("base(" + _index + ")");
                _tile.GetComponent<SpriteRenderer>().sprite = _sprite;
                // Marks the tile as occupied; the placement loop below builds a rail only for
                // tiles whose isEmpty is false.
                _tile.GetComponent<BBOnCreateBaseController>().isEmpty = false;
                //############################
            }

            //####################LAST###################
            CompleteRealBaseTrack = Instantiate(CompleteRealBaseTrack, new Vector3(0, 0, 0), Quaternion.identity);

            if (removeTrackContainerTiles)
            {

                MeshRenderer[] mRend = CompleteRealBaseTrack.GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer mr in mRend)
                {

                    mr.enabled = false;
                    
                }
            }
            

            //##################################################
            yield return new WaitForEndOfFrame();
            //##################################################


            for (int _c = 0; _c < newImageContainer.Length; _c++)
            {

                // Walks tile indices 0 to Length-1 in order; each occupied tile's sprite name must
                // also name a prefab under "RoadAndTrainPrefabs".
                Transform _tile = baseStationController.transform.Find("base(" + _c + ")");
                if (!_tile.GetComponent<BBOnCreateBaseController>().isEmpty)
                {

                    // Instantiate appends "(Clone)" to the prefab name, and the name tests below
                    // see that suffix.
                    GameObject _rail = Instantiate(Resources.Load("RoadAndTrainPrefabs/" + _tile.GetComponent<SpriteRenderer>().sprite.name)) as GameObject;
                    

                    if (removeTilesBasement)
                    {

                            Transform _railToRemove = _rail.transform.Find("_canRemove");
                            if (_railToRemove)
                            {

                                _railToRemove.gameObject.SetActive(false);
                            }
                            else
                            {

                                _rail.GetComponent<MeshRenderer>().enabled = false;
                            }
                                
                    }

                    

                    //check for rail switch.......?
                    if (_rail.name.Contains("Swich"))
                    {

                        // New switches start as GoAhead at this tile's index;
                        // setRailSwitchOnRunnigMode and updateSwitchRotaion look them up by that
                        // index.
                        CommonStaticData.RotateRailSwitchData newData = new CommonStaticData.RotateRailSwitchData();
                        newData.bBRotateRailSwitchScript = _rail.GetComponentInChildren<BBRotateRailSwitch>();
                        newData.switchState = BBRotateRailSwitch.SwitchState.GoAhead;
                        newData.positionIdx = _c;

                        listOfRotateSwitchController.Add(newData);

                        Transform arrowReferment = newImageContainer[_c].transform.Find("New Sprite (1)");
                        
                        // Shows this tile's switch arrow on the panel.
                        arrowReferment.GetComponent<SpriteRenderer>().enabled = true;

                        //rotating arrow
                        string[] _nameSegments = _rail.name.Split('_');

                        // _nameSegments[1] is the text after the first '_' and includes "(Clone)". Rotate
                        // turns the arrow from its current rotation: 3 gives -90°, 2 none, 1 +90°,
                        // 0 -180°. Any other value leaves it unturned.
                        switch (_nameSegments[1])
                        {

                            case "3(Clone)":

                                arrowReferment.Rotate(Vector3.forward * -90);

                                break;
                            case "2(Clone)":

                                break;
                            case "1(Clone)":

                                arrowReferment.Rotate(Vector3.forward * 90);
                                break;
                            case "0(Clone)":

                                arrowReferment.Rotate(Vector3.forward * -180);
                                break;
                        }
                      
                    }
                        

                    // The name is saved here because the block is renamed below, and the '@' wagon
                    // code is read from this saved copy.
                    bool isTrain = false;
                    string _tempName = string.Empty;
                    if (_rail.name.Contains("_train"))
                    {

                        isTrain = true;
                        _tempName = _rail.name;
                    }


                    bool isCar = false;

                    // Case-sensitive: a name containing "car" places a car, while activateTrains
                    // and changeCamera test for "Car".
                    if (_rail.name.Contains("car"))
                    {

                        isCar = true;
                    }

                    // Each block is parented to "base_n" of the base track at zero local offset,
                    // then renamed "railBlock_n" so the train branch can find it by path.
                    GameObject _parent = CompleteRealBaseTrack.transform.Find("base_" + _c).gameObject;
                    _rail.transform.parent = _parent.transform;
                    _rail.transform.localPosition = new Vector3(0, 0, 0);
                    _rail.name = "railBlock_" + _c;
                    

                    

                    // Kept so the blocks can be unparented and have their path heights set once
                    // trains exist.
                    trackPartsList.Add(_rail);

                    if (isCar)
                    {

                        Transform _carPosition = _rail.transform.Find("Car");

                        // Only the last car created stays in _car, and it decides the camera path
                        // below.
                        _car = Instantiate(carPrefab, _carPosition.position, _carPosition.rotation);

                    }

                    if (isTrain)
                    {

                        // The wagon code is the text after the first '@' up to the next '@' or the
                        // end. Since the name ends in "(Clone)", it equals "0" to "3" only when
                        // another '@' follows the digit; any other value places the locomotive
                        // alone.
                        string[] simbolBreaker = _tempName.Split('@');
                        string trainType = simbolBreaker[1];


                        GameObject _railBlock = CompleteRealBaseTrack.transform.Find("base_" + _c + "/railBlock_" + _c).gameObject;
                        Transform _locomotorPosition = _railBlock.transform.Find("trainLocomotorPos");


                        _train = Instantiate(trainPrefab, _locomotorPosition.position, _locomotorPosition.rotation);
                        // The "_n" suffix is the tile index that currentCameraIsOnTrainIdx and
                        // gotTrainChangeRailBlock compare against.
                        _train.name = "trainLocomotor_" + _c;

                        VehiclesListTrain.Add(_train);

                        Transform _vagonPosition = _railBlock.transform.Find("trainVagon_0");
                        Transform _vagonPosition2 = _railBlock.transform.Find("trainVagon_1");
                        Transform _vagonPosition3 = _railBlock.transform.Find("trainVagon_2");

                        // Codes "1" to "3" place that many wagons at trainVagon_0 onward on the
                        // block, each linked to this locomotive, with the final one flagged
                        // isLastVagon; "0" places none.
                        switch (trainType)
                        {

                            case "0":


                                break;
                            case "1":

                                _vagon = Instantiate(vagonPrefab, _vagonPosition.position, _vagonPosition.rotation);

                                _vagon.GetComponent<SplineWalker>().theLocomotor = _train;
                                _vagon.GetComponent<SplineWalker>().isLastVagon = true;
                                VehiclesListWagon.Add(_vagon);
                                break;
                            case "2":


                                _vagon = Instantiate(vagonPrefab, _vagonPosition.position, _vagonPosition.rotation);
                                _vagon.GetComponent<SplineWalker>().theLocomotor = _train;
                                VehiclesListWagon.Add(_vagon);

                                _vagon2 = Instantiate(vagonPrefab, _vagonPosition2.position, _vagonPosition2.rotation);
                                _vagon2.GetComponent<SplineWalker>().theLocomotor = _train;

                                _vagon2.GetComponent<SplineWalker>().isLastVagon = true;
                                VehiclesListWagon.Add(_vagon2);
                                break;
                            case "3":


                                _vagon = Instantiate(vagonPrefab, _vagonPosition.position, _vagonPosition.rotation);
                                _vagon.GetComponent<SplineWalker>().theLocomotor = _train;
                                VehiclesListWagon.Add(_vagon);

                                _vagon2 = Instantiate(vagonPrefab, _vagonPosition2.position, _vagonPosition2.rotation);
                                _vagon2.GetComponent<SplineWalker>().theLocomotor = _train;
                                VehiclesListWagon.Add(_vagon2);

                                _vagon3 = Instantiate(vagonPrefab, _vagonPosition3.position, _vagonPosition3.rotation);
                                _vagon3.GetComponent<SplineWalker>().theLocomotor = _train;
                                _vagon3.GetComponent<SplineWalker>().isLastVagon = true;
                                VehiclesListWagon.Add(_vagon3);
                                break;
                        }
                    }

                }


            }

            if (_car != null)
            {

                _car.SetActive(true);
            }



            // Car-only track: the camera follows the car with the car settings. activateTrains
            // never runs here, so playerVehicles stays unset and the camera button is hidden.
            // GameObject.Find sees only active objects. With neither a car nor a train, no camera
            // is created.
            if (VehiclesListTrain.Count < 1 && _car != null)
            {

                MainCameraTrainPrefab = Instantiate(MainCameraTrainPrefab);
                smoothFollowOnCamera = MainCameraTrainPrefab.GetComponent<SmoothFollow>();
                smoothFollowOnCamera.target = _car.transform;

                smoothFollowOnCamera.distance = m_playerCarCameraSettings.x;
                smoothFollowOnCamera.height = m_playerCarCameraSettings.y;
                smoothFollowOnCamera.rotationDamping = m_playerCarCameraSettings.z;
                smoothFollowOnCamera.heightDamping = m_playerCarCameraSettings.w;

                    GameObject btn = GameObject.Find("ButtonChangeCamera");
                    if(btn){
                        btn.SetActive(false);
                    }

            }
            else if (VehiclesListTrain.Count > 0)
            {


                //tag vehicles : for change camera target ->is easy
                MainCameraTrainPrefab = Instantiate(MainCameraTrainPrefab);


                // Vehicles are activated before activateTrains because FindGameObjectsWithTag
                // returns only active objects.
                for (int _c = 0; _c < VehiclesListWagon.Count; _c++)
                {

                    VehiclesListWagon[_c].SetActive(true);
                }

                foreach (GameObject vtl in VehiclesListTrain)
                {

                    vtl.SetActive(true);
                }
                smoothFollowOnCamera = MainCameraTrainPrefab.GetComponent<SmoothFollow>();

                activateTrains();

                // Blocks leave the base track hierarchy before setYValue runs on their path nodes.
                foreach (GameObject vtl in trackPartsList){

                    vtl.transform.SetParent(null);

                    //try to set global y height from receiving data EXPORTED to use on calculating new height position [**** FOR DEMO BUT IS A WORK_IN_PROGRESS ITEM PURPOSE ****]
                    pathNodes[] allPathNodes = vtl.GetComponentsInChildren<pathNodes>();
                    foreach(pathNodes _pN in allPathNodes){

                        _pN.setYValue();
                    }
                }
            }



        }

        #region[WhitForStartingTheGame]
        /// <summary>
        /// Adds one choice item per track under "ContentCreatedassetDataRoot", or a single no-data
        /// item when there are no tracks.
        /// </summary>
        private void popolateCreatedAssets(){

            List<string> assetName = tracksList;
            if (assetName.Count > 0){


                GameObject _root = GameObject.Find("ContentCreatedassetDataRoot");
                for (int i = 0; i < assetName.Count; i++){

                    GameObject _newItem = Instantiate(ToPlayTrackDataItemPrefab);
                    // Passing false keeps the item's local layout values under the UI parent.
                    _newItem.transform.SetParent(_root.transform, false); //new groung root object

                    _newItem.transform.Find("TextAssetName").GetComponent<UnityEngine.UI.Text>().text = assetName[i];

                    // LoadImage replaces the 4x4 placeholder size with the stored image's size.
                    Texture2D tex = new Texture2D(4, 4);
                    tex.LoadImage(tracksDataContainer.tracksDataList[i].bytes);

                    _newItem.transform.Find("ImageTrackType").GetComponent<UnityEngine.UI.RawImage>().texture = tex;
                        // Renaming the button to the track name is what gotLoadAssetButtonClick
                        // matches on.
                        _newItem.transform.Find("ButtonPlayTrack").GetComponent<UnityEngine.UI.Button>().gameObject.name = assetName[i];

                }
            }
            else{

                GameObject nonePrefab = Resources.Load("CreatedAssetsItemNodata")as GameObject;
                GameObject _root = GameObject.Find("ContentCreatedassetDataRoot");
                GameObject newItem = Instantiate(nonePrefab);

                newItem.transform.SetParent(_root.transform, false); //new groung root object
                // Clears the no-data item's image.
                newItem.transform.Find("ImageTrackType").GetComponent<UnityEngine.UI.Image>().sprite = null;

            }

        }
        #endregion

        /// <summary>
        /// Collects the active Player-tagged objects, resets their panel state, aims the camera at
        /// the first one and copies updateStationPanel into each non-car vehicle.
        /// </summary>
        private void activateTrains()
        {
            playerVehicles = GameObject.FindGameObjectsWithTag("Player");
            playerVehiclesData = new PlayerVehiclesData[playerVehicles.Length];

            for (int _a = 0; _a < playerVehiclesData.Length; _a++){

                playerVehiclesData[_a].locomotorName = playerVehicles[_a].name;
                // Both positions start at -1, meaning no marker is lit yet.
                playerVehiclesData[_a].lastPos = -1;
                playerVehiclesData[_a].previousPos = -1;
            }

            if (playerVehicles.Length > 0)
            {
                smoothFollowOnCamera.target = playerVehicles[0].transform;
                // For a locomotive named "trainLocomotor_7", segment 1 is "7", which marks it as
                // the followed train in gotTrainChangeRailBlock.
                if(!playerVehicles[0].name.Contains("Car")){
                    string[] _tmp_ = playerVehicles[0].transform.name.Split('_');
                     currentCameraIsOnTrainIdx = _tmp_[1];
                }
               
                // Names containing "Car" get the car camera settings; every other object gets the
                // locomotive settings.
                if (playerVehicles[0].name.Contains("Car"))
                {

                    smoothFollowOnCamera.distance = m_playerCarCameraSettings.x;
                    smoothFollowOnCamera.height = m_playerCarCameraSettings.y;
                    smoothFollowOnCamera.rotationDamping = m_playerCarCameraSettings.z;
                    smoothFollowOnCamera.heightDamping = m_playerCarCameraSettings.w;
                }else{

                    smoothFollowOnCamera.distance = m_playerTrainLocomotorCameraSettings.x;
                    smoothFollowOnCamera.height = m_playerTrainLocomotorCameraSettings.y;
                    smoothFollowOnCamera.rotationDamping = m_playerTrainLocomotorCameraSettings.z;
                    smoothFollowOnCamera.heightDamping = m_playerTrainLocomotorCameraSettings.w;
                }

                foreach(GameObject _go in playerVehicles){
                    if(!_go.name.Contains("Car")){
                    _go.GetComponent<SplineWalker>().m_updateStationPanel = updateStationPanel;

                    }
                }
            }

        }

        /// <summary>
        /// Advances activeCamera with wrap-around, e.g. with three vehicles 0→1→2→0, and applies
        /// that vehicle's camera settings; playerVehicles must already have been filled by
        /// activateTrains.
        /// </summary>
        private void changeCamera(){

            if(playerVehicles.Length >0){
                    if(activeCamera == playerVehicles.Length -1){
                                    activeCamera = 0;
                    }else{
                                    activeCamera++;
                    }

                    smoothFollowOnCamera.target = playerVehicles[activeCamera].transform;

                    if(playerVehicles[activeCamera].name.Contains("Car")){

                                    smoothFollowOnCamera.distance = m_playerCarCameraSettings.x;
                                    smoothFollowOnCamera.height = m_playerCarCameraSettings.y;
                                    smoothFollowOnCamera.rotationDamping = m_playerCarCameraSettings.z;
                                    smoothFollowOnCamera.heightDamping = m_playerCarCameraSettings.w;
                    }else{
                        // Only a train updates currentCameraIsOnTrainIdx; after the camera moves
                        // to a car, the last train followed keeps the red marker and the speed
                        // buttons.
                        string[] _tmp_ = playerVehicles[activeCamera].transform.name.Split('_');
                     currentCameraIsOnTrainIdx = _tmp_[1];

                                    smoothFollowOnCamera.distance = m_playerTrainLocomotorCameraSettings.x;
                                    smoothFollowOnCamera.height = m_playerTrainLocomotorCameraSettings.y;
                                    smoothFollowOnCamera.rotationDamping = m_playerTrainLocomotorCameraSettings.z;
                                    smoothFollowOnCamera.heightDamping = m_playerTrainLocomotorCameraSettings.w;
                    }
            }

        }

        /// <summary>
        /// Tile-index suffix of the followed locomotive's name; empty until a train is followed.
        /// </summary>
        private string currentCameraIsOnTrainIdx = string.Empty;

        /// <summary>
        /// UpdateStationButton
        /// </summary>
        /// <param name="blockId"></param>
        void gotTrainChangeRailBlock(string blockId){

            // While the panel camera is hidden, reports are dropped, so markers change only on the
            // next report after the panel is shown again.
            if(!CameraStationPanel.activeSelf){

                return;
            }
            // blockId has the form "locomotorName#tileIndex", e.g. "trainLocomotor_7#42";
            // int.Parse throws when the part after '#' is not a number.
            string[] sTemp = blockId.Split('#');
            string _locomotorName = sTemp[0];

            int positionId = int.Parse(sTemp[1]);
            for( int i = 0; i < playerVehiclesData.Length;i++){

                if(playerVehiclesData[i].locomotorName == _locomotorName){

                    // Turns off the marker lit by this locomotive's previous report before
                    // lighting the new tile.
                    if(playerVehiclesData[i].previousPos != -1){

                        listOfTrainIndicatorOnStationPanel[playerVehiclesData[i].previousPos].enabled = false;
                    }

                    playerVehiclesData[i].previousPos = positionId;
                    listOfTrainIndicatorOnStationPanel[positionId].enabled = true;

                    string[] locoIdx = playerVehiclesData[i].locomotorName.Split('_');

                    // The followed train is drawn red and becomes currentActiveLocomotor; every
                    // other train is drawn yellow.
                    if(locoIdx[1] == currentCameraIsOnTrainIdx ){

                        listOfTrainIndicatorOnStationPanel[positionId].color= Color.red;
                        currentActiveLocomotor = playerVehicles[i];
                    }else{
                        listOfTrainIndicatorOnStationPanel[positionId].color= Color.yellow;
                    }

                    // A name is matched to its first entry only.
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles the switch at tile posIdx between GoAhead and GoTurn, turns the panel arrow to
        /// match and passes the change to the switch's script. switchName is the tile's
        /// SpriteRenderer, and its sprite name holds the orientation after the first '_'.
        /// </summary>
        private void setRailSwitchOnRunnigMode(string posIdx, SpriteRenderer switchName ){

            string[] temp = switchName.sprite.name.Split('_');
            SpriteRenderer ArrowReferment = switchName.transform.Find("New Sprite (1)").GetComponent<SpriteRenderer>();
            for (int i =0; i < listOfRotateSwitchController.Count; i++ ){

                if(listOfRotateSwitchController[i].positionIdx == int.Parse(posIdx)){

                    CommonStaticData.RotateRailSwitchData _newSwitchData = listOfRotateSwitchController[i];
                    // For the same orientation, a GoTurn arrow is the GoAhead arrow turned another
                    // 90° clockwise; for example, orientation 3 shows Right when going ahead and
                    // Down when turning.
                    switch(listOfRotateSwitchController[i].switchState){

                        case BBRotateRailSwitch.SwitchState.GoAhead:

                            _newSwitchData.switchState = BBRotateRailSwitch.SwitchState.GoTurn;
                          
                            switch(temp [1]){

                                case "3":
                                ArrowReferment.transform.rotation = arrowRotationDown;
                                break;
                                case "2":
                                ArrowReferment.transform.rotation = arrowRotationRight;
                                break;
                                case "1":
                                ArrowReferment.transform.rotation = arrowRotationUp;
                                break;
                                case "0":
                                ArrowReferment.transform.rotation = arrowRotationleft;
                                break;
                            }
                            
                        break;
                        case BBRotateRailSwitch.SwitchState.GoTurn:

                            // These GoAhead arrows match the turns StartGame applies to a new
                            // switch, provided the arrow started at the identity rotation.
                            _newSwitchData.switchState = BBRotateRailSwitch.SwitchState.GoAhead;
                            //on sign
                            switch(temp [1]){

                                case "3":
                                ArrowReferment.transform.rotation = arrowRotationRight;
                                break;
                                case "2":
                                ArrowReferment.transform.rotation = arrowRotationUp;
                                break;
                                case "1":
                                ArrowReferment.transform.rotation = arrowRotationleft;
                                break;
                                case "0":
                                ArrowReferment.transform.rotation = arrowRotationDown;
                                break;
                            }
                        break;
                    }

                    // Writes the updated entry back into the list at i.
                    listOfRotateSwitchController[i] = _newSwitchData;
                    // The Button is the first one found under the switch script's root object;
                    // gotRailSwitchButton receives it together with true.
                    GameObject _temp = listOfRotateSwitchController[i].bBRotateRailSwitchScript.transform.root.GetComponentInChildren<UnityEngine.UI.Button>().gameObject;
                    listOfRotateSwitchController[i].bBRotateRailSwitchScript.gotRailSwitchButton(_temp, true);

                        // Only the first switch at this tile is toggled.
                        break;
                }
            }
        }

        /// <summary>
        /// Applies a switch state carried by a message. The tile index is segment 1 of the sender's
        /// name split on '_', so a sender named "x_12" maps to "base(12)". Every stored entry at
        /// that tile takes the new state, and the arrow is set from the same tables as
        /// setRailSwitchOnRunnigMode.
        /// </summary>
        private void updateSwitchRotaion(BBRotateRailSwitch.SwitchMessageStruct _mess){

            string[] sTemp = _mess.senderGameObject.name.Split('_');
            string _realPosition = sTemp[1];
            Transform t = baseStationController.transform.Find("base(" + _realPosition + ")");

            string[] imageTemp = t.GetComponent<SpriteRenderer>().sprite.name.Split('_');
            GameObject ref_switch = t.Find("New Sprite (1)").gameObject;
            for (int i =0; i < listOfRotateSwitchController.Count; i++ ){
                if(listOfRotateSwitchController[i].positionIdx == int.Parse(_realPosition)){
                    CommonStaticData.RotateRailSwitchData _newSwitchData = listOfRotateSwitchController[i];
                    _newSwitchData.switchState = _mess.switchState;
                    listOfRotateSwitchController[i] = _newSwitchData;
                }
            }
                switch(_mess.switchState){

                    case BBRotateRailSwitch.SwitchState.GoTurn:

                        switch(imageTemp[1]){

                            case "3":
                            ref_switch.transform.rotation = arrowRotationDown;
                            break;
                            case "2":
                            ref_switch.transform.rotation = arrowRotationRight;
                            break;
                            case "1":
                            ref_switch.transform.rotation = arrowRotationUp;
                            break;
                            case "0":
                            ref_switch.transform.rotation = arrowRotationleft;
                            break;

                        }

                        break;
                    case BBRotateRailSwitch.SwitchState.GoAhead:
                        switch(imageTemp[1]){

                            case "3":
                            ref_switch.transform.rotation = arrowRotationRight;
                            break;
                            case "2":
                            ref_switch.transform.rotation = arrowRotationUp;
                            break;
                            case "1":
                            ref_switch.transform.rotation = arrowRotationleft;
                            break;
                            case "0":
                            ref_switch.transform.rotation = arrowRotationDown;
                            break;

                        }
                    break;
                }
            }
        
        /// <summary>
        /// Sets only the panel arrow for a given switch state, using the same name rules as the
        /// message overload; listOfRotateSwitchController is left unchanged.
        /// </summary>
        public void updateSwitchRotaion(GameObject _switch, BBRotateRailSwitch.SwitchState _state){

            string[] sTemp = _switch.name.Split('_');
            string _realPosition = sTemp[1];
            Transform t = baseStationController.transform.Find("base(" + _realPosition + ")");

            string[] imageTemp = t.GetComponent<SpriteRenderer>().sprite.name.Split('_');
            GameObject ref_switch = t.Find("New Sprite (1)").gameObject;

            Debug.Log("[][][][][][][][][][][][]][][][][][][]][][][][][][][] updateSwitchRotaion : "+_switch.name+ " : " + _state);
                switch(_state){

                    case BBRotateRailSwitch.SwitchState.GoTurn:

                        switch(imageTemp[1]){

                            case "3":
                            ref_switch.transform.rotation = arrowRotationDown;
                            break;
                            case "2":
                            ref_switch.transform.rotation = arrowRotationRight;
                            break;
                            case "1":
                            ref_switch.transform.rotation = arrowRotationUp;
                            break;
                            case "0":
                            ref_switch.transform.rotation = arrowRotationleft;
                            break;

                        }

                        break;
                    case BBRotateRailSwitch.SwitchState.GoAhead:
                        switch(imageTemp[1]){

                            case "3":
                            ref_switch.transform.rotation = arrowRotationRight;
                            break;
                            case "2":
                            ref_switch.transform.rotation = arrowRotationUp;
                            break;
                            case "1":
                            ref_switch.transform.rotation = arrowRotationleft;
                            break;
                            case "0":
                            ref_switch.transform.rotation = arrowRotationDown;
                            break;

                        }
                    break;
                }



        }


        /// <summary>
        /// A click on a switch tile, detected by "Swich" in its sprite name, toggles that switch;
        /// the tile index comes from the tile's name, e.g. "base(12)" gives "12".
        /// </summary>
        void gotClickOnTrackPartContainer(GameObject _go){

            if(_go.GetComponent<SpriteRenderer>().sprite.name.Contains("Swich")){

                string _clickedPosition = CommonStaticData.getValueBetweenChar('(',')', _go.name);
                
                setRailSwitchOnRunnigMode(_clickedPosition, _go.GetComponent<SpriteRenderer>());
            }
        }

    }
}
