/*
 * Drives the game's network side from a persistent singleton MonoBehaviour that owns one gift
 * socket, a list of purchase-registration sockets and a pending ranking web request. Each socket
 * connects on its own thread and sends a single request as soon as onConnected reports success. On
 * the reply it sets a reserve-close flag that its next Update turns into a forced disconnect.
 * Purchase sockets then queue themselves for removal, and NetEventHandler.Update applies that
 * queue before ticking the rest. The ranking request is polled every frame, and its XML reply is
 * parsed once and forwarded to a panel by SendMessage.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;
using CalviLor;
using SelleRel;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Sends one purchase registration built from the details given to Start and closes itself after
/// the server's reply; every string field goes out as ASCII bytes, padded with zeros or cut to a
/// fixed width.
/// </summary>
public class KoccaSocket : GameSocket {
	private NetEventHandler _handler = null;
	private int _packetCounter = 0;
	private System.Threading.Thread _connect_thread = null;
	private SelleRel.ServerAddress _connect_addr = new SelleRel.ServerAddress();
	private string _aid = string.Empty;
	private string _seqID = string.Empty;
	private int _gameID = 0;
	private string _itemName = string.Empty;
	private int _itemPrice = 0;
	private int _saleCode = 0;
	private string _appVer = string.Empty;
	private string _lvStage = string.Empty;
	private int _companyCode = 0;

	/// <summary>
	/// Set just before an intentional close so onDisconnected skips the removal that Update queues
	/// itself; onConnected resets it to false.
	/// </summary>
	private bool _forceDisconnect = false;
	public bool forceDisconnect
	{
		get { return _forceDisconnect; }
	}

	/// <summary>
	/// Set by a reply handler and consumed by the next Update, so the close runs from Update and
	/// not from within packet handling.
	/// </summary>
	private bool _reserveClose = false;
	public bool ReserveClose
	{
		get { return _reserveClose; }
		set { _reserveClose = value; }
	}

	public void ForceDisconnect() {
		_forceDisconnect = true;
		Close();
	}

	public KoccaSocket(NetEventHandler handler): base("caltalio.com") {
		this._handler = handler;
		this._useCryptor = false;
	}
	
	/// <summary>
	/// The purchase details are overwritten on every call, but the connect thread is created only
	/// once, so later calls on the same instance open no new connection. The port is narrowed to
	/// ushort, so a value such as 70000 wraps to 4464.
	/// </summary>
	public void Start(string address, int port, string aid, string seqID, int gameID, string itemName, int itemPrice, int saleCode, string appVer, string lvStage, int companyCode) {
		Debug.Log("[Connect KoccaSocket] address : " + address + ", port : " + port);
		_aid = aid;
		_seqID = seqID;
		_gameID = gameID;
		_itemName = itemName;
		_itemPrice = itemPrice;
		_saleCode = saleCode;
		_appVer = appVer;
		_lvStage = lvStage;
		_companyCode = companyCode;
		if (null == _connect_thread) {
			_connect_addr._ip = address;
			_connect_addr._port = (ushort)port;
			_connect_thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ConnectThreadMain));
			_connect_thread.Start();
		}
	}

	void ConnectThreadMain(){
		Connect(_connect_addr._ip, _connect_addr._port);
	}
	
	override protected void onConnected(System.Exception e){
		// The connect thread has finished its work once this callback fires, so it is joined
		// here; _connect_thread stays non-null, so Start never reconnects this instance.
		_connect_thread.Join();
		_forceDisconnect = false;
		
		// On success the V3 registration is sent at once; on failure only a log line is written
		// and no retry is made here.
		if(e == null){
			Debug.Log("KoccaSocket - Connection Succeeded");
			Send_CS_BUY_ITEM_REG_V3();
		}else{
			Debug.Log("KoccaSocket - Connection Failed!! - "+e.ToString());
		}
	}
	
	override protected void onDisconnected(System.Exception e){
		Debug.Log(string.Format("[KoccaSocket], disconnected, ex:{0}", e.Message));
		// ForceDisconnect sets the flag before closing, and Update queues the removal itself right
		// after, so returning here keeps the same socket from being queued twice.
		if (this._forceDisconnect ) {
			Debug.Log("[KoccaSocket], _forceDisconnect");
			return;
		}

		// An unexpected drop queues the socket for removal; the handler's list itself changes only
		// at the start of its next Update.
		this._handler.RemoveKoccaSocket(this);
	}
	
	override protected void onEndAuthenticated(){
		Debug.Log("KoccaSocket-onEndAuthenticated");
	}
	
	public override void Update() {
		base.Update();

		// The flag is cleared first so the close runs once; ForceDisconnect marks the close as
		// intentional before the removal is queued.
		if (this._reserveClose) {
			this._reserveClose = false;
			this.ForceDisconnect();
			this._handler.RemoveKoccaSocket(this);
		}
	}
	
	override protected void onHandlePacket(ushort cmd, ReceivedPacket packet){
		Debug.Log("RECV PACKER : "+cmd);
		// Dispatches by command ID; the packet object was built by createPacket for the same ID.
		switch(cmd){
			case Kocca_SC_BUY_ITEM_REG_V2.ID :
				Recv_CS_BUY_ITEM_REG_V2(packet as Kocca_SC_BUY_ITEM_REG_V2);
				break;
			case Kocca_SC_BUY_ITEM_REG_V3.ID :
				Recv_CS_BUY_ITEM_REG_V3(packet as Kocca_SC_BUY_ITEM_REG_V3);
				break;
			default :
				Debug.Log("unhandle packet, command_id : "+cmd);
				break;
		}
	}
		
	public void Recv_CS_BUY_ITEM_REG_V2(Kocca_SC_BUY_ITEM_REG_V2 data)
	{
		Debug.Log("Recv_CS_BUY_ITEM_REG_V2 ack=" + data._ack);
		// Every ack value, including the normal code 1, ends the exchange the same way, by
		// reserving the close for the next Update.
		switch (data._ack)
		{
			case 1: // 정상
				break;
			case -1:
				break;
			case -2:
				break;
			default:
				break;
		}

		this._reserveClose = true;
	}

	public void Recv_CS_BUY_ITEM_REG_V3(Kocca_SC_BUY_ITEM_REG_V3 data)
	{
		Debug.Log("Recv_CS_BUY_ITEM_REG_V3 ack=" + data._ack);
		// As in V2, every ack value leads to the reserved close.
		switch (data._ack)
		{
			case 1: // 정상
				break;
			case -1:
				break;
			case -2:
				break;
			default:
				break;
		}

		this._reserveClose = true;
	}

	void printPacket(ReceivedPacket packet){
		// The counter gives every log line from one packet the same number.
		_packetCounter++;
		Type type = packet.GetType();
		foreach(string s in ParseUtil.Print(packet)){
			Debug.Log(string.Format("[received] {0}({1}) : {2}", type.Name,_packetCounter,s));
		}
	}
	
	override protected void onAsyncHandlePacket(ushort cmd, ReceivedPacket packet){}
	
	override protected ReceivedPacket createPacket(ushort cmd, System.IO.BinaryReader b){
		// Decoding is handed to the shared packet table, keyed by command ID.
		ReceivedPacket packet = SelleRel.PacketList.CreatePacket(cmd,b);
		return packet;
	}

	protected void Send_CS_BUY_ITEM_REG_V2()
	{
		Debug.Log("Send_CS_BUY_ITEM_REG_V2 seqID=" + this._seqID);
		Kocca_CS_BUY_ITEM_REG_V2 packet = new Kocca_CS_BUY_ITEM_REG_V2();		
		// Phone number and UDID both carry the device UUID, padded to 64 bytes.
		packet._phoneNumber = this.getPhoneNumber();						// 전화번호
		packet._udid = this.getPhoneNumber();								// UDID
		packet._phoneModel = this.getPhoneModel();							// 모델명
		packet._gid = _gameID;												// 게임 ID
		packet._itemName = this.getItemName();								// 상품명
		packet._itemPrice = _itemPrice;										// 상품 가격
		packet._itemPayCode = this.getItemSeq();							// 결재 코드 - 현재는 리스트 번호로 사용
		// The byte cast keeps the low 8 bits, so a sale code of 300 is sent as 44.
		packet._saleCode = (byte)_saleCode;									// 판매 코드
		packet._appId = this.getAid();										
		// The company code is picked by platform here, 5 on Android and 4 anywhere else, while the
		// V3 packet takes it from Start instead.
		packet._companyCode = (byte)(Application.platform==RuntimePlatform.Android?5:4);

		this.Send(packet);
	}

	protected void Send_CS_BUY_ITEM_REG_V3()
	{
		Debug.Log("Send_CS_BUY_ITEM_REG_V3 seqID=" + this._seqID);
		Kocca_CS_BUY_ITEM_REG_V3 packet = new Kocca_CS_BUY_ITEM_REG_V3();
		// UUID carries the device identifier, while phone number and UDID are the single character
		// 0 followed by 63 zero bytes.
		packet._uuid = this.getPhoneNumber();				// UUID
		packet._phoneNumber = this.getZeroNumber();			// 전화번호
		packet._udid = this.getZeroNumber();				// UDID
		packet._phoneModel = this.getPhoneModel();			// 모델명
		packet._gid = _gameID;								// 게임 ID
		packet._itemName = this.getItemName();				// 상품명
		packet._itemPrice = _itemPrice;						// 상품 가격
		packet._itemPayCode = this.getItemSeq();				// 결재 코드 - 현재는 리스트 번호로 사용
		packet._saleCode = (byte)_saleCode;					// 판매 코드
		packet._appId = this.getAid();
		packet._appVer = this.getAppVer();
		packet._lvStage = this.getLvStage();
		packet._curSlot = 0;								// 현재 슬롯(패키지 구매시에만 사용)
		// Narrowed to a byte in the same way as the sale code.
		packet._companyCode = (byte)_companyCode;

		this.Send(packet);
	}

	/// <summary>
	/// Sequence ID as ASCII in a 12-byte field; for example "12345" becomes five digit bytes plus
	/// seven zeros. Encoding.ASCII replaces non-ASCII characters with '?'.
	/// </summary>
	protected List<byte> getItemSeq()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes(this._seqID));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 12);
		return ret;
	}

	/// <summary>
	/// Same scheme as getItemSeq, with a 20-byte field.
	/// </summary>
	protected List<byte> getAid()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes(this._aid));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 20);
		return ret;
	}

	protected List<byte> getAppVer()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes(this._appVer));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 10);
		return ret;
	}

	protected List<byte> getLvStage()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes(this._lvStage));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 20);
		return ret;
	}

	/// <summary>
	/// The item name field is 40 bytes; a longer name loses its tail, and one of exactly 40 bytes
	/// has no trailing zero.
	/// </summary>
	protected List<byte> getItemName()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes(this._itemName));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 40);
		return ret;
	}

	/// <summary>
	/// Device model from SystemInfo, fixed at 20 bytes.
	/// </summary>
	protected List<byte> getPhoneModel()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes(SystemInfo.deviceModel));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 20);
		return ret;
	}
	
	protected List<byte> getZeroNumber()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes("0"));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 64);
		return ret;
	}
	
	protected List<byte> getPhoneNumber()
	{
		List<byte> ret;
		try
		{
			ret = new List<byte>(Encoding.ASCII.GetBytes(RalratiaHelper.getDeviceUUID()));
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		this.NormalizeList(ref ret, 64);
		return ret;
	}

	/// <summary>
	/// Pads with zero bytes up to length, then drops anything past it, so the list ends with
	/// exactly length bytes; for example 25 bytes with length 20 loses the last 5, and 3 bytes gain
	/// 17 zeros. The caller's list is changed in place.
	/// </summary>
	protected void NormalizeList(ref List<byte> src, int length)
	{
		while (src.Count < length)
		{
			src.Add(0);
		}

		if (length < src.Count)
		{
			src.RemoveRange(length, src.Count - length);
		}
	}

}

/// <summary>
/// Requests the device's pending gifts once connected, saves any returned items, then closes; the
/// handler holds it directly rather than in a list, so it is never queued for removal.
/// </summary>
public class LinkageSocket : GameSocket {
	private NetEventHandler _handler = null;
	public NetEventHandler handler
	{
		get { return this._handler; }
	}
	private int _packetCounter = 0;
	private System.Threading.Thread _connect_thread = null;
	private SelleRel.ServerAddress _connect_addr = new SelleRel.ServerAddress();

	private bool _forceDisconnect = false;
	public bool forceDisconnect
	{
		get { return _forceDisconnect; }
	}

	private bool _reserveClose = false;
	public bool ReserveClose
	{
		get { return _reserveClose; }
		set { _reserveClose = value; }
	}

	public void ForceDisconnect() {
		_forceDisconnect = true;
		Close();
	}

	public LinkageSocket(NetEventHandler handler): base("caltalio.com") {
		this._handler = handler;
		this._useCryptor = false;
	}
	
	public void Start(string address, int port) {
		Debug.Log("[Connect LinkageServer] address : " + address + ", port : " + port);

		if (null == _connect_thread) {
			_connect_addr._ip = address;
			_connect_addr._port = (ushort)port;
			_connect_thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ConnectThreadMain));
			_connect_thread.Start();
		}
	}

	void ConnectThreadMain(){
		Connect(_connect_addr._ip, _connect_addr._port);
	}
	
	/// <summary>
	/// Same lifecycle as KoccaSocket: the thread is joined and this instance never reconnects.
	/// </summary>
	override protected void onConnected(System.Exception e){
		_connect_thread.Join();
		_forceDisconnect = false;
		
		if(e == null){
			Debug.Log("LinkageSocket - Connection Succeeded");
			this.SendRequestGift();
		}else{
			Debug.Log("LinkageSocket - Connection Failed!! - "+e.ToString());
		}
	}
	
	override protected void onDisconnected(System.Exception e){
		Debug.Log(string.Format("[LinkageSocket], disconnected, ex:{0}", e.Message));
		// Only logging happens here; the handler keeps its single reference either way.
		if (this._forceDisconnect ) {
			Debug.Log("[LinkageSocket], _forceDisconnect");
			return;
		}
	}
	
	override protected void onEndAuthenticated(){
		Debug.Log("LinkageSocket-onEndAuthenticated");
	}
	
	public override void Update() {
		base.Update();
		
		// Consumes the flag set by ReplyGift_Received so the close happens once, on the next tick.
		if (this._reserveClose) {
			this._reserveClose = false;
			this.ForceDisconnect();
		}
	}

	override protected void onHandlePacket(ushort cmd, ReceivedPacket packet){
		switch(cmd){
			case ReplyGift.ID :
				ReplyGift_Received(packet as ReplyGift);
				break;
			default :
				Debug.Log("unhandle packet, command_id : "+cmd);
				break;
		}
	}

	public void ReplyGift_Received(SelleRel.ReplyGift data)
	{
		Debug.Log("ReplyGift_Received");
		// The raw result is cast to the enum, so values outside its named members reach the
		// default branch.
		RecvGiftResult ret = (RecvGiftResult)data._result;
		switch (ret)
		{
			case RecvGiftResult.RECVGIFTRESULT_SUCCESS:
			{
				Debug.Log("[ItemCount] : "+data._itemCount);
				// Each returned item is added to saved data by index and amount.
				foreach(ItemInfo item in data._itemList){
					SaveData.PushGiftItem(item._itemIndex, item._itemAmount);
					Debug.Log("[ItemIndex] : "+item._itemIndex+" / [ItemAmount] : "+item._itemAmount);
				}
			}
				break;
			case RecvGiftResult.RECVGIFTRESULT_DATA_RANGE_OVER:     // 자료 크기 초과
			case RecvGiftResult.RECVGIFTRESULT_INVALID_DATA:        // 잘못 된 자료
			case RecvGiftResult.RECVGIFTRESULT_NOT_EXIST_DATA:      // 자료 없음
			case RecvGiftResult.RECVGIFTRESULT_INTERNAL:            // 내부 오류
			case RecvGiftResult.RECVGIFTRESULT_UNKNOWN_ERROR:       // 기타 오류
                Debug.Log("error : " + ret);
				break;
			default:
				Debug.Log("unhandle ReplyGift result : " + ret);
				break;

		}
		// Reached after every result branch, so one reply closes the socket.
		this._reserveClose = true;
	}

	void printPacket(ReceivedPacket packet){
		_packetCounter++;
	}
	
	override protected void onAsyncHandlePacket(ushort cmd, ReceivedPacket packet){}
	
	override protected ReceivedPacket createPacket(ushort cmd, System.IO.BinaryReader b){
		ReceivedPacket packet = SelleRel.PacketList.CreatePacket(cmd,b);
		return packet;
	}

	protected void SendRequestGift()
	{
		SelleRel.RequestGift packet = new SelleRel.RequestGift();
		// The gift request uses the 64-byte device ID with the game ID and sale code from
		// Constants; the sale code cast keeps only the low 8 bits.
		packet._uuid = this.getDeviceId();
		packet._gameId = Constants.gameID;
		packet._saleCode = (byte)Constants.salesCode;
		this.Send(packet);
	}
	
	protected List<byte> getDeviceId()
	{
		List<byte> ret;
		try
		{
			// On Android or iOS vendors the device UUID is used, otherwise the phone number from
			// the helper.
			if ("Android" == Constants.vendor || "iOS" == Constants.vendor)
			{
				ret = new List<byte>(Encoding.ASCII.GetBytes(RalratiaHelper.getDeviceUUID()));
			}
			else
			{
				ret = new List<byte>(Encoding.ASCII.GetBytes(RalratiaHelper.getPhoneNumber()));
			}
		}
		catch (FormatException)
		{
			ret = new List<byte>();
		}
		// Same pad-or-trim rule as KoccaSocket.NormalizeList, inlined here for 64 bytes.
		while (ret.Count < 64)
		{
			ret.Add(0);
		}
		if (64 < ret.Count)
		{
			ret.RemoveRange(64, ret.Count - 64);
		}
		return ret;
	}
}

public class NetEventHandler : MonoBehaviour
{
	/// <summary>
	/// Receives ranking results through SendMessage; when null, results are dropped.
	/// </summary>
	public UIPanelBase _GravesPanel = null;
	
    /// <summary>
    /// XML root of the ranking reply, with the player's score and rank as attributes followed by
    /// the ranking entries; ToString gives for example "Player : 1200(3)" then one line per entry.
    /// </summary>
    [Serializable]
    public class RankListRoot
	{
        [XmlAttribute()]
		public int _score = 0;
        [XmlAttribute()]
		public int _rank = 0;

		public List<Rank> _rankList = new List<Rank>(); 

		public override string ToString () {
			string s = string.Format("Player : {0}({1})\n", _score, _rank);
			foreach (Rank rank in _rankList)
			{
				s += rank.ToString();
			}
			return s;
		}
	}

    /// <summary>
    /// One ranking entry; ToString yields for example "1.name : 5000" plus a newline.
    /// </summary>
    [Serializable]
    public class Rank
    {
		public int _score = 0;
		public int _rank = 0;
		public string _name = string.Empty;

		public override string ToString () {
			return string.Format("{0}.{1} : {2}\n", _rank, _name, _score);
		}
    }

	protected LinkageSocket _linkageSocket = null;
	protected static NetEventHandler _instance = null;
	public static NetEventHandler instance { get { return _instance;}}
	/// <summary>
	/// Removal goes through a second list because KoccaSocket.Update can ask for removal while
	/// Update is looping over this one, and changing a List during foreach throws.
	/// </summary>
	protected List<KoccaSocket> _kocca_sockets = new List<KoccaSocket>();
	protected List<KoccaSocket> _remove_kocca_sockets = new List<KoccaSocket>();

	/// <summary>
	/// Non-null while a ranking request is in flight; ParseRankList clears it on every path, which
	/// lets RequestRankingScores run again.
	/// </summary>
	protected WWW rankListWWW = null;

	public string requestURL
	{
		get
		{
			return Constants.rankingServerURL;
		}
	}

	public string deviceID
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	// Use this for initialization
	void Start () {
		// Runs after Awake has created the socket; the address and port come from the settings.
		string address = Setting.instance.GetStringValue("/setting/ralratia/linkage/ip");
		int port = Setting.instance.GetIntValue("/setting/ralratia/linkage/port");
		_linkageSocket.Start(address, port);
	}
	
	void Awake()
	{
		// The first instance becomes the persistent singleton, and later ones destroy their
		// GameObject.
		if (null == instance)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(this.gameObject);
		}
		
		// 링키지 서버에 붙을 소켓 생성
		_linkageSocket = new LinkageSocket(this);
	}

	void Update () {
		// WWW does not block, so the reply is polled each frame and parsed once it is done.
		if (null != rankListWWW && rankListWWW.isDone)
		{
			ParseRankList();
        }
        
        _linkageSocket.Update();

		// Queued removals are applied before ticking, so a socket queued last frame gets no
		// further Update.
		foreach(KoccaSocket s in _remove_kocca_sockets){
			_kocca_sockets.Remove(s);
		}
		_remove_kocca_sockets.Clear();

		foreach(KoccaSocket s in _kocca_sockets){
			s.Update();
		}
	}

	public void RequestRankingScores(string name, int score)
	{
		// Only one ranking request runs at a time; calls made while one is pending are dropped.
		if (null != rankListWWW)
		{
			return;
		}
		
        string playerName = SaveData.GetPlayerName();

        string url = requestURL;
        if (string.IsNullOrEmpty(url))
        {
			return;
        }

		// Key and IV are looked up by index in the key table; the plaintext is device ID, saved
		// player name and score joined by slashes, and the encrypted string is appended directly
		// to the ranking URL.
		ushort key = 115;
		ushort key_vector = 698;
		AESCipher cipher = new AESCipher(KeyTable.Strings[key], KeyTable.Strings[key_vector]);
		string hs = cipher.Encrypt(string.Format("{0}/{1}/{2}", deviceID, playerName, score));
		
		Debug.Log("text = " + string.Format("{0}/{1}/{2}", deviceID, playerName, score));
		rankListWWW = new WWW(url + hs);
        Debug.Log("webURL = " + url + hs);
	}
	
	public void ParseRankList()
	{
		// A transport error sends the failure message with the error text and clears the request.
		if (null != rankListWWW.error)
		{
			if (null != _GravesPanel)
	        {
				// SendMessage finds receivers by these exact method names; DontRequireReceiver
				// keeps a missing method from raising an error.
				_GravesPanel.SendMessage("OnFailReqestRankingScores", rankListWWW.error, SendMessageOptions.DontRequireReceiver);
	        }

			rankListWWW = null;
	        return;
	    }
		
		RankListRoot rootData = null;
        // An empty or whitespace-only body gives a default root with score 0, rank 0 and no
        // entries, and leaves the saved best score unchanged.
        string dest = Encoding.UTF8.GetString(rankListWWW.bytes).Trim();
		try
        {
			if (0 < dest.Length)
			{
				StringReader sr = new StringReader(dest);
				XmlSerializer serializer = new XmlSerializer(typeof(RankListRoot));
				rootData = (RankListRoot)serializer.Deserialize(sr);
				// 서버에서 받아온 랭킹 점수로 적용한다.
				SaveData.SetGravesBestScore(rootData._score);
			}
			else
			{
				rootData = new RankListRoot();
			}

			if (null != _GravesPanel)
			{
				_GravesPanel.SendMessage("OnSuccessRequestRankingScores", rootData, SendMessageOptions.DontRequireReceiver);
			}
        }
        catch (Exception e)
        {
            // Any deserialization or save failure is reported to the panel as a failure, with the
            // exception message.
            Debug.Log(e.Message);
			if (null != _GravesPanel)
			{
				_GravesPanel.SendMessage("OnFailReqestRankingScores", e.Message, SendMessageOptions.DontRequireReceiver);
			}
        }
        finally
        {
            // Runs on success and on failure alike, so Update stops parsing this reply.
            rankListWWW = null;
        }
	}
	
	/// <summary>
	/// Only sockets added here are ticked by Update.
	/// </summary>
	public void AddKoccaSocket(KoccaSocket koccaSocket) {
		_kocca_sockets.Add(koccaSocket);
	}
	/// <summary>
	/// The removal is deferred, and the socket leaves the list at the start of the next Update.
	/// </summary>
	public void RemoveKoccaSocket(KoccaSocket koccaSocket) {
		_remove_kocca_sockets.Add(koccaSocket);
	}
}
