/// <summary>
/// Hands out ids from a static counter: 0, then 1, 2 and so on.
/// </summary>
public class Util {
	
	private static int id = 0;
	
	public static int freshId() {
		return id++;
	}
}
