/*
 * Handles main-menu buttons by the clicked object's name, loading one of three scenes or toggling
 * the track editor image; names that match no case do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GallaDex.TrackAndTrainFramework{
    public class MainMenuController : MonoBehaviour {

        public GameObject trackEditorImage;

        void Start () {


    }


    public void gotButtonClick( GameObject _go){


        switch(_go.name){

            case "ButtonCreatePlayMode":

             SceneManager.LoadScene ("createTrackScenePlayMode");

            break;
            case "ButtonViewCreateTrackEditor":
                
                    if(trackEditorImage.activeSelf){

                        trackEditorImage.SetActive(false);
                    }
                    else{
                        trackEditorImage.SetActive(true);
                    }

            break;

            case "ButtonPlayGameChooseTheTrack":

                    SceneManager.LoadScene("CreateGameUsingCreatedTrackAndChoice");

            break;
            // This case label ends with a space, so only a button whose name has that trailing
            // space loads this scene.
            case "ButtonPlayGameManualSetTheTrack ":

                    SceneManager.LoadScene("CreateGameUsingCreatedTrack");

            break;
        }
    }   

    }
}
