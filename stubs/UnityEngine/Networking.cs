// Stand-in for Unity's low-level network transport (not rebuilt): a small working transport over
// UDP datagrams between processes, with only the members that src and stubs/MasterServer call.
// Each datagram starts with its kind: a connection request, its answer, or data. Connections are
// told apart by the peer's address and port; ids count from 1 in each host.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine.Networking {
  public enum QosType {
    ReliableSequenced
  }

  public enum NetworkEventType {
    DataEvent,
    ConnectEvent,
    DisconnectEvent,
    Nothing
  }

  public class ConnectionConfig {
    private byte channels;

    public byte AddChannel(QosType value) {
      return channels++;
    }
  }

  public class HostTopology {
    public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections) {
    }
  }

  public static class NetworkTransport {
    private const byte Request = 0, Answer = 1, Data = 2;
    // A connection request with no answer after this long ends in a DisconnectEvent.
    private static readonly TimeSpan connectTimeout = TimeSpan.FromSeconds(3);

    private class Host {
      public UdpClient socket;
      // peers[id - 1] is the address of connection id.
      public List<IPEndPoint> peers = new List<IPEndPoint>();
      public Dictionary<int, DateTime> requests = new Dictionary<int, DateTime>();
    }

    private static readonly List<Host> hosts = new List<Host>();

    public static void Init() {
    }

    /// <summary>
    /// Binds the port on the address in BIND_ADDRESS, or on every address when it is unset.
    /// </summary>
    public static int AddHost(HostTopology topology, int port) {
      string bindAddress = Environment.GetEnvironmentVariable("BIND_ADDRESS");
      IPAddress address = string.IsNullOrEmpty(bindAddress) ? IPAddress.Any : IPAddress.Parse(bindAddress);
      hosts.Add(new Host { socket = new UdpClient(new IPEndPoint(address, port)) });
      return hosts.Count - 1;
    }

    public static int Connect(int hostId, string address, int port, int exceptionConnectionId, out byte error) {
      Host host = hosts[hostId];
      host.peers.Add(new IPEndPoint(IPAddress.Parse(address), port));
      host.requests[host.peers.Count] = DateTime.UtcNow;
      host.socket.Send(new byte[] {Request}, 1, host.peers[host.peers.Count - 1]);
      error = 0;
      return host.peers.Count;
    }

    public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error) {
      Host host = hosts[hostId];
      // 2 is Unity's error for a connection id that does not exist.
      error = (byte)(connectionId < 1 || connectionId > host.peers.Count ? 2 : 0);
      if (error != 0)
        return false;
      byte[] datagram = new byte[size + 1];
      datagram[0] = Data;
      Array.Copy(buffer, 0, datagram, 1, size);
      host.socket.Send(datagram, datagram.Length, host.peers[connectionId - 1]);
      return true;
    }

    /// <summary>
    /// Never blocks: returns the first event of any host, or Nothing.
    /// </summary>
    public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer,
        int bufferSize, out int receivedSize, out byte error) {
      channelId = 0;
      receivedSize = 0;
      error = 0;
      for (hostId = 0; hostId < hosts.Count; ++hostId) {
        Host host = hosts[hostId];
        foreach (KeyValuePair<int, DateTime> request in host.requests) {
          if (DateTime.UtcNow - request.Value > connectTimeout) {
            connectionId = request.Key;
            host.requests.Remove(connectionId);
            return NetworkEventType.DisconnectEvent;
          }
        }
        while (host.socket.Available > 0) {
          IPEndPoint from = null;
          byte[] datagram = host.socket.Receive(ref from);
          connectionId = host.peers.IndexOf(from) + 1;
          if (datagram[0] == Request) {
            if (connectionId == 0) {
              host.peers.Add(from);
              connectionId = host.peers.Count;
            }
            host.socket.Send(new byte[] {Answer}, 1, from);
            return NetworkEventType.ConnectEvent;
          }
          if (datagram[0] == Answer && host.requests.Remove(connectionId))
            return NetworkEventType.ConnectEvent;
          if (datagram[0] == Data && connectionId > 0) {
            receivedSize = Math.Min(datagram.Length - 1, bufferSize);
            Array.Copy(datagram, 1, buffer, 0, receivedSize);
            return NetworkEventType.DataEvent;
          }
        }
      }
      hostId = 0;
      connectionId = 0;
      return NetworkEventType.Nothing;
    }

    public static void GetConnectionInfo(int hostId, int connectionId, out string address, out int port, out byte error) {
      IPEndPoint peer = hosts[hostId].peers[connectionId - 1];
      address = peer.Address.ToString();
      port = peer.Port;
      error = 0;
    }
  }
}
