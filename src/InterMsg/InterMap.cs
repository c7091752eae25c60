using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>The current map and what is on it.</summary>
    public class InterMap
    {
        public string mMap_ID = "", mLastMap_ID = "", mMapFile = "", mName = "";
        public int mMiniMapID, mMaskType, mWeather;
        public bool mRunMonster, mRunPlayer;
        /// <summary>Keyed by the decimal text of the ghost's uint id.</summary>
        public Dictionary<string, InterGhost> mGhosts = new Dictionary<string, InterGhost>();
        public Dictionary<object, InterGhost> mMiniGhosts = new Dictionary<object, InterGhost>();
        public List<object> mConn = new List<object>();
        public List<InterMapSafeArea> mSafeArea = new List<InterMapSafeArea>();
        public List<InterMapMiniNpc> mMiniNpc = new List<InterMapMiniNpc>();
    }
}
