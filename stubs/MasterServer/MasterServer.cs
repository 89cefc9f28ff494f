// Stands in for the game's master server, which is not part of this repository: a host on port
// 49610 that records the game servers and clients that tell it their role, announces every game
// server to every client, and prints what it does. Packets are read and written with the game's
// Buffer and PacketCode.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.Networking;

public static class MasterServer {
  private static int hostID, channelID;

  public static void Main() {
    NetworkTransport.Init();
    ConnectionConfig config = new ConnectionConfig();
    channelID = config.AddChannel(QosType.ReliableSequenced);
    hostID = NetworkTransport.AddHost(new HostTopology(config, 64), 49610);
    Console.WriteLine("Master server on port 49610");

    List<Tuple<string, int>> servers = new List<Tuple<string, int>>();
    List<int> clients = new List<int>();
    byte[] bytes = new byte[Constants.BUFFER_SIZE];
    while (true) {
      int outHostID, connectionID, outChannelID, size;
      byte error;
      NetworkEventType networkEvent = NetworkTransport.Receive(out outHostID, out connectionID, out outChannelID, bytes,
        bytes.Length, out size, out error);
      if (networkEvent == NetworkEventType.Nothing) {
        Thread.Sleep(10);
        continue;
      }
      string address;
      int port;
      NetworkTransport.GetConnectionInfo(hostID, connectionID, out address, out port, out error);
      if (networkEvent == NetworkEventType.ConnectEvent)
        Console.WriteLine("Connection " + connectionID + " from " + address + ":" + port);
      if (networkEvent != NetworkEventType.DataEvent)
        continue;

      Buffer packet = new Buffer(bytes);
      if ((PacketCode)packet.readInt() != PacketCode.Server)
        continue;
      string record;
      if (packet.readBool()) {
        servers.Add(new Tuple<string, int>(address, port));
        foreach (int client in clients)
          announce(client, address, port);
        record = "Recorded game server " + address + ":" + port;
      } else {
        clients.Add(connectionID);
        foreach (Tuple<string, int> server in servers)
          announce(connectionID, server._1, server._2);
        record = "Recorded client " + address + ":" + port;
      }
      Console.WriteLine(record);
      Buffer message = new Buffer();
      message.writeInt((int)PacketCode.Message);
      message.writeString(record);
      send(connectionID, message);
    }
  }

  private static void announce(int connectionID, string address, int port) {
    Buffer packet = new Buffer();
    packet.writeInt((int)PacketCode.ServerAvailable);
    packet.writeString(address);
    packet.writeInt(port);
    send(connectionID, packet);
    Console.WriteLine("Announced " + address + ":" + port + " to connection " + connectionID);
  }

  private static void send(int connectionID, Buffer packet) {
    byte error;
    NetworkTransport.Send(hostID, connectionID, channelID, packet.getArray(), packet.getLength(), out error);
  }
}
