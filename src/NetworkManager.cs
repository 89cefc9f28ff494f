using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Static networking state for one process; initConnection must run before any send, receive or
/// connect call, since they all use hostID and selfChannelID.
/// </summary>
public abstract class NetworkManager {
	private static int selfChannelID;
	// Host ID for all connections
	private static int hostID;
	// Client IDs that are connected to your server
	private static List<int> clientIDs = new List<int>();
	// Server ID that you are connected to
	private static int serverID;
	// Master server ID that you are connected to
	private static int masterServerID;
	// Is the source of truth for whether server is a server or client
	private static bool isAServer = true;

	// Bools
	private static bool connectedToMasterServer;
	private static bool connectedToServer;
	private static bool connectingToMasterServer;
	private static bool connectingToServer;
	
	public static void initConnection() {
		NetworkTransport.Init();

		ConnectionConfig config = new ConnectionConfig ();
		// The single channel is reliable and in order, so packets decode in the order they were
		// sent.
		selfChannelID = config.AddChannel(QosType.ReliableSequenced);
		// Creating a topology is like building a rule with a specific ID
		HostTopology topology = new HostTopology(config, 64); // number of connections to allow
		// Host = server and sends and receives info
		// Client = can only connect to server and send and receive to it
		hostID = NetworkTransport.AddHost(topology, 49611); // 49611 = client port
		byte error;
		// The connection completes asynchronously; connectedToMasterServer is only set once the
		// ConnectEvent arrives in manageNetworkInputs. MASTER_SERVER, when set, overrides the address.
		masterServerID = NetworkTransport.Connect(hostID, System.Environment.GetEnvironmentVariable("MASTER_SERVER") ?? "203.0.113.10", 49610, 0, out error); // Connect to master server
	}
	/// <summary>
	/// Records the role locally and tells the master server: an int packet code followed by the
	/// bool.
	/// </summary>
	public static void indicateIsServer(bool value) {
		isAServer = value;
		Buffer outBuffer = new Buffer();
		outBuffer.writeInt ((int) PacketCode.Server);
		outBuffer.writeBool (value);
		byte error;
		NetworkTransport.Send(hostID, masterServerID, selfChannelID, outBuffer.getArray(), outBuffer.getLength(), out error);
	}

	/// <summary>
	/// Handles at most one network event per call, so it has to be polled every frame to drain the
	/// queue.
	/// </summary>
	public static void manageNetworkInputs() {
		int outHostID, outConnectionID, outChannelID, outSize;
		// Messages larger than BUFFER_SIZE bytes do not fit this receive buffer.
		byte[] buffer = new byte[Constants.BUFFER_SIZE];
		byte error;
		NetworkEventType networkEvent = NetworkTransport.Receive (out outHostID, out outConnectionID, out outChannelID, 
			buffer, Constants.BUFFER_SIZE, out outSize, out error);
	    switch (networkEvent) {
	    // Someone has connected
	    case NetworkEventType.ConnectEvent:   
	    	// Connections are told apart by connection ID; any other ID is treated as an incoming
	    	// client.
	    	if(outConnectionID == masterServerID) {
	    		Debug.Log("Connected to master server");
	    		connectedToMasterServer = true;
	    	} else if(outConnectionID == serverID) {
	    		Debug.Log("Connected to server");
	    		connectedToServer = true;
	    		// The game starts only after the game server connection is confirmed, not when
	    		// connectToServer is called.
	    		Immortal.startGame();
	    	} else {
	    		Debug.Log("Client is connected");
	    		clientIDs.Add(outConnectionID);
	    	}
	        break;
	    // Someone has sent us a message
	    case NetworkEventType.DataEvent:
	    	Buffer inBuffer = new Buffer(buffer);
	    	decode(inBuffer);
	    	break;
	    // Someone has disconnected
	    case NetworkEventType.DisconnectEvent:  
	    	if(outConnectionID == masterServerID) {
	    		Debug.Log("Disconnected from master server");
	    		connectedToMasterServer = false;
	    	} else if(outConnectionID == serverID) {
	    		Debug.Log("Disconnected from server");
				// Clearing this lets connectToServer try again; connectedToServer stays as it was.
				connectingToServer = false;
	    	}
	        break;
	    }
	}

	/// <summary>
	/// Every packet starts with an int PacketCode; the remaining fields are read in the order the
	/// sender wrote them. Unknown codes are ignored.
	/// </summary>
	private static void decode(Buffer buffer) {
		PacketCode packetCode = (PacketCode) buffer.readInt();
		switch (packetCode) {
			case PacketCode.Message:
				string msg = buffer.readString();
				Debug.Log (msg);
				break;
			case PacketCode.ServerAvailable:
				string ip = buffer.readString();
				int port = buffer.readInt();
				Debug.Log ("Game server available at " + ip + ":" + port);
				Immortal.addServerToList(ip, port);
				break;
		}
	}
	
	// Called by UI
	public static void connectToServer(string ip, int port) {
		// Ignores repeated requests while an attempt is pending, so serverID is not overwritten.
		if(connectingToServer)
			return;
		byte error;
		serverID = NetworkTransport.Connect(hostID, ip, port, 0, out error);
		// A connect refused at once sends no disconnect event, so it leaves no attempt pending.
		connectingToServer = error == 0;
	}

	public static bool isServer() {return isAServer;}
	public static bool isConnectedToMasterServer() {return connectedToMasterServer;}
	public static bool isConnectedToServer() {return connectedToServer;}

	public static void toServer(Buffer buffer) {
		byte error;
		NetworkTransport.Send(hostID, serverID, selfChannelID, buffer.getArray(), buffer.getLength(), out error);
	}

	public static void toClients(Buffer buffer) {
		foreach(int cID in clientIDs) {
			byte error;
			NetworkTransport.Send(hostID, cID, selfChannelID, buffer.getArray(), buffer.getLength(), out error);
		}
	}
}
