/*
 * Decodes one incoming server message and applies it to the client's state. ParseMsg reads a short
 * message ID from mMsg, and a switch on that ID reads the remaining fields in wire order.
 * Depending on the ID, it updates the main character, the map and its ghost table, the guild list,
 * group members, chat history or the delayed-message queue, and then usually passes a payload to
 * dispatchMsg. Many IDs are handed to dedicated netNotify/netRes methods that read the rest of
 * mMsg themselves. Code that touches mMap.mGhosts, mDelayMsg, skills, items or map lists does so
 * under a lock on that collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.Sockets;
using InterMessageLib;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace InterMsg
{
    public partial class InterClient
    { 



        /// <summary>
        /// Consumes exactly one message from mMsg and stores its ID in mLastCommand at the end.
        /// Each case must read the fields in the order the sender writes them, because every
        /// readInt, readShort, readUnsignedInt or readString call takes the next value. Adding,
        /// removing or reordering a read shifts every field after it. An ID with no matching case
        /// reads nothing past the ID.
        /// </summary>
        private void ParseMsg()
        {
            // The ID is the first value of every message. All reads in the cases below continue
            // from the position just after it.
            int MsgID = this.mMsg.readShort();
            // These locals are declared once at the top because every case of the switch shares
            // one scope, and several cases reuse param, i, num, g and tempGuild.
            Dictionary<object, object> param;
            int result;
            int i, j, size, num;
            uint id;
            InterGuild g = null;
            String namePre, namePro;
            InterChar ic;
            string resname;
            Dictionary<string, object> paramres;
            uint ghostid;
            int skill_no;
            int skill_level;
            int skill_exp;
            int skill_param;
            int skill_isactive;
            int skill_power_add;
            InterGuild tempGuild;
            string nameguild;
            InterGhost ghost;
            
            switch (MsgID)
            {
                // The payload is a single int passed straight to dispatchMsg, with no stored
                // state.
                case 12289:
                    this.dispatchMsg(MsgID, mMsg.readInt());
                    break;
                case 16167:
                    // The session string is kept in mSessionID before it is dispatched, so later
                    // code can read it from the field.
                    this.mSessionID = readString(mMsg);
                    this.dispatchMsg(MsgID, mSessionID);
                    break;
                case 12353:
                    result = mMsg.readInt();
                    // Only a result of exactly 100 starts the timing state. It stamps startdt,
                    // records mPingTick from getcurtime, raises mPingWatchDog by one and sends a
                    // message built for ID 15120. Any other result is only dispatched.
                    if (result == 100)
                    {
                        this.startdt = DateTime.Now.ToLocalTime();
                        mPingTick = getcurtime();
                        mPingWatchDog++;
                        // The case for 15121 sets mPingWatchDog back to 0. Together with the
                        // increment above, this counter goes up by one for each send and returns
                        // to zero when that reply arrives.
                        this.SendMsg(this.BuildBA(15120));


                    }
                    this.dispatchMsg(MsgID, result);
                    break;
                case 12305:
                    // mCharListChinaLimit is read before the character count, and its arrival time
                    // is stamped with getcurtime.
                    mCharListChinaLimit = mMsg.readInt();
                    mCharListChinaLimitTick = getcurtime();

                    size = mMsg.readInt();
                    // The list is emptied before refilling, so it holds only the characters from
                    // this message. A size of 0 leaves it empty, and 0 is still dispatched.
                    mCharList.RemoveRange(0, mCharList.Count);
                    for (i = 0; i < size; i++)
                    {
                        // Each entry is four ints (level, job, gender, online) followed by the
                        // name string, in that order.
                        ic = new InterChar();
                        ic.mLevel = mMsg.readInt();
                        ic.mJob = mMsg.readInt();
                        ic.mGender = mMsg.readInt();
                        ic.mOnline = mMsg.readInt();
                        ic.mName = readString(mMsg);

                        mCharList.Add(ic);
                    }

                    this.dispatchMsg(MsgID, size);
                    break;
                case 12321:
                    result = mMsg.readInt();
                    resname = readString(mMsg);
                    // This overwrites the creation time on mMainCharacter, so mMainCharacter must
                    // already exist when this ID arrives.
                    mMainCharacter.mCreatTime = mMsg.readUnsignedInt();

                    // The payload uses a string-keyed dictionary, unlike most cases here, which
                    // use Dictionary<object, object>.
                    paramres = new Dictionary<string, object>();
                    paramres.Add("result", result);
                    paramres.Add("resname", resname);
                    this.dispatchMsg(MsgID, paramres);
                    break;
                case 12337:
                    this.dispatchMsg(MsgID, mMsg.readInt());
                    break;
                case 12291:
                    // Fills the main character from one fixed sequence of fields. The ID is also
                    // copied into mTempSrcId.
                    mMainCharacter.mName = readString(mMsg);
                    mMainCharacter.mID = mMsg.readUnsignedInt();

                    mTempSrcId = mMainCharacter.mID;

                    mMainCharacter.mX = mMsg.readInt();
                    mMainCharacter.mY = mMsg.readInt();
                    mMainCharacter.mDir = mMsg.readInt();
                    mMainCharacter.mCloth = mMsg.readInt();
                    mMainCharacter.mWeapon = mMsg.readInt();
                    mMainCharacter.mHair = mMsg.readInt();
                    mMainCharacter.mWing = mMsg.readInt();
                    mMainCharacter.mExperience = mMsg.readUnsignedInt();
                    mMainCharacter.mLevel = mMsg.readInt();
                    mMainCharacter.mHp = mMsg.readInt();
                    mMainCharacter.mMaxHp = mMsg.readInt();
                    mMainCharacter.mMp = mMsg.readInt();
                    mMainCharacter.mMaxMp = mMsg.readInt();
                    mMainCharacter.mBurden = mMsg.readInt();
                    mMainCharacter.mJob = mMsg.readInt();
                    mMainCharacter.mGender = mMsg.readInt();
                    mMainCharacter.mTeXiao = mMsg.readInt();
                    mMainCharacter.mEquipEffect = mMsg.readInt();
                    mMainCharacter.mVcoinAccu = mMsg.readInt();
                    mMainCharacter.mVip = mMsg.readInt();
                    mMainCharacter.mVipDraw = mMsg.readInt();
                    mMainCharacter.timelevel = mMsg.readInt();
                    mMainCharacter.yuanshenlevel = mMsg.readInt();
                    mMainCharacter.mRemainTimeTipEquipt = mMsg.readInt();
                    // The ghost gender and job start out equal to the character's own gender and
                    // job. mType is set to 999 on the main character only.
                    mMainCharacter.mGhostGender = mMainCharacter.mGender;
                    mMainCharacter.mGhostJob = mMainCharacter.mJob;
                    mMainCharacter.mType = 999;

                    mMainCharacterName = mMainCharacter.mName;

                    // mLoadtime and mCreatTime are read after all the attributes above. Their
                    // position in the stream is fixed by this order.
                    mMainCharacter.mLoadtime = mMsg.readInt();
                    mMainCharacter.mCreatTime = mMsg.readUnsignedInt();

                    lock (this.mMap.mGhosts)
                    {
                        // The main character is stored in mGhosts under its ID string only if no
                        // entry already has that key. An existing entry for the same ID stays, and
                        // later ghost updates for this ID then change that object, not
                        // mMainCharacter.
                        if (!this.mMap.mGhosts.ContainsKey(mMainCharacter.mID.ToString()))
                        {
                            this.mMap.mGhosts[mMainCharacter.mID.ToString()] = this.mMainCharacter;
                        }
                    }

                    this.dispatchMsg(MsgID, mMainCharacter);
                    break;
                case 16137:
                    // Replaces the main character's derived stats in wire order. mMaxBurden and
                    // mBurden are read after mMaxMp here, unlike the order in the 12291 case.
                    mMainCharacter.mMaxHp = mMsg.readInt();
                    mMainCharacter.mMaxMp = mMsg.readInt();
                    mMainCharacter.mMaxBurden = mMsg.readInt();
                    mMainCharacter.mBurden = mMsg.readInt();
                    mMainCharacter.mMaxLoad = mMsg.readInt();
                    mMainCharacter.mLoad = mMsg.readInt();
                    mMainCharacter.mMaxBrawn = mMsg.readInt();
                    mMainCharacter.mBrawn = mMsg.readInt();
                    mMainCharacter.mMaxAC = mMsg.readInt();
                    mMainCharacter.mAC = mMsg.readInt();
                    mMainCharacter.mMaxMAC = mMsg.readInt();
                    mMainCharacter.mMAC = mMsg.readInt();
                    mMainCharacter.mMaxDC = mMsg.readInt();
                    mMainCharacter.mDC = mMsg.readInt();
                    mMainCharacter.mMaxMC = mMsg.readInt();
                    mMainCharacter.mMC = mMsg.readInt();
                    mMainCharacter.mMaxSC = mMsg.readInt();
                    mMainCharacter.mSC = mMsg.readInt();
                    mMainCharacter.mAccuracy = mMsg.readInt();
                    mMainCharacter.mDodge = mMsg.readInt();
                    mMainCharacter.mCritRate = mMsg.readInt();
                    mMainCharacter.mLuckyValue = mMsg.readInt();
                    mMainCharacter.mVip = mMsg.readInt();
                    mMainCharacter.mAngerMax = mMsg.readInt();
                    mMainCharacter.mShenshi = mMsg.readInt();
                    mMainCharacter.mZhenqi = mMsg.readInt();

                    // The payload keeps the old and new mAllce values. For example, a stored value
                    // of 100 and a read value of 120 give oldAllce 100 and newAllce 120.
                    param = new Dictionary<object, object>();
                    param.Add("oldAllce", mMainCharacter.mAllce);
                    mMainCharacter.mAllce = mMsg.readInt();
                    param.Add("newAllce", mMainCharacter.mAllce);

                    this.dispatchMsg(MsgID, param);
                    break;
                case 16290:
                    // The first int selects the layout of the rest of the message. Values below
                    // 100000 carry the full rebirth data of the main character. Values of 100000
                    // or more encode a reborn level for one entity as the value minus 100000,
                    // followed by that entity's ID.
                    i = mMsg.readInt();

                    if (i < 100000)
                    {
                        mMainCharacter.mRebornLevel = i;
                        mMainCharacter.mRebornPropsPoint = mMsg.readInt();
                        mMainCharacter.mDCReb = mMsg.readInt();
                        mMainCharacter.mMCReb = mMsg.readInt();
                        mMainCharacter.mSCReb = mMsg.readInt();
                        mMainCharacter.mACReb = mMsg.readInt();
                        mMainCharacter.mMACReb = mMsg.readInt();
                        mMainCharacter.mAccuracyReb = mMsg.readInt();
                        mMainCharacter.mDodgeReb = mMsg.readInt();
                        mMainCharacter.mHPMAXReb = mMsg.readInt();
                        mMainCharacter.mMPMAXReb = mMsg.readInt();

                        mMainCharacter.mRebornSuccessProb = mMsg.readInt();
                        mMainCharacter.mGiftRebornTimes = mMsg.readInt();
                        mMainCharacter.mRemainRebornTimes = mMsg.readInt();
                        mMainCharacter.mRebornNeedGameMoney = mMsg.readInt();
                        mMainCharacter.mRebornNeedVCoin = mMsg.readInt();

                        mMainCharacter.mNeedLevel = mMsg.readInt();
                        mMainCharacter.mDownLevel = mMsg.readInt();
                        mMainCharacter.mAddAttrPoint = mMsg.readInt();

                        mMainCharacter.IncrDCPoint = mMsg.readInt();
                        mMainCharacter.IncrMCPoint = mMsg.readInt();
                        mMainCharacter.IncrSCPoint = mMsg.readInt();
                        mMainCharacter.IncrACPoint = mMsg.readInt();
                        mMainCharacter.IncrMACPoint = mMsg.readInt();
                        mMainCharacter.IncrHPMAXPoint = mMsg.readInt();
                        mMainCharacter.IncrMPMAXPoint = mMsg.readInt();
                        mMainCharacter.IncrAccuracyPoint = mMsg.readInt();
                        mMainCharacter.IncrDodgePoint = mMsg.readInt();

                        // The full-data form is dispatched with a null payload, so handlers read
                        // the new values from mMainCharacter.
                        this.dispatchMsg(MsgID, null);
                    }
                    else
                    {
                        // With the offset form, 100003 gives reborn level 3. An ID of 0 means the
                        // main character, and that path does not dispatch.
                        ghostid = mMsg.readUnsignedInt();
                        if (ghostid == 0)
                        {
                            if (mMainCharacter != null)
                            {
                                mMainCharacter.mRebornLevel = i - 100000;
                            }
                        }
                        else
                        {
                            lock (this.mMap.mGhosts)
                            {
                                // A nonzero ID updates only a ghost already in mGhosts, and only
                                // then is the ID dispatched. An unknown ID is read and dropped.
                                if ((this.mMap.mGhosts != null) && (this.mMap.mGhosts.ContainsKey(ghostid.ToString())))
                                {
                                    this.mMap.mGhosts[ghostid.ToString()].mRebornLevel = i - 100000;
                                    this.dispatchMsg(MsgID, ghostid);
                                }
                            }
                        }
                    }

                    break;
                case 16333:
                    // These three fields are also read at the end of the 12291 case. This ID
                    // refreshes them alone, without dispatching.
                    mMainCharacter.timelevel = mMsg.readInt();
                    mMainCharacter.yuanshenlevel = mMsg.readInt();
                    mMainCharacter.mRemainTimeTipEquipt = mMsg.readInt();
                    break;
                case 16128:
                    // Delayed entries queued for the previous map are discarded before the new
                    // map's fields are applied.
                    lock (this.mDelayMsg)
                    {
                        this.mDelayMsg.RemoveRange(0, this.mDelayMsg.Count);
                    }

                    this.mMap.mMap_ID = readString(mMsg);
                    this.mMainCharacter.mX = mMsg.readInt();
                    this.mMainCharacter.mY = mMsg.readInt();
                    this.mMainCharacter.mDir = mMsg.readInt();
                    this.mMap.mMiniMapID = mMsg.readInt();
                    this.mMap.mMapFile = readString(mMsg);
                    this.mMap.mName = readString(mMsg);
                    // This flags int is read before mMaskType and mWeather but is tested only
                    // after them. Bit 0x01 sets mRunMonster and bit 0x02 sets mRunPlayer. For
                    // example, 3 sets both, 2 sets only mRunPlayer, and 0 clears both.
                    i = mMsg.readInt();
                    this.mMap.mMaskType = mMsg.readInt();
                    this.mMap.mWeather = mMsg.readInt();
                    if ((i & 0x01) != 0)
                    {
                        mMap.mRunMonster = true;
                    }
                    else
                    {
                        mMap.mRunMonster = false;
                    }

                    if ((i & 0x02) != 0)
                    {
                        mMap.mRunPlayer = true;
                    }
                    else
                    {
                        mMap.mRunPlayer = false;
                    }

                    // The map's connection, safe-area, mini-NPC and mini-ghost collections are
                    // replaced with empty ones. The 16168, 16169 and 16228 cases then append to
                    // these lists for the new map.
                    mMap.mConn = new List<object>();
                    mMap.mSafeArea = new List<InterMapSafeArea>();
                    mMap.mMiniNpc = new List<InterMapMiniNpc>();

                    mMap.mMiniGhosts = new Dictionary<object, InterGhost>();

                    this.dispatchMsg(MsgID, mMap);
                    break;
                case 16129:
                    netNotifyMapMeet(mMsg);
                    break;
                case 16130:
                    // The current map ID becomes mLastMap_ID before it is cleared. The main
                    // character's position is reset to 0,0.
                    mMap.mLastMap_ID = mMap.mMap_ID;
                    mMap.mMap_ID = "";
                    mMainCharacter.mX = 0;
                    mMainCharacter.mY = 0;
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16131:
                    id = mMsg.readUnsignedInt();
                    // The ID is dispatched before the ghost is removed, so the entry is still in
                    // mGhosts while dispatchMsg runs.
                    this.dispatchMsg(MsgID, id);
                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(id.ToString()))
                        {
                            this.mMap.mGhosts.Remove(id.ToString());
                        }
                    }

                    break;
                case 12546:
                    // Each chat case builds a dictionary with the sender fields, the message and a
                    // type constant from PromptString, appends it to mChatHistroy, and dispatches
                    // it.
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("name", readString(mMsg));
                    param.Add("msg", readString(mMsg));
                    param.Add("type", PromptString.cChatMap);
                    this.mChatHistroy.Add(param);
                    this.dispatchMsg(MsgID, param);
                    // History is trimmed after dispatch by removing the oldest entry once the
                    // count exceeds 300. Each chat case adds one entry, so the list goes from 300
                    // to 301 during dispatch and back to 300 afterwards.
                    if (this.mChatHistroy.Count > 300)
                    {
                        this.mChatHistroy.RemoveRange(0, 1);
                    }
                    break;
                case 12626:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    // This layout reads vipflag before the name, while the 12562 case reads the
                    // name first. Each ID has its own field order.
                    param.Add("vipflag", mMsg.readInt());
                    param.Add("name", readString(mMsg));

                    param.Add("msg", readString(mMsg));
                    param.Add("type", PromptString.cChatHorn);
                    this.mChatHistroy.Add(param);
                    this.dispatchMsg(MsgID, param);
                    if (this.mChatHistroy.Count > 300)
                    {
                        this.mChatHistroy.RemoveRange(0, 1);
                    }
                    break;
                case 16208:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("vipflag", mMsg.readInt());
                    param.Add("name", readString(mMsg));

                    param.Add("msg", readString(mMsg));
                    param.Add("type", PromptString.cChatWorld);
                    // The check int comes after the message text and is stored with the entry.
                    param.Add("check", mMsg.readInt());
                    this.mChatHistroy.Add(param);
                    this.dispatchMsg(MsgID, param);

                    if (this.mChatHistroy.Count > 300)
                    {
                        this.mChatHistroy.RemoveRange(0, 1);
                    }
                    break;
                case 12562:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("name", readString(mMsg));
                    param.Add("vipflag", mMsg.readInt());
                    param.Add("msg", readString(mMsg));
                    param.Add("type", PromptString.cChatPrivate);
                    this.mChatHistroy.Add(param);
                    this.dispatchMsg(MsgID, param);
                    if (this.mChatHistroy.Count > 300)
                    {
                        this.mChatHistroy.RemoveRange(0, 1);
                    }
                    break;
                case 12578:
                    param = new Dictionary<object, object>();
                    // The sender ID is not part of this message, so this entry has no srcid key.
                    param.Add("name", readString(mMsg));
                    param.Add("vipflag", mMsg.readInt());
                    param.Add("msg", readString(mMsg));
                    param.Add("type", PromptString.cChatGuild);
                    this.mChatHistroy.Add(param);
                    this.dispatchMsg(MsgID, param);
                    if (this.mChatHistroy.Count > 300)
                    {
                        this.mChatHistroy.RemoveRange(0, 1);
                    }
                    break;
                case 12834:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("dir", mMsg.readInt());
                    // Only the facing direction changes. A ghost not present in mGhosts is left
                    // absent, but the payload is still dispatched.
                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(param["srcid"].ToString()))
                        {
                            this.mMap.mGhosts[param["srcid"].ToString()].mDir = (int)param["dir"];
                        }
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 12802:
                    param = new Dictionary<object, object>();
                    // The fields arrive as x, direction, ID, y. The keys in param are named by
                    // meaning, so handlers do not depend on the wire order.
                    param.Add("newx", mMsg.readInt());
                    param.Add("dir", mMsg.readInt());
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("newy", mMsg.readInt());
                    // This fifth int is read and discarded so that the stream moves past it.
                    mMsg.readInt();
                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(param["srcid"].ToString()))
                        {
                            this.mMap.mGhosts[param["srcid"].ToString()].mDir = (int)param["dir"];

                            this.mMap.mGhosts[param["srcid"].ToString()].mX = (int)param["newx"];
                            this.mMap.mGhosts[param["srcid"].ToString()].mY = (int)param["newy"];
                        }
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16149:
                    param = new Dictionary<object, object>();
                    // The same position update as 12802, with the ID first and no trailing int.
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("newx", mMsg.readInt());
                    param.Add("newy", mMsg.readInt());
                    param.Add("dir", mMsg.readInt());
                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(param["srcid"].ToString()))
                        {
                            this.mMap.mGhosts[param["srcid"].ToString()].mDir = (int)param["dir"];
                            this.mMap.mGhosts[param["srcid"].ToString()].mX = (int)param["newx"];
                            this.mMap.mGhosts[param["srcid"].ToString()].mY = (int)param["newy"];
                        }
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 12801:
                    // A step counter that is zero or more is recorded in mMoveStepRes. A negative
                    // value leaves the last recorded step unchanged.
                    i = mMsg.readInt();

                    if (i >= 0)
                    {
                        mMoveStepRes = i;
                    }

                    param = new Dictionary<object, object>();
                    param.Add("dir", mMsg.readInt());
                    param.Add("newy", mMsg.readInt());
                    param.Add("newx", mMsg.readInt());

                    // The main character's direction and position always take the server values,
                    // whether or not the payload is dispatched below.
                    mMainCharacter.mDir = (int)param["dir"];
                    mMainCharacter.mX = (int)param["newx"];
                    mMainCharacter.mY = (int)param["newy"];

                    // The payload is dispatched under ID 12817, not 12801, and only when the step
                    // counters match. For example, if mMoveStep is 5, a reply of 5 dispatches with
                    // moveStep 5 and a reply of 3 dispatches nothing. A reply of -1 dispatches
                    // with srcid only if mMoveStepRes already equals 5.
                    if (mMoveStep == mMoveStepRes)
                    {
                        if (i < 0)
                        {
                            param.Add("srcid", mMainCharacter.mID);
                        }
                        else
                        {
                            param.Add("moveStep", i);
                        }
                        this.dispatchMsg(12817, param);
                    }
                    break;
                case 12817:
                    param = new Dictionary<object, object>();
                    param.Add("newx", mMsg.readInt());
                    // The step counter is the second field here, between x and direction. As in
                    // 12801, only non-negative values are recorded.
                    i = mMsg.readInt();

                    if (i >= 0)
                    {
                        mMoveStepRes = i;
                    }

                    param.Add("dir", mMsg.readInt());
                    param.Add("newy", mMsg.readInt());

                    mMainCharacter.mDir = (int)param["dir"];
                    mMainCharacter.mX = (int)param["newx"];
                    mMainCharacter.mY = (int)param["newy"];
                    // Unlike 12801, this case always dispatches and always includes moveStep.
                    // srcid is added only when the counters match and the step is negative.
                    param.Add("moveStep", i);
                    if (mMoveStep == mMoveStepRes && i < 0)
                    {
                        param.Add("srcid", mMainCharacter.mID);
                    }
                    this.dispatchMsg(MsgID, param);

                    break;

                case 12818:
                    param = new Dictionary<object, object>();
                    // A third position layout: x, ID, y, direction. The ghost is updated just as
                    // in 16149.
                    param.Add("newx", mMsg.readInt());
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("newy", mMsg.readInt());
                    param.Add("dir", mMsg.readInt());
                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(param["srcid"].ToString()))
                        {
                            this.mMap.mGhosts[param["srcid"].ToString()].mDir = (int)param["dir"];
                            this.mMap.mGhosts[param["srcid"].ToString()].mX = (int)param["newx"];
                            this.mMap.mGhosts[param["srcid"].ToString()].mY = (int)param["newy"];
                        }
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 13313:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("flags", mMsg.readInt());
                    param.Add("param", mMsg.readInt());
                    param.Add("title", readString(mMsg));
                    param.Add("msg", readString(mMsg));
                    this.dispatchMsg(MsgID, param);
                    break;
                case 13314:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("windowid", mMsg.readInt());
                    param.Add("talkid", mMsg.readInt());
                    param.Add("msg", readString(mMsg));
                    this.dispatchMsg(MsgID, param);
                    break;
                case 12992:
                    param = new Dictionary<object, object>();
                    param.Add("name", readString(mMsg));
                    this.dispatchMsg(MsgID, param);
                    break;

                case 13492:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("time", mMsg.readInt());
                    param.Add("title", readString(mMsg));
                    param.Add("msg", readString(mMsg));
                    this.dispatchMsg(MsgID, param);
                    break;
                case 12850:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("param", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16132:
                    param = new Dictionary<object, object>();
                    // msgid is stored in the payload because this entry goes to mDelayMsg instead
                    // of to dispatchMsg, and the queue holds entries from more than one ID.
                    param.Add("msgid", MsgID);
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("newhp", mMsg.readInt());
                    param.Add("change", mMsg.readInt());
                    param.Add("ttdelay", mMsg.readInt());
                    param.Add("attacker", mMsg.readInt());

                    // tttime is the current getcurtime value plus ttdelay. For example, a time of
                    // 1000 and a delay of 250 give 1250. This is computed from values already
                    // read, so reading flags after it leaves the wire order unchanged.
                    param.Add("tttime", (int)(getcurtime() + (int)param["ttdelay"]));
                    param.Add("flags", mMsg.readInt());

                    // The entry is queued under the mDelayMsg lock. 16128 clears this queue and
                    // 16162 removes entries by srcid, and both also take this lock.
                    lock (this.mDelayMsg)
                    {
                        this.mDelayMsg.Add(param);
                    }

                    break;
                case 16133:
                    param = new Dictionary<object, object>();
                    param.Add("msgid", MsgID);
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("ttdelay", mMsg.readInt());
                    // Besides queuing, the delay is dispatched as text under ID 1, before tttime
                    // is added.
                    this.dispatchMsg(1, "ttdelay:" + param["ttdelay"].ToString());
                    param.Add("tttime", (int)(getcurtime() + (int)param["ttdelay"]));
                    param.Add("remainAliveTimes", mMsg.readInt());
                    param.Add("specialDead", mMsg.readInt());
                    param.Add("attacker", mMsg.readInt());

                    lock (this.mDelayMsg)
                    {
                        this.mDelayMsg.Add(param);
                    }
                    break;
                case 16282:
                    this.dispatchMsg(MsgID, mMsg.readInt());
                    break;
                case 16134:
                    netNotifyItemChange(mMsg);
                    break;
                case 16139:
                    netNotifyConsignItemChange(mMsg);
                    break;
                case 16135:
                    netNotifyPlayerChange(mMsg);
                    break;
                case 16398:
                    netNotyfyInfoAvatarChange(mMsg);
                    break;
                case 16402:
                    netNotifyItemChangePackage(mMsg);
                    break;
                case 16403:
                    notifyGemStonePosDefData(mMsg);
                    break;
                case 16404:
                    notifyGemStonePosChange(mMsg);
                    break;
                case 16215:
                    // Ensures a ghost exists for the ID before applying its name prefix and
                    // suffix, creating an empty InterGhost if needed.
                    ghost = null;
                    id = mMsg.readUnsignedInt();
                    namePre = readString(mMsg);
                    namePro = readString(mMsg);
                    lock (this.mMap.mGhosts)
                    {
                        if (!this.mMap.mGhosts.ContainsKey(id.ToString()))
                        {
                            this.mMap.mGhosts[id.ToString()] = new InterGhost();
                        }

                        if (this.mMap.mGhosts.ContainsKey(id.ToString()))
                        {
                            ghost = this.mMap.mGhosts[id.ToString()];
                            ghost.mNamePre = namePre;
                            // A prefix containing "##icon##" sets mIconAdd to 1, and the marker is
                            // removed from the stored prefix. For example, "##icon##Lord" becomes
                            // "Lord". A prefix without the marker leaves mIconAdd unchanged.
                            if (ghost.mNamePre.IndexOf("##icon##") >= 0)
                            {
                                ghost.mIconAdd = 1;
                                ghost.mNamePre = ghost.mNamePre.Replace("##icon##", "");
                            }
                            ghost.mNamePro = namePro;
                            this.dispatchMsg(MsgID, id);
                        }
                    }
                    break;
                case 16136:
                    // All six skill fields are read before the lock is taken, so the stream
                    // position does not depend on whether the skill is already known.
                    skill_no = mMsg.readInt();
                    skill_level = mMsg.readInt();
                    skill_exp = mMsg.readInt();
                    skill_param = mMsg.readInt();
                    skill_isactive = mMsg.readInt();
                    skill_power_add = mMsg.readInt();

                    lock (this.mMainCharacter.mSkills)
                    {
                        // A known skill number updates the existing InterSkill in place. An
                        // unknown one gets a new InterSkill stored under that number.
                        if (this.mMainCharacter.mSkills.ContainsKey(skill_no))
                        {
                            InterSkill skill = (InterSkill)this.mMainCharacter.mSkills[skill_no];
                            skill.mLevel = skill_level;
                            skill.mExp = skill_exp;
                            skill.mParam1 = skill_param;
                            skill.misactive = skill_isactive;
                            skill.power_add = skill_power_add;
                        }
                        else
                        {
                            InterSkill skill = new InterSkill();
                            skill.mTypeID = skill_no;
                            skill.mLevel = skill_level;
                            skill.mExp = skill_exp;
                            skill.mParam1 = skill_param;
                            skill.misactive = skill_isactive;
                            skill.power_add = skill_power_add;
                            this.mMainCharacter.mSkills[skill_no] = skill;
                        }

                        // Skill number 0 ends with the whole skill table replaced by an empty
                        // dictionary, after the entry was written to the old table.
                        if (skill_no == 0)
                        {
                            this.mMainCharacter.mSkills = new Dictionary<object, object>();
                        }
                    }
                    param = new Dictionary<object, object>();
                    param.Add("skill_isactive", skill_isactive);
                    param.Add("skill_type", skill_no);
                    this.dispatchMsg(MsgID, param);
                    break;
                case 12882:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("skill_type", mMsg.readInt());
                    // The skill name is made from the type, so type 7 gives "skill7".
                    param.Add("skill_name", "skill" + param["skill_type"]);
                    param.Add("paramX", mMsg.readInt());
                    param.Add("paramY", mMsg.readInt());
                    param.Add("paramID", mMsg.readUnsignedInt());
                    param.Add("resID", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 13329:
                    List<InterGoods> goodsList = new List<InterGoods>();
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("msg", readString(mMsg));
                    param.Add("page", mMsg.readInt());
                    param.Add("num", mMsg.readInt());
                    // The loop count comes from the num field already stored in param. Each item
                    // is seven ints in the order shown.
                    for (i = 0; i < (int)param["num"]; i++)
                    {
                        InterGoods goods = new InterGoods();
                        goods.pos = mMsg.readInt();
                        goods.good_id = mMsg.readInt();
                        goods.type_id = mMsg.readInt();
                        goods.number = mMsg.readInt();
                        goods.price_type = mMsg.readInt();
                        goods.price = mMsg.readInt();
                        goods.oldprice = mMsg.readInt();
                        goodsList.Add(goods);
                    }

                    param.Add("data", goodsList);
                    // The same goods list is attached to the ghost for srcid if one exists, and
                    // also to mVcoinShopNpc when srcid equals mVcoinShopNpcID. Both then refer to
                    // one list instance.
                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(param["srcid"].ToString()))
                        {
                            this.mMap.mGhosts[param["srcid"].ToString()].mNpcGoodPage = (int)param["page"];
                            this.mMap.mGhosts[param["srcid"].ToString()].mNpcGoods = (List<InterGoods>)param["data"];
                        }
                    }
                    if (this.mVcoinShopNpcID == (uint)param["srcid"])
                    {
                        this.mVcoinShopNpc.mNpcGoodPage = (int)param["page"];
                        this.mVcoinShopNpc.mNpcGoods = (List<InterGoods>)param["data"];
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16144:
                    // The six balances are stored on the character first. The six change amounts
                    // that follow go only into the payload, and their key order differs from the
                    // balance order.
                    this.mMainCharacter.mGameMoney = mMsg.readInt();
                    this.mMainCharacter.mGameMoneyBind = mMsg.readInt();
                    this.mMainCharacter.mVCoin = mMsg.readInt();
                    this.mMainCharacter.mVCoinBind = mMsg.readInt();
                    this.mMainCharacter.mConsignGameMoney = mMsg.readInt();
                    this.mMainCharacter.mConsignVcoin = mMsg.readInt();
                    param = new Dictionary<object, object>();
                    param.Add("gm_change", mMsg.readInt());
                    param.Add("vc_change", mMsg.readInt());
                    param.Add("gmb_change", mMsg.readInt());
                    param.Add("vcb_change", mMsg.readInt());
                    param.Add("consign_gm_change", mMsg.readInt());
                    param.Add("consign_vc_change", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 13361:
                    param = new Dictionary<object, object>();
                    param.Add("npcid", mMsg.readUnsignedInt());
                    param.Add("result", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16145:
                    param = new Dictionary<object, object>();
                    param.Add("id", mMsg.readUnsignedInt());
                    param.Add("hp", mMsg.readInt());
                    param.Add("mp", mMsg.readInt());
                    param.Add("flag", mMsg.readInt());
                    // Negative hp or mp values are raised to 0 before use. For example, -15
                    // becomes 0.
                    if ((int)param["hp"] < 0)
                    {
                        param["hp"] = 0;
                    }

                    if ((int)param["mp"] < 0)
                    {
                        param["mp"] = 0;
                    }

                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(param["id"].ToString()))
                        {
                            // hp_change is computed only for the main character's ID, before the
                            // stored hp is overwritten. For example, a stored mHp of 80 and a new
                            // hp of 50 give -30. The mHp used is mMainCharacter's, and the
                            // assignment below writes to the mGhosts entry.
                            if (this.mMainCharacter.mID == (uint)param["id"])
                            {
                                param.Add("hp_change", (int)param["hp"] - this.mMainCharacter.mHp);
                            }
                            this.mMap.mGhosts[param["id"].ToString()].mHp = (int)param["hp"];
                            this.mMap.mGhosts[param["id"].ToString()].mMp = (int)param["mp"];
                        }
                    }

                    this.dispatchMsg(MsgID, param);
                    break;
                case 16146:
                    // A task is stored in mTasks under its ID, replacing any earlier entry with
                    // that ID. The task object itself is dispatched.
                    InterTask task = new InterTask();
                    task.mTaskID = mMsg.readInt();
                    task.mFlags = mMsg.readInt();
                    task.mState = mMsg.readShort();
                    task.mParam_1 = mMsg.readShort();
                    task.mParam_2 = mMsg.readShort();
                    task.mParam_3 = mMsg.readShort();
                    task.mParam_4 = mMsg.readInt();
                    task.mName = readString(mMsg);
                    task.mShortDesp = readString(mMsg);

                    this.mMainCharacter.mTasks[task.mTaskID] = task;
                    this.dispatchMsg(MsgID, task);
                    break;
                case 16147:
                    this.mMainCharacter.mExperience = mMsg.readUnsignedInt();
                    this.mMainCharacter.mExperienceNext = mMsg.readUnsignedInt();
                    param = new Dictionary<object, object>();
                    param.Add("ExperienceChangeValue", mMsg.readInt());
                    param.Add("Multiple", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16148:
                    this.mMainCharacter.mLevel = mMsg.readInt();
                    this.mMainCharacter.mLevelUpTime = mMsg.readUnsignedInt();
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16151:
                    netNotifyItemDesp(mMsg);
                    break;
                case 16166:
                    // Skill definitions are cached in mSkillDesp by skill_id, and later
                    // definitions replace earlier ones. Nothing is dispatched.
                    InterSkillDef skillDesp = new InterSkillDef();
                    skillDesp.skill_id = mMsg.readInt();
                    skillDesp.L1_train = mMsg.readInt();
                    skillDesp.L1_need = mMsg.readInt();
                    skillDesp.L2_train = mMsg.readInt();
                    skillDesp.L2_need = mMsg.readInt();
                    skillDesp.L3_train = mMsg.readInt();
                    skillDesp.L3_need = mMsg.readInt();
                    skillDesp.spell_def = mMsg.readInt();
                    skillDesp.spell = mMsg.readInt();

                    this.mSkillDesp[skillDesp.skill_id] = skillDesp;
                    break;
                case 16286:
                    // Hunt-life definitions are cached by huntlifeid in mHuntLifeDesp without
                    // dispatching. The name string sits between the ID and prob.
                    InterHuntLifeDef huntDesp = new InterHuntLifeDef();
                    huntDesp.huntlifeid = mMsg.readInt();
                    huntDesp.huntname = readString(mMsg);
                    huntDesp.prob = mMsg.readInt();

                    huntDesp.dc = mMsg.readInt();
                    huntDesp.dcmax = mMsg.readInt();
                    huntDesp.mc = mMsg.readInt();
                    huntDesp.mcmax = mMsg.readInt();
                    huntDesp.sc = mMsg.readInt();
                    huntDesp.scmax = mMsg.readInt();
                    huntDesp.ac = mMsg.readInt();
                    huntDesp.acmax = mMsg.readInt();
                    huntDesp.mac = mMsg.readInt();
                    huntDesp.macmax = mMsg.readInt();
                    huntDesp.hp = mMsg.readInt();
                    huntDesp.mp = mMsg.readInt();
                    huntDesp.accuracy = mMsg.readInt();
                    huntDesp.dodge = mMsg.readInt();
                    huntDesp.luck = mMsg.readInt();
                    huntDesp.critrate = mMsg.readInt();
                    huntDesp.antimagic = mMsg.readInt();

                    this.mHuntLifeDesp[huntDesp.huntlifeid] = huntDesp;

                    break;
                case 16287:
                    // Replaces the main character's hunt-life stats in wire order, then dispatches
                    // with a null payload.
                    mMainCharacter.mHuntLifeDC = mMsg.readInt();
                    mMainCharacter.mHuntLifeDCMAX = mMsg.readInt();
                    mMainCharacter.mHuntLifeMC = mMsg.readInt();
                    mMainCharacter.mHuntLifeMCMAX = mMsg.readInt();
                    mMainCharacter.mHuntLifeSC = mMsg.readInt();
                    mMainCharacter.mHuntLifeSCMAX = mMsg.readInt();
                    mMainCharacter.mHuntLifeAC = mMsg.readInt();
                    mMainCharacter.mHuntLifeACMAX = mMsg.readInt();
                    mMainCharacter.mHuntLifeMAC = mMsg.readInt();
                    mMainCharacter.mHuntLifeMACMAX = mMsg.readInt();
                    mMainCharacter.mHuntLifeHP = mMsg.readInt();
                    mMainCharacter.mHuntLifeMP = mMsg.readInt();
                    mMainCharacter.mHuntLifeAccuracy = mMsg.readInt();
                    mMainCharacter.mHuntLifeDodge = mMsg.readInt();
                    mMainCharacter.mHuntLifeLuck = mMsg.readInt();
                    mMainCharacter.mHuntLifeCritRate = mMsg.readInt();
                    mMainCharacter.mHuntLifeAntiMagic = mMsg.readInt();

                    this.dispatchMsg(MsgID, null);
                    break;
                case 16289:
                    this.dispatchMsg(MsgID, mMsg.readInt());
                    break;
                case 13121:
                    param = new Dictionary<object, object>();
                    // Shortcut entries are keyed by their position as a string: "0", "1" and so
                    // on. num of 0 dispatches an empty dictionary.
                    num = mMsg.readInt();
                    for (j = 0; j < num; j++)
                    {
                        Dictionary<object, object> shortcut_param = new Dictionary<object, object>();
                        shortcut_param.Add("shortcut_id", mMsg.readInt());
                        shortcut_param.Add("type", mMsg.readInt());
                        shortcut_param.Add("param", mMsg.readInt());
                        param.Add(j.ToString(), shortcut_param);
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 13217:
                    List<int> skilllist = new List<int>();
                    num = mMsg.readInt();
                    for (j = 0; j < num; j++)
                    {
                        skilllist.Add(mMsg.readInt());
                    }
                    this.dispatchMsg(MsgID, skilllist);
                    break;
                case 14257:
                    List<string> appList = new List<string>();
                    // The operation type is read before the name list, but it is applied only
                    // after the whole list has been read.
                    int opType = mMsg.readInt();

                    int List_num = mMsg.readInt();
                    for (j = 0; j < List_num; j++)
                    {
                        appList.Add(readString(mMsg));
                    }
                    switch (opType)
                    {
                        // 0 removes each listed name, 1 adds names not already present, and 2
                        // replaces applyGuildNameList with the new list object. Any other value
                        // changes nothing, and every value is still dispatched.
                        case 0:
                            foreach (string name in appList)
                            {
                                if (this.applyGuildNameList.Contains(name))
                                {
                                    this.applyGuildNameList.Remove(name);
                                }
                            }
                            break;
                        case 1:
                            foreach (string name in appList)
                            {
                                if (!this.applyGuildNameList.Contains(name))
                                {
                                    this.applyGuildNameList.Add(name);
                                }
                            }
                            break;
                        case 2:
                            this.applyGuildNameList = appList;
                            break;
                    }

                    this.dispatchMsg(MsgID, null);
                    break;
                case 16152:
                    mMainCharacter.mGuildName = readString(mMsg);
                    mMainCharacter.mGuildTitle = mMsg.readInt();
                    mMainCharacter.GuildDonation = mMsg.readInt();
                    mMainCharacter.MemberDonation = mMsg.readInt();
                    mMainCharacter.mGuildSet = mMsg.readUnsignedInt();
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16241: // notify begining guild list
                    // Starts a three-step sequence. This ID clears mGuildList, each 16243 adds one
                    // guild, and 16242 dispatches once the list is complete.
                    mGuildList.Clear();
                    break;
                case 16242: // notify end of infoing guildlist
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16243:
                    g = new InterGuild();
                    g.mName = readString(mMsg);
                    g.mMemberNumber = mMsg.readInt();
                    g.mMasterLevel = mMsg.readInt();
                    g.mMasterName = readString(mMsg);
                    g.mDonation = mMsg.readInt();
                    g.mLevel = mMsg.readInt();
                    g.IsKingGuild = mMsg.readInt();
                    g.Member_Max = mMsg.readInt();
                    g.guild_set = mMsg.readUnsignedInt();

                    // This uses Dictionary.Add, so a second guild with a name already in
                    // mGuildList raises an exception before later guilds in the sequence are
                    // added. The 14081 and 14097 cases use the indexer and overwrite instead.
                    this.mGuildList.Add(g.mName, g);
                    break;
                case 14081:
                    int len = mMsg.readInt();
                    // A fresh dictionary replaces mGuildList, so only the guilds in this message
                    // remain. Each one has fewer fields than in 16243.
                    this.mGuildList = new Dictionary<string, InterGuild>();
                    for (i = 0; i < len; i++)
                    {

                        g = new InterGuild();
                        g.mName = readString(mMsg);
                        g.mMemberNumber = mMsg.readInt();
                        g.mDesp = readString(mMsg);
                        g.mMasterLevel = mMsg.readInt();

                        this.mGuildList[g.mName] = g;
                    }
                    this.dispatchMsg(MsgID, null);
                    break;
                case 15121:
                    mPingWatchDog = 0;
                    break;
                case 14097:
                    g = new InterGuild();
                    g.mName = readString(mMsg);
                    g.mMemberNumber = mMsg.readInt();
                    g.mDesp = readString(mMsg);
                    g.mNotice = readString(mMsg);
                    g.mDonation = mMsg.readInt();
                    g.mMasterName = readString(mMsg);
                    g.mMydonation = mMsg.readInt();
                    g.mMasterLevel = mMsg.readInt();
                    g.mLevel = mMsg.readInt();
                    g.IsKingGuild = mMsg.readInt();
                    g.Member_Max = mMsg.readInt();
                    g.mGuildPower = mMsg.readInt();
                    g.mNextLevelDonation = mMsg.readInt();
                    g.guild_set = mMsg.readUnsignedInt();
                    // The detailed entry replaces any existing guild with the same name, including
                    // its member, enemy and friend dictionaries, which this message does not
                    // carry.
                    mGuildList[g.mName] = g;

                    this.dispatchMsg(MsgID, null);
                    break;
                case 14161:
                    tempGuild = null;
                    nameguild = readString(mMsg);
                    int returnType = mMsg.readInt();
                    Dictionary<object, object> tempMemberDict = new Dictionary<object, object>();
                    num = mMsg.readInt();
                    // Members are keyed by nick name, so a repeated name keeps only the last
                    // record read.
                    for (int k = 0; k < num; k++)
                    {
                        param = new Dictionary<object, object>();
                        param.Add("nick_name", readString(mMsg));
                        param.Add("title", mMsg.readShort());
                        param.Add("online", mMsg.readShort());
                        param.Add("gender", mMsg.readShort());
                        param.Add("job", mMsg.readShort());
                        param.Add("level", mMsg.readShort());
                        param.Add("lasttime", mMsg.readInt());
                        param.Add("vip", mMsg.readInt());
                        param.Add("donation", mMsg.readInt());
                        param.Add("rebornlevel", mMsg.readInt());
                        tempMemberDict[param["nick_name"]] = param;
                    }
                    // The member table is attached only if the named guild is already in
                    // mGuildList. A returnType of 101 sets mRealMembers, 100 sets
                    // mEnteringMembers, and any other value stores neither. The dispatch happens
                    // either way.
                    if (this.mGuildList.ContainsKey(nameguild))
                    {
                        tempGuild = this.mGuildList[nameguild];
                        if (returnType == 101)
                        {
                            tempGuild.mRealMembers = tempMemberDict;
                        }
                        if (returnType == 100)
                        {
                            tempGuild.mEnteringMembers = tempMemberDict;
                        }
                    }

                    this.dispatchMsg(MsgID, null);
                    break;
                case 14177:
                    tempGuild = null;
                    nameguild = readString(mMsg);
                    tempMemberDict = new Dictionary<object, object>();
                    num = mMsg.readInt();
                    for (int k = 0; k < num; k++)
                    {
                        param = new Dictionary<object, object>();
                        param.Add("guild_name", readString(mMsg));
                        tempMemberDict[param["guild_name"]] = param;
                    }
                    if (this.mGuildList.ContainsKey(nameguild))
                    {
                        tempGuild = this.mGuildList[nameguild];
                        // An empty enemy list sets mEnemys to null rather than to an empty
                        // dictionary. The friends case below always stores a dictionary, even when
                        // it is empty.
                        if (num == 0)
                        {
                            tempGuild.mEnemys = null;
                        }
                        else
                        {
                            tempGuild.mEnemys = tempMemberDict;
                        }
                    }
                    this.dispatchMsg(MsgID, null);
                    break;
                case 14193:
                    tempGuild = null;
                    nameguild = readString(mMsg);
                    tempMemberDict = new Dictionary<object, object>();
                    num = mMsg.readInt();
                    for (int k = 0; k < num; k++)
                    {
                        param = new Dictionary<object, object>();
                        param.Add("guild_name", readString(mMsg));
                        tempMemberDict[param["guild_name"]] = param;
                    }
                    if (this.mGuildList.ContainsKey(nameguild))
                    {
                        tempGuild = this.mGuildList[nameguild];
                        tempGuild.mFriends = tempMemberDict;
                    }
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16153:
                    param = new Dictionary<object, object>();
                    param.Add("id", mMsg.readUnsignedInt());
                    param.Add("guild_name", readString(mMsg));
                    param.Add("guild_title", mMsg.readInt());
                    lock (this.mMap.mGhosts)
                    {
                        // A known ghost gets the new guild name and title. An unknown ID gets a
                        // new InterGhost holding only the ID and the guild fields.
                        if (this.mMap.mGhosts.ContainsKey(param["id"].ToString()))
                        {
                            this.mMap.mGhosts[param["id"].ToString()].mGuildName = (string)param["guild_name"];
                            this.mMap.mGhosts[param["id"].ToString()].mGuildTitle = (int)param["guild_title"];
                        }
                        else
                        {
                            InterGhost newGhost = new InterGhost();
                            newGhost.mID = (uint)param["id"];
                            newGhost.mGuildName = (string)param["guild_name"];
                            newGhost.mGuildTitle = (int)param["guild_title"];
                            this.mMap.mGhosts[newGhost.mID.ToString()] = newGhost;
                        }
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16165:
                    param = new Dictionary<object, object>();
                    param.Add("id", mMsg.readUnsignedInt());
                    param.Add("group_id", mMsg.readInt());
                    param.Add("group_name", readString(mMsg));
                    param.Add("group_leader", readString(mMsg));
                    lock (this.mMap.mGhosts)
                    {
                        // Group fields are applied only to a ghost already in mGhosts. Unlike the
                        // guild case, no ghost is created.
                        if (this.mMap.mGhosts.ContainsKey(param["id"].ToString()))
                        {
                            this.mMap.mGhosts[param["id"].ToString()].mGroupID = (int)param["group_id"];
                            this.mMap.mGhosts[param["id"].ToString()].mGroupName = (string)param["group_name"];
                            this.mMap.mGhosts[param["id"].ToString()].mGroupLeader = (string)param["group_leader"];
                        }
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16160:
                    // Setting the ghost mode also replaces the main character's skill and item
                    // tables with empty dictionaries, each under a lock on the old table.
                    this.mMainCharacter.mGhostMode = mMsg.readInt();
                    lock (this.mMainCharacter.mSkills)
                    {
                        this.mMainCharacter.mSkills = new Dictionary<object, object>();
                    }
                    lock (this.mMainCharacter.mItems)
                    {
                        this.mMainCharacter.mItems = new Dictionary<object, object>();
                    }
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16161:
                    param = new Dictionary<object, object>();
                    param.Add("lv", mMsg.readInt());
                    param.Add("flags", mMsg.readInt());
                    param.Add("msg", readString(mMsg));
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16162:
                    param = new Dictionary<object, object>();
                    param.Add("srcid", mMsg.readUnsignedInt());
                    param.Add("type", mMsg.readInt());

                    lock (this.mDelayMsg)
                    {
                        i = 0;
                        // Every delayed entry whose srcid matches is removed. The index advances
                        // only when nothing was removed at it, because RemoveAt moves the next
                        // entry into the same slot. For example, matches at indexes 0 and 1 are
                        // both removed while i stays 0.
                        while (i < this.mDelayMsg.Count)
                        {
                            Dictionary<object, object> tempData = ((Dictionary<object, object>)this.mDelayMsg[i]);
                            if (tempData != null && (uint)tempData["srcid"] == (uint)param["srcid"])
                            {
                                mDelayMsg.RemoveAt(i);
                            }
                            else
                            {
                                i++;
                            }
                        }
                    }
                    lock (this.mMap.mGhosts)
                    {
                        if (this.mMap.mGhosts.ContainsKey(param["srcid"].ToString()))
                        {
                            // The ghost's mDead flag is set to 0 once its delayed entries are
                            // gone.
                            this.mMap.mGhosts[param["srcid"].ToString()].mDead = 0;
                        }
                    }
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16163:
                    mMainCharacter.mGroupID = mMsg.readInt();
                    mMainCharacter.mGroupPickMode = mMsg.readInt();
                    mMainCharacter.mGroupName = readString(mMsg);
                    mMainCharacter.mGroupLeader = readString(mMsg);
                    num = mMsg.readInt();
                    // The previous member records are copied out before the list is cleared, so
                    // live fields can carry over to the rebuilt entries.
                    Dictionary<object, object>[] oldMembers;
                    oldMembers = new Dictionary<object, object>[mMainCharacter.mGroupMembers.Count];
                    mMainCharacter.mGroupMembers.CopyTo(oldMembers);
                    mMainCharacter.mGroupMembers.Clear();
                    for (i = 0; i < num; i++)
                    {
                        param = new Dictionary<object, object>();
                        param.Add("name", readString(mMsg));
                        param.Add("levels", mMsg.readInt());
                        param.Add("jobs", mMsg.readInt());
                        param.Add("genders", mMsg.readInt());
                        param.Add("vips", mMsg.readInt());
                        param.Add("rebornlevel", mMsg.readInt());
                        param.Add("comat_effectiveness", mMsg.readInt());
                        // The state, hp and mp from an earlier record with the same name are
                        // copied over, but only if that record has all three keys, which 16164
                        // sets. If several old records share the name, the last one wins.
                        for (int k = 0; k < oldMembers.Length; k++)
                        {
                            if (object.Equals(oldMembers[k]["name"], param["name"])
                                && oldMembers[k].ContainsKey("state") && oldMembers[k].ContainsKey("hp") && oldMembers[k].ContainsKey("mp"))
                            {
                                param["state"] = oldMembers[k]["state"];
                                param["hp"] = oldMembers[k]["hp"];
                                param["mp"] = oldMembers[k]["mp"];
                            }
                        }
                        mMainCharacter.mGroupMembers.Add(param);
                    }
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16164:
                    mMainCharacter.mGroupID = mMsg.readInt();
                    num = mMsg.readInt();
                    for (i = 0; i < num; i++)
                    {
                        // Live values are applied by position. The i-th record here updates the
                        // i-th member built by 16163, so both messages must list members in the
                        // same order.
                        if (i < mMainCharacter.mGroupMembers.Count)
                        {
                            param = mMainCharacter.mGroupMembers[i];
                            param["state"] = mMsg.readInt();
                            param["hp"] = mMsg.readInt();
                            param["mp"] = mMsg.readInt();
                            param["mhp"] = mMsg.readInt();
                            param["mmp"] = mMsg.readInt();
                            param["level"] = mMsg.readInt();
                            param["rebornlevel"] = mMsg.readInt();
                            param["comat_effectiveness"] = mMsg.readInt();
                        }
                    }
                    this.dispatchMsg(MsgID, null);
                    break;
                case 13057:
                    this.mMainCharacter.mAttackMode = mMsg.readInt();
                    this.dispatchMsg(MsgID, null);
                    break;
                case 13201:
                    // The shop NPC's ID is read as an int and cast to uint. 13329 compares it with
                    // a goods message's srcid to decide whether to refresh mVcoinShopNpc.
                    this.mVcoinShopNpcID = (uint)mMsg.readInt();
                    this.mVcoinShopNpc.mName = PromptString.cVcoinShop;
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16168:
                    InterMapConn conn = new InterMapConn();
                    conn.mMapID = readString(mMsg);
                    conn.mDesMapID = readString(mMsg);
                    conn.mDesMapName = readString(mMsg);
                    conn.mFromX = mMsg.readInt();
                    conn.mFromY = mMsg.readInt();
                    conn.mDesX = mMsg.readInt();
                    conn.mDesY = mMsg.readInt();
                    conn.mSize = mMsg.readInt();

                    // A connection is kept and dispatched only if it belongs to the current map
                    // ID. Otherwise it is read and dropped. The safe-area and mini-NPC cases below
                    // follow the same rule.
                    if (mMap.mMap_ID == conn.mMapID)
                    {
                        lock (mMap.mConn)
                        {
                            mMap.mConn.Add(conn);
                        }
                        this.dispatchMsg(MsgID, conn);
                    }
                    break;
                case 16169:
                    InterMapSafeArea sa = new InterMapSafeArea();
                    sa.mMapID = readString(mMsg);
                    sa.mX = mMsg.readInt();
                    sa.mY = mMsg.readInt();
                    sa.mSize = mMsg.readInt();

                    if (mMap.mMap_ID == sa.mMapID)
                    {
                        lock (this.mMap.mSafeArea)
                        {
                            this.mMap.mSafeArea.Add(sa);
                        }
                        this.dispatchMsg(MsgID, sa);
                    }
                    break;
                case 16228:
                    InterMapMiniNpc miniNpc = new InterMapMiniNpc();
                    miniNpc.mMapID = readString(mMsg);
                    miniNpc.mNpcName = readString(mMsg);
                    miniNpc.mAliasName = readString(mMsg);
                    miniNpc.mX = mMsg.readInt();
                    miniNpc.mY = mMsg.readInt();

                    if (mMap.mMap_ID == miniNpc.mMapID)
                    {
                        // Mini-NPC entries are stored without being dispatched.
                        lock (this.mMap.mMiniNpc)
                        {
                            mMap.mMiniNpc.Add(miniNpc);
                        }
                    }
                    break;
                case 13137:
                    {
                        int taskid = mMsg.readInt();
                        int despstate = mMsg.readShort();
                        String despstr = readString(mMsg);
                        // The description updates only a task already in mTasks. An unknown task
                        // ID is read and ignored without dispatching.
                        if (this.mMainCharacter.mTasks.ContainsKey(taskid))
                        {
                            InterTask knownTask = this.mMainCharacter.mTasks[taskid] as InterTask;
                            knownTask.mDespState = despstate;
                            knownTask.mDesp = despstr;
                            this.dispatchMsg(MsgID, taskid);
                        }
                    }
                    break;
                case 16176:
                    uint npcId = mMsg.readUnsignedInt();
                    int flags = mMsg.readInt();
                    lock (this.mMap.mGhosts)
                    {
                        // Display flags are applied only to an existing ghost, and the ghost
                        // object is dispatched while the mGhosts lock is still held.
                        if (this.mMap.mGhosts.ContainsKey(npcId.ToString()))
                        {
                            InterGhost npc = this.mMap.mGhosts[npcId.ToString()];
                            npc.mNpcShowFlags = flags;
                            this.dispatchMsg(MsgID, npc);
                        }
                    }
                    break;
                case 16339:
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16340:
                    netNotifyGuildShop_Update(mMsg);
                    break;
                case 12945:
                    netResInfoPlayer(mMsg);
                    break;
                case 16177:
                    this.dispatchMsg(MsgID, readString(mMsg));
                    break;
                case 16261:
                    param = new Dictionary<object, object>();
                    // srcid is read as a string here, so handlers receive a string instead of the
                    // uint used by the other position cases.
                    param.Add("srcid", readString(mMsg));
                    param.Add("newx", mMsg.readInt());
                    param.Add("newy", mMsg.readInt());
                    param.Add("dir", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16178:
                    param = new Dictionary<object, object>();
                    param.Add("leader_name", readString(mMsg));
                    param.Add("group_id", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;

                case 16179:
                    param = new Dictionary<object, object>();
                    param.Add("map", readString(mMsg));
                    param.Add("x", mMsg.readInt());
                    param.Add("y", mMsg.readInt());
                    param.Add("target", readString(mMsg));
                    param.Add("walk", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16332:
                    param = new Dictionary<object, object>();
                    param.Add("id", mMsg.readInt());
                    param.Add("time", mMsg.readInt());
                    param.Add("x", readString(mMsg));
                    param.Add("y", mMsg.readInt());
                    param.Add("path", readString(mMsg));
                    param.Add("talkid", readString(mMsg));
                    param.Add("str", readString(mMsg));
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16303:
                    // The payload is a Dictionary<string, int> holding the window ID and flag.
                    Dictionary<string, int> winParam = new Dictionary<string, int>();

                    winParam.Add("windowid", mMsg.readInt());
                    winParam.Add("flag", mMsg.readInt());
                    this.dispatchMsg(MsgID, winParam);
                    break;
                case 16180:
                    param = new Dictionary<object, object>();
                    param.Add("name", readString(mMsg));
                    param.Add("vipflag", mMsg.readInt());
                    param.Add("msg", readString(mMsg));
                    param.Add("type", PromptString.cChatGroup);
                    this.mChatHistroy.Add(param);
                    this.dispatchMsg(MsgID, param);
                    if (this.mChatHistroy.Count > 300)
                    {
                        this.mChatHistroy.RemoveRange(0, 1);
                    }
                    break;
                case 16181:
                    param = new Dictionary<object, object>();
                    // This layout puts vipflag before the name and has no sender ID.
                    param.Add("vipflag", mMsg.readInt());
                    param.Add("name", readString(mMsg));
                    param.Add("msg", readString(mMsg));
                    param.Add("type", PromptString.cChatNormal);
                    this.mChatHistroy.Add(param);
                    this.dispatchMsg(MsgID, param);
                    if (this.mChatHistroy.Count > 300)
                    {
                        this.mChatHistroy.RemoveRange(0, 1);
                    }
                    break;
                case 12881:
                    param = new Dictionary<object, object>();
                    // The parameter is read before the skill type, the reverse of the key order
                    // that handlers might expect.
                    param.Add("skill_param", mMsg.readInt());
                    param.Add("skill_type", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16182:
                    this.dispatchMsg(MsgID, readString(mMsg));
                    break;
                case 16183:
                    netNotifyTradeInfo(mMsg);
                    break;
                case 16184:
                    netNotifyTradeItemChange(mMsg);
                    break;
                case 16185:
                    netNotifyMapItemOwner(mMsg);
                    break;
                case 16192:
                    netNotifyPKStateChange(mMsg);
                    break;
                case 16193:
                    netNotifyMonsterAddInfo(mMsg);
                    break;
                case 16277:
                    netNotifySlaveAddInfo(mMsg);
                    break;
                case 16194:
                    netNotifyStatusChange(mMsg);
                    break;
                case 16195:
                    netNotifyItemTalk(mMsg);
                    break;
                case 16231:
                    netNotifyPlayerTalk(mMsg);
                    break;
                case 16196:
                    netNotifyPlayerAddInfo(mMsg);
                    break;
                case 16197:
                    netNotifyCountDown(mMsg);
                    break;
                case 16300:
                    netNotifyFBCountDown(mMsg);
                    break;
                case 16301:
                    netNotifyEnableWindow(mMsg);
                    break;
                case 16198:
                    netNotifyMiniMapConn(mMsg);
                    break;
                case 16199:
                    netNotifyPlayEffect(mMsg);
                    break;
                case 16336:
                    netNotifyUseSkillEx(mMsg);
                    break;
                case 16200:
                    netNotifyGameParam(mMsg);
                    break;
                case 16201:
                    netNotifyInfoItemChange(mMsg);
                    break;
                case 216184:
                    netNotifyInfoItemChange(mMsg);
                    break;
                case 16209:
                    netNotifySessionClosed(mMsg);
                    break;
                case 16211:
                    netNotifyWarInfo(mMsg);
                    break;
                case 16212:
                    netNotifyMapOption(mMsg);
                    break;
                case 16213:
                    netNotifyGuildCondition(mMsg);
                    break;
                case 16214:
                    netNotifySlotAdd(mMsg);
                    break;
                case 14849:
                    netResMergeSteel(mMsg);
                    break;
                case 14865:
                    netResUpgradeEquip(mMsg);
                    break;
                case 14897:
                    netResExchangeUpgrade(mMsg);
                    break;
                case 14881:
                    netResReRandAdd(mMsg);
                    break;
                case 14945:
                    netResClean(mMsg);
                    break;
                case 14867:
                    netResGemStoneFusion(mMsg);
                    break;
                case 14869:
                    netResGemStoneInlay(mMsg);
                    break;
                case 16216:
                    netNotifyURL(mMsg);
                    break;
                case 16217:
                    netNotifyInpositionReliveLevel(mMsg);
                    break;
                case 16224:
                    netNotifyGUIShowTag(mMsg);
                    break;
                case 16225:
                    netNotifySetModel(mMsg);
                    break;
                case 16226:
                    netNotifyChinaLimitLv(mMsg);
                    break;
                case 16291:
                    netNotifySignTime(mMsg);
                    break;
                case 16227:
                    netNotifyMonsterChat(mMsg);
                    break;
                case 15137:
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16229:
                    netNotifyOfflineExpInfo(mMsg);
                    break;
                case 16230:
                    netNotifyTeamInfo(mMsg);
                    break;
                case 15185:
                    netResGetChartInfo(mMsg);
                    break;
                case 16296:
                    netResGetConsignBuyInfo(mMsg);
                    break;
                case 16294:
                    netResConsignSellStatusChange(mMsg);
                    break;
                case 16285:
                    netResGetHuntLifeInfo(mMsg);
                    break;
                case 13937:
                    netResInfoItemExchange(mMsg);
                    break;
                case 13953:
                    netResItemExchange(mMsg);
                    break;
                case 16232:
                    netNotifyProsperityChange(mMsg);
                    break;
                case 12545:
                    netResMapChat(mMsg);
                    break;
                case 12561:
                    netResPrivateChat(mMsg);
                    break;
                case 12593:
                    netResGroupChat(mMsg);
                    break;
                case 12577:
                    netResGuildChat(mMsg);
                    break;
                case 12641:
                    netResWorldChat(mMsg);
                    break;
                case 14870:
                    netResUpgradeNoGold(mMsg);
                    break;
                case 12625:
                    netResHornChat(mMsg);
                    break;
                case 12609:
                    netResNormalChat(mMsg);
                    break;
                case 16233:
                    netNotifyGuiOpenPanel(mMsg);
                    break;
                case 14593:
                    netNotifyFriendChange(mMsg);
                    break;
                case 14609:
                    this.dispatchMsg(MsgID, null);
                    break;
                case 16240:
                    netNotifyBlackBoard(mMsg);
                    break;
                case 16244:
                    netNotifyItemPlusDesp(mMsg);
                    break;
                case 13985:
                    netResProtectItem(mMsg);
                    break;
                case 16245:
                    netNotifyHighFocus(mMsg);
                    break;
                case 16246:
                    netNotifyGuiShowMergeEquip(mMsg);
                    break;
                case 16247:
                    netNotifyListTalkList(mMsg);
                    break;
                case 16248:
                    netNotifyListTalkContent(mMsg);
                    break;
                case 16249:
                    netNotifyListTalkTitle(mMsg);
                    break;
                case 16256:
                    netNotifyAchieveDone(mMsg);
                    break;
                case 16257:
                    netNotifyFreeDirectFly(mMsg);
                    break;
                case 16258:
                    netNotifyGotoEnd(mMsg);
                    break;
                case 16263:
                    netNotifyVipInfo(mMsg);
                    break;
                case 16266:
                    netNotifyIfVip(mMsg);
                    break;
                case 16304:
                    netNotifyVipDrawStatus(mMsg);
                    break;
                case 16268:
                    netNotifyHaveNoVipProps(mMsg);
                    break;
                case 13424:
                    netNotifyTreasuresList(mMsg);
                    break;
                case 16276:
                    netNotifyItemStrongInfo(mMsg);
                    break;
                case 16138:
                    netNotifyGemFusionInfo(mMsg);
                    break;
                case 16279:
                    netNotifyShowGiftList(mMsg);
                    break;
                case 16281:
                    param = new Dictionary<object, object>();
                    param.Add("type", mMsg.readInt());
                    param.Add("stat", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16283:
                    netNotifyAutoFight(mMsg);
                    break;
                case 13494:
                    netAchListRes(mMsg);
                    break;
                case 13505:
                    netNotifyEquipWindow(mMsg);
                    break;
                case 13498:
                    netNotifyEmailChangePack(mMsg);
                    break;
                case 13510:
                    netNotifyTargetEquipWindow(mMsg);
                    break;
                case 13506:
                    netNotifyEquipData(mMsg);
                    break;
                case 13496:
                    netNotifyAchCount(mMsg);
                    break;
                case 13489:
                    netNotifyVipChange(mMsg);
                    break;
                case 16338:
                    netNotifyGuildShop(mMsg);
                    break;
                case 16344:
                    netNotifyStrengthenParam(mMsg);
                    break;
                case 16343:
                    netNotifyFastStrengthen(mMsg);
                    break;
                case 16345:
                    netNotifyNewFunction(mMsg);
                    break;
                case 16352:
                    netNotifyActivityLevel(mMsg);
                    break;
                case 16353:
                    netNotifySecretParam(mMsg);
                    break;
                case 16354:
                    netNotifySecretResult(mMsg);
                    break;
                case 16355:
                    netNotifySecretType(mMsg);
                    break;
                case 16356:
                    netNotifyGuildLevel(mMsg);
                    break;
                case 16357:
                    cNotifyEveryDayWindowid(mMsg);
                    break;
                case 16359:
                    netNotifyMainPlayerLocalPosition(mMsg);
                    break;
                case 16361:
                    netNotifyNewMail(mMsg);
                    break;
                case 16362:
                    netNotifyDeleteMessages(mMsg);
                    break;
                case 16364:
                    netNotifyMail(mMsg);
                    break;
                case 16366:
                    netNotifyMailTitle(mMsg);
                    break;
                case 16368:
                    netNotifyMailData(mMsg);
                    break;
                case 16370:
                    netNotifyMailItem(mMsg);
                    break;
                case 16372:
                    netNotifyMountDesp(mMsg);
                    break;
                case 16373:
                    netNotifyMountChange(mMsg);
                    break;
                case 16374:
                    netNotifyActivatedMount(mMsg);
                    break;
                case 16349:
                    netNotifyMountTrainAttributeInfo(mMsg);
                    break;
                case 16377:
                    netNotifyInfoMountChange(mMsg);
                    break;
                case 16376:
                    netNotifyOperatorMount(mMsg);
                    break;
                case 16379:
                    netNotifyMountExpChange(mMsg);
                    break;
                case 16346:
                    netNotifyMountSystemAttributeChange(mMsg);
                    break;
                case 16347:
                    netNotifyMountShopData(mMsg);
                    break;
                case 16348:
                    netNotifyInfoMountTLevelinfo(mMsg);
                    break;
                case 16382:
                    netNotifyNPCNameChange(mMsg);
                    break;
                case 16386:
                    netNotifySkillDesp(mMsg);
                    break;
                case 16388:
                    netNotifyItemStrongChange(mMsg);
                    break;
                case 16389:
                    netNotifyItemTalismanChange(mMsg);
                    break;
                case 16390:
                    netNotifyInfoItemStrongChange(mMsg);
                    break;
                case 16391:
                    netNotifyInfoItemTalismanChange(mMsg);
                    break;
                case 16392:
                    netNotifyTradeItemStrongChange(mMsg);
                    break;
                case 16393:
                    netNotifyTradeItemTalismanChange(mMsg);
                    break;
                case 16394:
                    netNotifyMountEquipChange(mMsg);
                    break;
                case 16380:
                    netNotifySuitSetDesp(mMsg);
                    break;
                case 16395:
                    netNotifyUpGradeLevelAddRate(mMsg);
                    break;
                case 16397:
                    netNotifyChartPlayerFacade(mMsg);
                    break;
                case 13473:
                    netNotifyRearmResutl(mMsg);
                    break;
                case 13474:
                    param = new Dictionary<object, object>();
                    param.Add("type", mMsg.readInt());
                    this.dispatchMsg(MsgID, param);
                    break;
                case 16334:
                    int ShenqiNum = mMsg.readInt();
                    // Each record is three ints: id, type and level. Only IDs not yet in the
                    // static InterItemDef.shenqi table are added, so a repeated ID keeps its first
                    // type and level.
                    for (i = 0; i < ShenqiNum; ++i)
                    {
                        int shenqi_id = mMsg.readInt();
                        int shenqi_type = mMsg.readInt();
                        int shenqi_level = mMsg.readInt();

                        if (!InterItemDef.shenqi.ContainsKey(shenqi_id))
                        {
                            Dictionary<string, int> shenqi_param = new Dictionary<string, int>();
                            shenqi_param.Add("id", shenqi_id);
                            shenqi_param.Add("type", shenqi_type);
                            shenqi_param.Add("level", shenqi_level);
                            InterItemDef.shenqi.Add(shenqi_id, shenqi_param);
                        }
                    } break;
                // An unrecognised ID reads nothing more and dispatches nothing, but it is still
                // recorded below.
                default:
                    break;
            }

            // mLastCommand is set after every case, including the default. It is skipped only when
            // a case throws.
            this.mLastCommand = MsgID;
        }
    }
}
