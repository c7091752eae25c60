/*
 * Holds the client's game state, owns one TCP connection with its background receive thread, and
 * turns panel actions into framed requests. Connect closes any old connection, connects, and
 * starts Receive on the new stream. Receive cuts each frame, puts its body in a fresh ByteArray in
 * mMsg and calls ParseMsg. The decoders ParseMsg calls either fill shared state and dispatch a
 * small key, or dispatch the raw body. Requests go the other way: BuildBA writes the id, each
 * request appends its fields in wire order, and SendMsg frames and writes the result under
 * mSendLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using InterMessageLib;

namespace InterMsg
{
    /// <summary>
    /// The rest of the network client: its state, the connection and its receive thread, the
    /// requests the panels send, and the decoders ParseMsg calls. On the wire each message is a
    /// 4-byte big-endian length, then the body: a 16-bit id and its fields (see ByteArray).
    /// </summary>
    public partial class InterClient
    {
        /// <summary>
        /// Decoders update this character's mItems and mEquipGemInfoDic under locks on those
        /// collections, and set its gem and strengthen fields (16135) without a lock.
        /// </summary>
        public InterMainCharacter mMainCharacter = new InterMainCharacter();
        public string mMainCharacterName = "";
        public InterMap mMap = new InterMap();
        public List<InterChar> mCharList = new List<InterChar>();
        /// <summary>Item type id to its description (16151); filled on the receive thread, so locked.</summary>
        public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();
        /// <summary>"windownid": the List&lt;int&gt; of enabled window ids (16301).</summary>
        public Dictionary<string, object> mEnable_Window = new Dictionary<string, object> { { "windownid", new List<int>() } };
        /// <summary>1 while a war is on (16211).</summary>
        public int mWarState;
        /// <summary>Bar id to the gem holes of that equipment bar (16403).</summary>
        public Dictionary<int, EquipBarGemInfo> mEquipBarGemDefDic = new Dictionary<int, EquipBarGemInfo>();
        public List<Dictionary<object, object>> mChatHistroy = new List<Dictionary<object, object>>();
        public List<object> mDelayMsg = new List<object>();
        public Dictionary<int, InterSkillDef> mSkillDesp = new Dictionary<int, InterSkillDef>();
        public Dictionary<int, InterHuntLifeDef> mHuntLifeDesp = new Dictionary<int, InterHuntLifeDef>();
        public Dictionary<string, InterGuild> mGuildList = new Dictionary<string, InterGuild>();
        public List<string> applyGuildNameList = new List<string>();
        public uint mVcoinShopNpcID;
        public InterGhost mVcoinShopNpc = new InterGhost();
        public int mMoveStep, mMoveStepRes;
        public int mPingWatchDog;
        public uint mPingTick;
        public DateTime startdt;
        public int mCharListChinaLimit;
        public uint mCharListChinaLimitTick;
        public uint mTempSrcId;
        /// <summary>The id of the last message decoded.</summary>
        public int mLastCommand;
        /// <summary>
        /// Starts empty; SessionID returns it as it currently stands.
        /// </summary>
        private string mSessionID = "";
        /// <summary>
        /// The body of the frame being decoded. Receive assigns a new ByteArray for every frame
        /// just before ParseMsg, so a body handed on to listeners is never overwritten by a later
        /// frame.
        /// </summary>
        private ByteArray mMsg;

        /// <summary>
        /// Connect replaces these two fields and Close clears them. SendMsg reads mStream under
        /// mSendLock, so each write sees either one whole stream or none.
        /// </summary>
        private TcpClient mTcp;
        private NetworkStream mStream;
        /// <summary>
        /// Held for the whole write of a frame, so frames sent from different threads never
        /// interleave on the stream.
        /// </summary>
        private readonly object mSendLock = new object();

        /// <summary>Connects to the game server and starts the receive thread.</summary>
        public void Connect(string host, int port)
        {
            // Closing first means a second Connect drops the previous socket. The old receive
            // thread then fails its read and ends.
            Close();
            mTcp = new TcpClient();
            // This call blocks until the connection is made. On failure it throws to the caller
            // and leaves mStream null, so SendMsg drops every request until a later Connect
            // succeeds.
            mTcp.Connect(host, port);
            mStream = mTcp.GetStream();
            Thread t = new Thread(Receive);
            // As a background thread it does not keep the process alive when the game quits.
            t.IsBackground = true;
            t.Name = "InterClient";
            // The stream is passed in instead of being read from mStream. The thread therefore
            // keeps reading the connection it was started for, even after Close or a new Connect
            // replaces the field.
            t.Start(mStream);
        }

        public void Close()
        {
            // Closing the client also closes its stream, which ends a read blocked on the receive
            // thread. ReadFull turns the resulting exception into false.
            if (mTcp != null) mTcp.Close();
            mTcp = null;
            // With mStream cleared, later SendMsg calls return without writing.
            mStream = null;
        }

        /// <summary>Cuts the stream into messages and decodes each one in turn, until the connection ends.</summary>
        private void Receive(object stream)
        {
            NetworkStream s = (NetworkStream)stream;
            byte[] head = new byte[4];
            // Each frame is a 4-byte length followed by exactly that many body bytes. The loop
            // ends as soon as either read comes up short, which happens when the peer closes or
            // the socket fails.
            while (ReadFull(s, head))
            {
                // The length is big-endian: a header of 00 00 01 02 gives a 258-byte body, and a
                // length of 0 gives an empty body.
                byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                if (!ReadFull(s, body)) break;
                mMsg = new ByteArray(body);
                // A decoder error is logged and the loop moves on to the next frame. Frame
                // boundaries come from the header and not from how far the decoder read, so one
                // bad body does not shift the frames after it. The log shows the id from the
                // body's first two bytes, or 0 when the body has fewer than two.
                try { ParseMsg(); }
                catch (Exception e) { UnityEngine.Debug.LogError("InterClient: message " + (body.Length >= 2 ? (body[0] << 8 | body[1]) : 0) + ": " + e.Message); }
            }
        }

        private static bool ReadFull(NetworkStream s, byte[] buf)
        {
            int got = 0;
            try
            {
                // NetworkStream.Read can return fewer bytes than asked, so the loop keeps reading
                // into the rest of the buffer until it is full. An empty buffer returns true
                // without reading, which is how a zero-length body gets through.
                while (got < buf.Length)
                {
                    int n = s.Read(buf, got, buf.Length - got);
                    // A return of 0 means the peer closed the connection. A frame cut off at that
                    // point counts as failure, so a partial body is never decoded.
                    if (n <= 0) return false;
                    got += n;
                }
            }
            catch (IOException) { return false; }
            catch (ObjectDisposedException) { return false; }
            return true;
        }

        /// <summary>
        /// The length prefix is unsigned. readShort sign-extends, so a length of 40000 comes back
        /// as -25536 and the mask restores 40000.
        /// </summary>
        private static string readString(ByteArray ba) { return ba.readUTFBytes(ba.readShort() & 0xFFFF); }

        /// <summary>Milliseconds since the machine started.</summary>
        private uint getcurtime() { return (uint)Environment.TickCount; }

        /// <summary>Starts a request: its id, to which the request's fields are written.</summary>
        private ByteArray BuildBA(int msgId)
        {
            ByteArray ba = new ByteArray();
            // The id fills the first two bytes of every body, which is where the receive side's
            // error log reads it back.
            ba.writeShort(msgId);
            return ba;
        }

        /// <summary>Sends one request; without a connection it is dropped.</summary>
        private void SendMsg(ByteArray ba)
        {
            byte[] body = ba.ToArray();
            byte[] frame = new byte[4 + body.Length];
            // The header is the body length in big-endian order. A 6-byte body, an id plus one
            // int, gets 00 00 00 06.
            frame[0] = (byte)(body.Length >> 24); frame[1] = (byte)(body.Length >> 16); frame[2] = (byte)(body.Length >> 8); frame[3] = (byte)body.Length;
            body.CopyTo(frame, 4);
            // The frame is built before the lock is taken, so only the write itself is serialized.
            lock (mSendLock)
            {
                // The field is read once under the lock. A Close on another thread may null it,
                // but this local stays the stream that was checked.
                NetworkStream s = mStream;
                if (s == null) return;
                // Write errors are swallowed: the request is lost and the caller is not told.
                try { s.Write(frame, 0, frame.Length); }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        /// <summary>Queues a message for the listeners of its id (a boxed int); they run on the main thread.</summary>
        private void dispatchMsg(int msgId, object param) { ZalvaNo.MsgDispatch.SendMsg(msgId, param); }

        /// <summary>The session id the server gave (16167).</summary>
        public string SessionID() { return mSessionID; }

        // Requests (ids listed in the README).
        public void IconTalk(string name, string arg, string msg) { ByteArray b = BuildBA(13376); b.writeUTF(name); b.writeUTF(arg); b.writeUTF(msg); SendMsg(b); }
        /// <summary>
        /// Each request writes its fields right after the id, in the order the server reads them.
        /// Changing that order, or writing an int where a short belongs, changes the wire format.
        /// </summary>
        public void NpcTalk(int npcId, string msg) { ByteArray b = BuildBA(13312); b.writeInt(npcId); b.writeUTF(msg); SendMsg(b); }
        public void ServerScript(string script) { ByteArray b = BuildBA(13392); b.writeUTF(script); SendMsg(b); }
        /// <summary>
        /// The name defaults to empty, and it is still sent as a bare 00 00 length after the type
        /// id.
        /// </summary>
        public void GetItemDesp(int typeId, string name = "") { ByteArray b = BuildBA(13440); b.writeInt(typeId); b.writeUTF(name); SendMsg(b); }
        public void EquipPrayerUpgrade(int position, int op) { ByteArray b = BuildBA(14880); b.writeInt(position); b.writeInt(op); SendMsg(b); }
        public void VcoinShopList(int type, int page) { ByteArray b = BuildBA(13200); b.writeInt(type); b.writeInt(page); SendMsg(b); }
        public void NpcBuy(uint npcId, int page, int pos, int goodId, int typeId, int num)
        {
            // The NPC id goes out as an unsigned 32-bit value; the five fields after it are
            // signed.
            ByteArray b = BuildBA(13360); b.writeUnsignedInt(npcId); b.writeInt(page); b.writeInt(pos); b.writeInt(goodId); b.writeInt(typeId); b.writeInt(num); SendMsg(b);
        }
        /// <summary>
        /// The slots go out as one length-prefixed string, not as a list of ints.
        /// </summary>
        public void OneKeyDecomposeEquip(int page, string slots) { ByteArray b = BuildBA(14848); b.writeInt(page); b.writeUTF(slots); SendMsg(b); }
        public void UndressItem(int position) { ByteArray b = BuildBA(13968); b.writeInt(position); SendMsg(b); }
        public void ChangeAttackMode(int mode) { ByteArray b = BuildBA(13056); b.writeInt(mode); SendMsg(b); }
        /// <summary>
        /// FreshVcoin and FreshGift carry only their id: a 2-byte body framed as 00 00 00 02.
        /// </summary>
        public void FreshVcoin() { SendMsg(BuildBA(15152)); }
        public void FreshGift() { SendMsg(BuildBA(15168)); }
        /// <summary>
        /// GameMsgReceive calls this and InviteJoinTeam on the local ADDFRIEND and INVITEJOINTEAM
        /// messages, passing the name from the message payload.
        /// </summary>
        public void AddFriend(string name) { ByteArray b = BuildBA(14592); b.writeUTF(name); SendMsg(b); }
        public void InviteJoinTeam(string name) { ByteArray b = BuildBA(14336); b.writeUTF(name); SendMsg(b); }
        /// <summary>Inlays the gems (type ids, 0 for none) into the four holes of an equipment bar.</summary>
        public void GemStoneInlay(int barId, int gem1, int gem2, int gem3, int gem4)
        {
            // The body is always the 2-byte id plus five ints, 22 bytes in all, however many holes
            // get a gem. The bar id comes first, then the holes in order.
            ByteArray b = BuildBA(14868); b.writeInt(barId); b.writeInt(gem1); b.writeInt(gem2); b.writeInt(gem3); b.writeInt(gem4); SendMsg(b);
        }
        /// <summary>
        /// Private chat puts the target name before the text. Its reply, 12561, is decoded in the
        /// same order by netResPrivateChat.
        /// </summary>
        public void PrivateChat(string target, string text, int showItemPos) { ByteArray b = BuildBA(12560); b.writeUTF(target); b.writeUTF(text); b.writeInt(showItemPos); SendMsg(b); }
        public void GuildChat(string text, int showItemPos) { Chat(12576, text, showItemPos); }
        public void GroupChat(string text, int showItemPos) { Chat(12592, text, showItemPos); }
        public void NormalChat(string text, int showItemPos) { Chat(12608, text, showItemPos); }
        public void HornChat(string text, int showItemPos) { Chat(12624, text, showItemPos); }
        public void WorldChat(string text, int showItemPos) { Chat(12640, text, showItemPos); }
        /// <summary>
        /// The five channel requests differ only in their id, and each id is one below its reply id
        /// in eFAEvents: NormalChat sends 12608 and its reply arrives as 12609. The body is the id,
        /// the text with its 16-bit length, then the item position.
        /// </summary>
        private void Chat(int id, string text, int showItemPos) { ByteArray b = BuildBA(id); b.writeUTF(text); b.writeInt(showItemPos); SendMsg(b); }

        /// <summary>
        /// The item's attributes, one per line: "&lt;font color='#rrggbb'&gt;name +a-b&lt;/font&gt;"
        /// joined by "&lt;br&gt;"; attributes of 0 are left out.
        /// </summary>
        public string GetItemAttribute(InterItemDef def)
        {
            StringBuilder sb = new StringBuilder();
            // Appends one coloured line per attribute. The first line gets no leading <br>, and
            // every later line does.
            Action<string, int, int> line = (name, a, b) =>
            {
                // An attribute is left out only when both ends are 0, so a range of 0 and 7 still
                // prints +0-7.
                if (a == 0 && b == 0) return;
                if (sb.Length > 0) sb.Append("<br>");
                sb.Append("<font color='#00ff00'>").Append(name).Append(" +").Append(a);
                // The range suffix appears only when the two ends differ: 5 and 12 give +5-12,
                // while 8 and 8 give +8.
                if (b != a) sb.Append("-").Append(b);
                sb.Append("</font>");
            };
            // Single-value stats pass the same number twice so that no range is printed. The lines
            // always come out in this fixed order.
            line("生命", def.mMaxHp, def.mMaxHp);
            line("攻击", def.mDC, def.mDCMax);
            line("魔法", def.mMC, def.mMCMax);
            line("道术", def.mSC, def.mSCMax);
            line("防御", def.mAC, def.mACMax);
            line("魔防", def.mMAC, def.mMACMax);
            line("幸运", def.mLuck, def.mLuck);
            line("暴击", def.mCritRate, def.mCritRate);
            return sb.ToString();
        }

        // Decoders whose results the UI reads.

        /// <summary>16134: position, type id (0 empties the slot), then the item's fields.</summary>
        void netNotifyItemChange(ByteArray msg)
        {
            // The position and type id are read before the lock is taken, and the remaining fields
            // inside it.
            int pos = msg.readInt();
            int typeId = msg.readInt();
            lock (mMainCharacter.mItems)
            {
                // A message that empties a slot ends after the type id; nothing more is read from
                // it.
                if (typeId == 0) mMainCharacter.mItems.Remove(pos);
                else
                {
                    // The item already at the position is changed in place: a page that keeps it
                    // (the refining page its selected item) reads it again on this message.
                    object old;
                    // mItems holds its values as object, which is why an existing entry is cast
                    // back to InterItem.
                    InterItem it = mMainCharacter.mItems.TryGetValue(pos, out old) ? (InterItem)old : new InterItem();
                    it.mPosition = pos;
                    it.mTypeID = typeId;
                    // These are fourteen ints in a fixed wire order, from the zip count to the
                    // fourth wash-pray flag.
                    it.mZipNum = msg.readInt(); it.mUpgradeCount = msg.readInt(); it.mQuality = msg.readInt(); it.mSubType = msg.readInt();
                    it.mItemFlags = msg.readInt(); it.mComat_effectiveness = msg.readInt();
                    it.mWashPrayAdd1 = msg.readInt(); it.mWashPrayAdd2 = msg.readInt(); it.mWashPrayAdd3 = msg.readInt(); it.mWashPrayAdd4 = msg.readInt();
                    it.mWashPrayflags1 = msg.readInt(); it.mWashPrayflags2 = msg.readInt(); it.mWashPrayflags3 = msg.readInt(); it.mWashPrayflags4 = msg.readInt();
                    // For a reused item this stores the same object again; for a new one it adds
                    // the entry.
                    mMainCharacter.mItems[pos] = it;
                }
            }
            // The dispatch happens after the lock is released and carries only the position, not
            // the item.
            dispatchMsg((int)MsgID.ITEM_CHANGE, pos);
        }

        /// <summary>16151: type id, name, then the description's fields.</summary>
        void netNotifyItemDesp(ByteArray msg)
        {
            // The definition is built completely before it goes into mItemDesp2, so the dictionary
            // never holds a half-read entry. A later 16151 for the same type id replaces it.
            InterItemDef d = new InterItemDef();
            // The wire order is fixed: the type id, the name, then twenty-two ints ending with the
            // SC range.
            d.mTypeID = msg.readInt(); d.mName = readString(msg);
            d.mQuality = msg.readInt(); d.mIconID = msg.readInt(); d.mResourceID = msg.readInt();
            d.mNeedType = msg.readInt(); d.mNeedParam = msg.readInt(); d.mNeedParam2 = msg.readInt(); d.mCanPray = msg.readInt();
            d.mComatEffectiveness = msg.readInt(); d.mCritRate = msg.readInt(); d.mLuck = msg.readInt(); d.mDurationMax = msg.readInt(); d.mMaxHp = msg.readInt();
            d.mAC = msg.readInt(); d.mACMax = msg.readInt(); d.mMAC = msg.readInt(); d.mMACMax = msg.readInt();
            d.mDC = msg.readInt(); d.mDCMax = msg.readInt(); d.mMC = msg.readInt(); d.mMCMax = msg.readInt(); d.mSC = msg.readInt(); d.mSCMax = msg.readInt();
            lock (mItemDesp2) { mItemDesp2[d.mTypeID] = d; }
            // Listeners receive only the type id and find the definition in mItemDesp2.
            dispatchMsg(16151, d.mTypeID);
        }

        /// <summary>16404: an equipment bar id and the gem item ids in its four holes.</summary>
        void notifyGemStonePosChange(ByteArray msg)
        {
            int bar = msg.readInt();
            EquipGemInfo g = new EquipGemInfo();
            // The whole EquipGemInfo for the bar is replaced, not merged, so every message carries
            // all four holes.
            g.mHoldItemId1 = msg.readInt(); g.mHoldItemId2 = msg.readInt(); g.mHoldItemId3 = msg.readInt(); g.mHoldItemId4 = msg.readInt();
            lock (mMainCharacter.mEquipGemInfoDic) { mMainCharacter.mEquipGemInfoDic[bar] = g; }
            dispatchMsg(16404, bar);
        }

        /// <summary>16301: the count, then the ids of the windows now enabled.</summary>
        void netNotifyEnableWindow(ByteArray msg)
        {
            List<int> ids = new List<int>();
            int n = msg.readInt();
            // A count of 0 or less gives an empty list.
            for (int i = 0; i < n; i++) ids.Add(msg.readInt());
            // A new list replaces the old one instead of changing it, so a reader still holding
            // the previous list sees a complete set.
            mEnable_Window["windownid"] = ids;
            // The same list is the payload; GameMsgReceive refreshes the local tips when this id
            // arrives.
            dispatchMsg(16301, ids);
        }

        /// <summary>16211: the war state (1 = on).</summary>
        void netNotifyWarInfo(ByteArray msg) { mWarState = msg.readInt(); dispatchMsg(16211, mWarState); }

        // The chat replies: the player's own text as the server accepted it.
        void netResNormalChat(ByteArray msg) { dispatchMsg((int)FIT.GUI.eFAEvents.FAE_MsgGotNormalChat, readString(msg)); }
        /// <summary>
        /// Each reply carries one string. Listeners get that string alone, since the dispatch id
        /// already names the channel.
        /// </summary>
        void netResGroupChat(ByteArray msg) { dispatchMsg((int)FIT.GUI.eFAEvents.FAE_MsgGotGroupChat, readString(msg)); }
        void netResGuildChat(ByteArray msg) { dispatchMsg((int)FIT.GUI.eFAEvents.FAE_MsgGotGuildChat, readString(msg)); }
        void netResWorldChat(ByteArray msg) { dispatchMsg((int)FIT.GUI.eFAEvents.FAE_MsgGotWorldChat, readString(msg)); }
        void netResHornChat(ByteArray msg) { dispatchMsg((int)FIT.GUI.eFAEvents.FAE_MsgGotHornChat, readString(msg)); }

        /// <summary>12561: target name, then the text.</summary>
        void netResPrivateChat(ByteArray msg)
        {
            Dictionary<object, object> p = new Dictionary<object, object>();
            p.Add("targetname", readString(msg));
            // The keys are read in wire order, target name before text; swapping these two reads
            // would swap the values.
            p.Add("msg", readString(msg));
            dispatchMsg((int)FIT.GUI.eFAEvents.FAE_MsgGotPrivateChat, p);
        }

        /// <summary>16304: the VIP reward flags that have been drawn.</summary>
        void netNotifyVipDrawStatus(ByteArray msg)
        {
            Dictionary<object, object> p = new Dictionary<object, object>();
            // The flags go out in a dictionary under "draw", dispatched on the VIP_REFRESH id
            // instead of 16304.
            p.Add("draw", msg.readInt());
            dispatchMsg((int)MSGINTERGER.VIP_REFRESH, p);
        }

        // Messages nothing in the game reads: handed on undecoded under their id.
        void netNotifyMapMeet(ByteArray msg) { dispatchMsg(16129, msg); }
        /// <summary>
        /// Each of these passes on the ByteArray itself, positioned wherever ParseMsg left it, and
        /// the listener reads the fields on its own. Every frame has its own ByteArray, so the
        /// payload stays valid after later frames arrive.
        /// </summary>
        void netNotifyConsignItemChange(ByteArray msg) { dispatchMsg(16139, msg); }
        /// <summary>The main character's gem star level and whole-gear strengthen level.</summary>
        void netNotifyPlayerChange(ByteArray msg)
        {
            mMainCharacter.mGemStone = msg.readInt();
            mMainCharacter.mUpgradeCount = msg.readInt();
            // Both fields are stored before the dispatch. The payload is the main character
            // object, not the two numbers.
            dispatchMsg(16135, mMainCharacter);
        }
        void netNotyfyInfoAvatarChange(ByteArray msg) { dispatchMsg(16398, msg); }
        void netNotifyItemChangePackage(ByteArray msg) { dispatchMsg(16402, msg); }
        void notifyGemStonePosDefData(ByteArray msg)
        {
            EquipBarGemInfo g = new EquipBarGemInfo();
            g.mPosID = msg.readInt();
            // The four hole types come before the four opening levels.
            g.mHoldType1 = msg.readInt(); g.mHoldType2 = msg.readInt(); g.mHoldType3 = msg.readInt(); g.mHoldType4 = msg.readInt();
            g.mHoldLevel1 = msg.readInt(); g.mHoldLevel2 = msg.readInt(); g.mHoldLevel3 = msg.readInt(); g.mHoldLevel4 = msg.readInt();
            // The definition is built whole and then swapped in under the lock, keyed by the bar
            // id it carries; that bar id is also the payload.
            lock (mEquipBarGemDefDic) { mEquipBarGemDefDic[g.mPosID] = g; }
            dispatchMsg(16403, g.mPosID);
        }
        void netNotifyGuildShop_Update(ByteArray msg) { dispatchMsg(16340, msg); }
        void netResInfoPlayer(ByteArray msg) { dispatchMsg(12945, msg); }
        void netNotifyTradeInfo(ByteArray msg) { dispatchMsg(16183, msg); }
        void netNotifyTradeItemChange(ByteArray msg) { dispatchMsg(16184, msg); }
        void netNotifyMapItemOwner(ByteArray msg) { dispatchMsg(16185, msg); }
        void netNotifyPKStateChange(ByteArray msg) { dispatchMsg(16192, msg); }
        void netNotifyMonsterAddInfo(ByteArray msg) { dispatchMsg(16193, msg); }
        void netNotifySlaveAddInfo(ByteArray msg) { dispatchMsg(16277, msg); }
        void netNotifyStatusChange(ByteArray msg) { dispatchMsg(16194, msg); }
        void netNotifyItemTalk(ByteArray msg) { dispatchMsg(16195, msg); }
        void netNotifyPlayerTalk(ByteArray msg) { dispatchMsg(16231, msg); }
        void netNotifyPlayerAddInfo(ByteArray msg) { dispatchMsg(16196, msg); }
        void netNotifyCountDown(ByteArray msg) { dispatchMsg(16197, msg); }
        void netNotifyFBCountDown(ByteArray msg) { dispatchMsg(16300, msg); }
        void netNotifyMiniMapConn(ByteArray msg) { dispatchMsg(16198, msg); }
        void netNotifyPlayEffect(ByteArray msg) { dispatchMsg(16199, msg); }
        void netNotifyUseSkillEx(ByteArray msg) { dispatchMsg(16336, msg); }
        void netNotifyGameParam(ByteArray msg) { dispatchMsg(16200, msg); }
        void netNotifyInfoItemChange(ByteArray msg) { dispatchMsg(16201, msg); }
        void netNotifySessionClosed(ByteArray msg) { dispatchMsg(16209, msg); }
        void netNotifyMapOption(ByteArray msg) { dispatchMsg(16212, msg); }
        void netNotifyGuildCondition(ByteArray msg) { dispatchMsg(16213, msg); }
        void netNotifySlotAdd(ByteArray msg) { dispatchMsg(16214, msg); }
        void netResMergeSteel(ByteArray msg) { dispatchMsg(14849, msg); }
        void netResUpgradeEquip(ByteArray msg) { dispatchMsg(14865, msg); }
        void netResExchangeUpgrade(ByteArray msg) { dispatchMsg(14897, msg); }
        void netResReRandAdd(ByteArray msg) { dispatchMsg(14881, msg); }
        void netResClean(ByteArray msg) { dispatchMsg(14945, msg); }
        void netResGemStoneFusion(ByteArray msg) { dispatchMsg(14867, msg); }
        /// <summary>
        /// This reply uses 14869, one above the 14868 that GemStoneInlay sends.
        /// </summary>
        void netResGemStoneInlay(ByteArray msg) { dispatchMsg(14869, msg); }
        void netNotifyURL(ByteArray msg) { dispatchMsg(16216, msg); }
        void netNotifyInpositionReliveLevel(ByteArray msg) { dispatchMsg(16217, msg); }
        void netNotifyGUIShowTag(ByteArray msg) { dispatchMsg(16224, msg); }
        void netNotifySetModel(ByteArray msg) { dispatchMsg(16225, msg); }
        void netNotifyChinaLimitLv(ByteArray msg) { dispatchMsg(16226, msg); }
        void netNotifySignTime(ByteArray msg) { dispatchMsg(16291, msg); }
        void netNotifyMonsterChat(ByteArray msg) { dispatchMsg(16227, msg); }
        void netNotifyOfflineExpInfo(ByteArray msg) { dispatchMsg(16229, msg); }
        void netNotifyTeamInfo(ByteArray msg) { dispatchMsg(16230, msg); }
        void netResGetChartInfo(ByteArray msg) { dispatchMsg(15185, msg); }
        void netResGetConsignBuyInfo(ByteArray msg) { dispatchMsg(16296, msg); }
        void netResConsignSellStatusChange(ByteArray msg) { dispatchMsg(16294, msg); }
        void netResGetHuntLifeInfo(ByteArray msg) { dispatchMsg(16285, msg); }
        void netResInfoItemExchange(ByteArray msg) { dispatchMsg(13937, msg); }
        void netResItemExchange(ByteArray msg) { dispatchMsg(13953, msg); }
        void netNotifyProsperityChange(ByteArray msg) { dispatchMsg(16232, msg); }
        /// <summary>
        /// The map chat reply is handed on undecoded, unlike the channel replies above, which are
        /// turned into strings first.
        /// </summary>
        void netResMapChat(ByteArray msg) { dispatchMsg(12545, msg); }
        void netResUpgradeNoGold(ByteArray msg) { dispatchMsg(14870, msg); }
        void netNotifyGuiOpenPanel(ByteArray msg) { dispatchMsg(16233, msg); }
        void netNotifyFriendChange(ByteArray msg) { dispatchMsg(14593, msg); }
        void netNotifyBlackBoard(ByteArray msg) { dispatchMsg(16240, msg); }
        void netNotifyItemPlusDesp(ByteArray msg) { dispatchMsg(16244, msg); }
        void netResProtectItem(ByteArray msg) { dispatchMsg(13985, msg); }
        void netNotifyHighFocus(ByteArray msg) { dispatchMsg(16245, msg); }
        void netNotifyGuiShowMergeEquip(ByteArray msg) { dispatchMsg(16246, msg); }
        void netNotifyListTalkList(ByteArray msg) { dispatchMsg(16247, msg); }
        void netNotifyListTalkContent(ByteArray msg) { dispatchMsg(16248, msg); }
        void netNotifyListTalkTitle(ByteArray msg) { dispatchMsg(16249, msg); }
        void netNotifyAchieveDone(ByteArray msg) { dispatchMsg(16256, msg); }
        void netNotifyFreeDirectFly(ByteArray msg) { dispatchMsg(16257, msg); }
        void netNotifyGotoEnd(ByteArray msg) { dispatchMsg(16258, msg); }
        /// <summary>
        /// These two are dispatched under MSGINTERGER ids instead of numeric ids, so their
        /// listeners register with those enum values.
        /// </summary>
        void netNotifyVipInfo(ByteArray msg) { dispatchMsg((int)MSGINTERGER.RECEIVE_VIP_INFO, msg); }
        void netNotifyIfVip(ByteArray msg) { dispatchMsg((int)MSGINTERGER.PRIVILEGE_REFRESH, msg); }
        void netNotifyHaveNoVipProps(ByteArray msg) { dispatchMsg(16268, msg); }
        void netNotifyTreasuresList(ByteArray msg) { dispatchMsg(13424, msg); }
        void netNotifyItemStrongInfo(ByteArray msg) { dispatchMsg(16276, msg); }
        void netNotifyGemFusionInfo(ByteArray msg) { dispatchMsg(16138, msg); }
        void netNotifyShowGiftList(ByteArray msg) { dispatchMsg(16279, msg); }
        void netNotifyAutoFight(ByteArray msg) { dispatchMsg(16283, msg); }
        void netAchListRes(ByteArray msg) { dispatchMsg(13494, msg); }
        void netNotifyEquipWindow(ByteArray msg) { dispatchMsg(13505, msg); }
        void netNotifyEmailChangePack(ByteArray msg) { dispatchMsg(13498, msg); }
        void netNotifyTargetEquipWindow(ByteArray msg) { dispatchMsg(13510, msg); }
        void netNotifyEquipData(ByteArray msg) { dispatchMsg(13506, msg); }
        void netNotifyAchCount(ByteArray msg) { dispatchMsg(13496, msg); }
        void netNotifyVipChange(ByteArray msg) { dispatchMsg(13489, msg); }
        void netNotifyGuildShop(ByteArray msg) { dispatchMsg(16338, msg); }
        void netNotifyStrengthenParam(ByteArray msg) { dispatchMsg(16344, msg); }
        void netNotifyFastStrengthen(ByteArray msg) { dispatchMsg(16343, msg); }
        void netNotifyNewFunction(ByteArray msg) { dispatchMsg(16345, msg); }
        void netNotifyActivityLevel(ByteArray msg) { dispatchMsg(16352, msg); }
        void netNotifySecretParam(ByteArray msg) { dispatchMsg(16353, msg); }
        void netNotifySecretResult(ByteArray msg) { dispatchMsg(16354, msg); }
        void netNotifySecretType(ByteArray msg) { dispatchMsg(16355, msg); }
        void netNotifyGuildLevel(ByteArray msg) { dispatchMsg(16356, msg); }
        void cNotifyEveryDayWindowid(ByteArray msg) { dispatchMsg(16357, msg); }
        void netNotifyMainPlayerLocalPosition(ByteArray msg) { dispatchMsg(16359, msg); }
        void netNotifyNewMail(ByteArray msg) { dispatchMsg(16361, msg); }
        void netNotifyDeleteMessages(ByteArray msg) { dispatchMsg(16362, msg); }
        void netNotifyMail(ByteArray msg) { dispatchMsg(16364, msg); }
        void netNotifyMailTitle(ByteArray msg) { dispatchMsg(16366, msg); }
        void netNotifyMailData(ByteArray msg) { dispatchMsg(16368, msg); }
        void netNotifyMailItem(ByteArray msg) { dispatchMsg(16370, msg); }
        void netNotifyMountDesp(ByteArray msg) { dispatchMsg(16372, msg); }
        void netNotifyMountChange(ByteArray msg) { dispatchMsg(16373, msg); }
        void netNotifyActivatedMount(ByteArray msg) { dispatchMsg(16374, msg); }
        void netNotifyMountTrainAttributeInfo(ByteArray msg) { dispatchMsg(16349, msg); }
        void netNotifyInfoMountChange(ByteArray msg) { dispatchMsg(16377, msg); }
        void netNotifyOperatorMount(ByteArray msg) { dispatchMsg(16376, msg); }
        void netNotifyMountExpChange(ByteArray msg) { dispatchMsg(16379, msg); }
        void netNotifyMountSystemAttributeChange(ByteArray msg) { dispatchMsg(16346, msg); }
        void netNotifyMountShopData(ByteArray msg) { dispatchMsg(16347, msg); }
        void netNotifyInfoMountTLevelinfo(ByteArray msg) { dispatchMsg(16348, msg); }
        void netNotifyNPCNameChange(ByteArray msg) { dispatchMsg(16382, msg); }
        void netNotifySkillDesp(ByteArray msg) { dispatchMsg(16386, msg); }
        void netNotifyItemStrongChange(ByteArray msg) { dispatchMsg(16388, msg); }
        void netNotifyItemTalismanChange(ByteArray msg) { dispatchMsg(16389, msg); }
        /// <summary>
        /// The Info and Trade variants of the strengthen and talisman changes use their own ids
        /// (16390 to 16393). A listener on 16388 or 16389 does not receive them.
        /// </summary>
        void netNotifyInfoItemStrongChange(ByteArray msg) { dispatchMsg(16390, msg); }
        void netNotifyInfoItemTalismanChange(ByteArray msg) { dispatchMsg(16391, msg); }
        void netNotifyTradeItemStrongChange(ByteArray msg) { dispatchMsg(16392, msg); }
        void netNotifyTradeItemTalismanChange(ByteArray msg) { dispatchMsg(16393, msg); }
        void netNotifyMountEquipChange(ByteArray msg) { dispatchMsg(16394, msg); }
        void netNotifySuitSetDesp(ByteArray msg) { dispatchMsg(16380, msg); }
        void netNotifyUpGradeLevelAddRate(ByteArray msg) { dispatchMsg(16395, msg); }
        void netNotifyChartPlayerFacade(ByteArray msg) { dispatchMsg(16397, msg); }
        void netNotifyRearmResutl(ByteArray msg) { dispatchMsg(13473, msg); }
    }
}
