/// <summary>
/// First int of every packet; tells decode and the master server how to read the rest.
/// </summary>
public enum PacketCode {
  Message,
  Server,
  ServerAvailable
}
