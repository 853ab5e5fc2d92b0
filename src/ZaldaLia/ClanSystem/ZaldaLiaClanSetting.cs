/*
 * Editable asset holding the clan client's tunables. Each serialized field starts from the
 * matching constant, so a new asset matches the defaults until it is changed in the Inspector. The
 * getters give read-only access at runtime.
 */
using UnityEngine;
using ZaldaLia.ClanSystem.Constants;

namespace ZaldaLia.ClanSystem
{
    public class ZaldaLiaClanSetting : ScriptableObject
    {
        [SerializeField]
        private string mServerBaseAdress = ClanConstants.kServerBaseAddress;
        [SerializeField]
        private int mSearchCount = ClanConstants.kSearchCount;
        [SerializeField]
        private int mTimeOut = ClanConstants.kTimeOutSeconds;
        [SerializeField]
        private int mExpiryDuration = ClanConstants.kMessageExpirySeconds;
        /// <summary>
        /// No constant backs this flag, so a newly created asset starts out expecting uncompressed
        /// responses.
        /// </summary>
        [SerializeField]
        private bool mIsServerResponseCompressed = false;

        public string ServerBaseAdress { get { return mServerBaseAdress; } }

        public int SearchCount { get { return mSearchCount; } }

        public int TimeOut { get { return mTimeOut; } }

        public int ExpiryDuration { get { return mExpiryDuration; } }

        public bool IsServerResponseCompressed { get { return mIsServerResponseCompressed; } }
    }
}
