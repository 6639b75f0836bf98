using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// Moves a train or a wagon along the path nodes of the track, at speed units a second.
    /// </summary>
    public class SplineWalker : MonoBehaviour
    {
        public float speed;
        public SoundController soundController;
        /* set on wagons: a wagon runs at its locomotive's speed */
        public GameObject theLocomotor;
        public bool isLastVagon;
        /* a locomotive reports each rail block it enters to the GameController */
        public bool m_updateStationPanel;
        private Transform targetNode;
        private Vector3 direction;
        private string lastReportedBlock = string.Empty;

        /* heads for the nearest node in front */
        void Start() {
            direction = transform.forward;
            float _nearest = float.MaxValue;
            foreach (pathNodes _node in FindObjectsOfType<pathNodes>()) {
                Vector3 _toNode = _node.transform.position - transform.position;
                if (Vector3.Dot(_toNode, direction) > 0f && _toNode.magnitude < _nearest) {
                    _nearest = _toNode.magnitude;
                    targetNode = _node.transform;
                }
            }
            if (soundController) {
                soundController.setBackgroundSound(speed > 5f);
            }
        }

        void Update() {
            if (theLocomotor) {
                speed = theLocomotor.GetComponent<SplineWalker>().speed;
            }
            float _step = speed * Time.deltaTime;
            while (targetNode != null && _step > 0f) {
                Vector3 _toNode = targetNode.position - transform.position;
                float _distance = _toNode.magnitude;
                if (_distance > 0f) {
                    direction = _toNode / _distance;
                    transform.rotation = Quaternion.LookRotation(direction);
                }
                if (_distance > _step) {
                    transform.position = transform.position + direction * _step;
                    _step = 0f;
                }
                else {
                    transform.position = targetNode.position;
                    _step -= _distance;
                    reachNode(targetNode);
                }
            }
        }

        /* goes on in the chain of an active node at this place whose next node lies ahead; where none does, it stops */
        private void reachNode(Transform node) {
            reportRailBlock(node);
            targetNode = null;
            foreach (pathNodes _other in FindObjectsOfType<pathNodes>()) {
                Transform _chain = _other.transform.parent;
                if ((_other.transform.position - node.position).magnitude < 0.01f) {
                    for (int i = 0; i < _chain.childCount - 1; i++) {
                        if (_chain.GetChild(i) == _other.transform && Vector3.Dot(_chain.GetChild(i + 1).position - node.position, direction) > 0f) {
                            targetNode = _chain.GetChild(i + 1);
                            return;
                        }
                    }
                }
            }
        }

        private void reportRailBlock(Transform node) {
            Transform _part = node;
            while (_part != null && !_part.name.StartsWith("railBlock_")) {
                _part = _part.parent;
            }
            if (m_updateStationPanel && _part != null && _part.name != lastReportedBlock) {
                lastReportedBlock = _part.name;
                GameObject.FindWithTag("GameController").SendMessage("gotTrainChangeRailBlock", name + "#" + _part.name.Split('_')[1]);
            }
        }
    }
}
