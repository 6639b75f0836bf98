using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// On the root of a switch part: shows one of its two branches, each holding that way's path nodes.
    /// </summary>
    public class BBRotateRailSwitch : MonoBehaviour
    {
        public enum SwitchState
        {
            GoAhead,
            GoTurn
        }

        public struct SwitchMessageStruct
        {
            public GameObject senderGameObject;
            public SwitchState switchState;
        }

        public SwitchState switchState = SwitchState.GoAhead;
        public GameObject goAheadBranch;
        public GameObject goTurnBranch;

        /* flips the switch; a flip not made from the station panel is sent to the GameController so the panel's arrow follows */
        public void gotRailSwitchButton(GameObject emitter, bool fromStationPanel) {
            if (switchState == SwitchState.GoAhead) {
                switchState = SwitchState.GoTurn;
            }
            else {
                switchState = SwitchState.GoAhead;
            }
            goAheadBranch.SetActive(switchState == SwitchState.GoAhead);
            goTurnBranch.SetActive(switchState == SwitchState.GoTurn);
            if (!fromStationPanel) {
                SwitchMessageStruct _message = new SwitchMessageStruct();
                _message.senderGameObject = gameObject;
                _message.switchState = switchState;
                GameObject.FindWithTag("GameController").SendMessage("updateSwitchRotaion", _message);
            }
        }

        /* a click on the switch on the track */
        void OnMouseDown() {
            gotRailSwitchButton(gameObject, false);
        }
    }
}
