/// <summary>
/// Mutable pair of two values, read and set through _1 and _2.
/// </summary>
public class Tuple<A, B> {

	public Tuple (A first, B second) {
		this._1 = first;
		this._2 = second;
	}

	public A _1 {get; set;}
	public B _2 {get; set;}
}
