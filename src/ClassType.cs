/// <summary>
/// Kind of unit a Class describes, given with the files it is loaded from.
/// </summary>
public enum ClassType {
  Ship
}
