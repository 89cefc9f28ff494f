/*
 * Runs the master server and players as separate processes on loopback, driving them by typed
 * commands and matching their printed lines. The master must be up before any player, since each
 * player waits for the master connection before taking its command. The last test turns this
 * process into a game server and then a client through NetworkManager's static state. It redirects
 * the console so its own events can be awaited, and restores it afterwards.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

/// <summary>
/// Jobs 5 and 6 between processes on loopback: the master server on 127.0.0.1, a game server on
/// 127.0.0.2 and a client on 127.0.0.3. The lobby's first Connect button is at screen (775,555).
/// </summary>
public class NetworkTests {
  private static Program master() {
    Program master = new Program("MasterServer", "127.0.0.1");
    master.waitFor("Master server on port 49610");
    return master;
  }

  /// <summary>
  /// The command is typed only after the master connection is printed, so it never runs
  /// unconnected.
  /// </summary>
  private static Program player(string bindAddress, string command) {
    Program player = new Program("Player", bindAddress);
    player.waitFor("Connected to master server");
    player.type(command);
    return player;
  }

  /// <summary>
  /// Opens the client's lobby and waits until it lists the game server.
  /// </summary>
  private static Program lobby(string serverAddress) {
    Program client = player("127.0.0.3", "client");
    client.waitFor("Game server available at " + serverAddress + ":49611");
    client.type("wait 1");
    // The line confirms the listed server's address, port and Connect button are drawn.
    client.waitFor("GUI: Label \"" + serverAddress + "\", Label \"49611\", Button \"Connect\"");
    return client;
  }

  [Fact]
  public void ClientJoinsAGameServerFromTheLobby() {
    using (Program master = NetworkTests.master())
    using (Program server = player("127.0.0.2", "server")) {
      // The lobby is opened only after the master has recorded the server, so the listing can
      // include it.
      master.waitFor("Recorded game server 127.0.0.2:49611");
      using (Program client = lobby("127.0.0.2")) {
        client.type("click 775 555");
        client.waitFor("Connected to server");
        client.waitFor("Scene Game");
        server.waitFor("Client is connected");
      }
    }
  }

  [Fact]
  public void ConnectWithNoAnswerDisconnectsAndMayBeTriedAgain() {
    using (Program master = NetworkTests.master()) {
      // The server process is killed once recorded, so the client's connect gets no answer while
      // the master still lists it.
      using (Program server = player("127.0.0.2", "server"))
        master.waitFor("Recorded game server 127.0.0.2:49611");
      using (Program client = lobby("127.0.0.2")) {
        client.type("click 775 555");
        client.waitFor("Disconnected from server");
        client.type("click 775 555");
        // Waiting for two occurrences confirms the second attempt also ran and disconnected.
        client.waitFor("Disconnected from server", 2);
      }
    }
  }

  /// <summary>
  /// A packet is its code as an int followed by the string, both written through Buffer.
  /// </summary>
  private static Buffer message(string text) {
    Buffer buffer = new Buffer();
    buffer.writeInt((int)PacketCode.Message);
    buffer.writeString(text);
    return buffer;
  }

  /// <summary>
  /// Calls manageNetworkInputs between 5 ms sleeps, up to 2000 times (about 10 s), then fails if
  /// the condition still does not hold.
  /// </summary>
  private static void poll(Func<bool> done) {
    for (int i = 0; i < 2000 && !done(); ++i) {
      NetworkManager.manageNetworkInputs();
      Thread.Sleep(5);
    }
    Assert.True(done());
  }

  /// <summary>
  /// This process plays a game server on 127.0.0.4 for a client player, and a client of a game
  /// server player.
  /// </summary>
  [Fact]
  public void PacketsReachTheClientsAndTheServer() {
    TextWriter console = Console.Out;
    // Console output goes to log so poll can find this process's "Client is connected".
    StringWriter log = new StringWriter();
    using (Program master = NetworkTests.master()) {
      try {
        Console.SetOut(log);
        Environment.SetEnvironmentVariable("MASTER_SERVER", "127.0.0.1");
        Environment.SetEnvironmentVariable("BIND_ADDRESS", "127.0.0.4");
        NetworkManager.initConnection();
        poll(NetworkManager.isConnectedToMasterServer);
        NetworkManager.indicateIsServer(true);
        using (Program client = lobby("127.0.0.4")) {
          client.type("click 775 555");
          poll(() => log.ToString().Contains("Client is connected"));
          NetworkManager.toClients(message("Hello clients"));
          client.waitFor("Hello clients");
        }
        using (Program server = player("127.0.0.2", "wait 1")) {
          NetworkManager.connectToServer("127.0.0.2", 49611);
          poll(NetworkManager.isConnectedToServer);
          NetworkManager.toServer(message("Hello server"));
          server.waitFor("Hello server");
        }
      } finally {
        Console.SetOut(console);
      }
    }
  }
}
