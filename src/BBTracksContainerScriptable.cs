using System;
using System.Collections.Generic;
using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// The saved tracks that the play scenes can build, and the one chosen to play.
    /// </summary>
    public class BBTracksContainerScriptable : ScriptableObject
    {
        [Serializable]
        public class TrackData
        {
            public string trackname;
            /* the saved lines, such as "slot(37)#part" */
            public List<string> TracksData;
            /* the track's PNG picture */
            public byte[] bytes;
        }

        public TrackData[] tracksDataList;
        public int activeTrackToPlay;
    }
}
