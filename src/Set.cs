/*
 * Set backed by a dictionary that maps each element to the instance first stored for it, so
 * callers can swap an equal object for that stored instance. Equality and hashing come from T, and
 * iteration follows the dictionary's key order.
 */
using System.Collections.Generic;
using System.Collections;

public class Set<T> : IEnumerable<T> {

	Dictionary<T,T> dic = new Dictionary<T, T>();

	public Set () {}

	public Set (IEnumerable<T> list) {
		addRange(list);
	}
		
	/// <summary>
	/// Returns the stored equal instance, or stores and returns elem when there is none.
	/// getEquivalent does the same lookup without storing.
	/// </summary>
	public T getUnique(T elem) {
		if (dic.ContainsKey (elem)) {
			return dic [elem];
		} else {
			dic.Add (elem, elem);
			return elem;
		}
	}

	public void add(T elem) {
		if (contains(elem)) {
			return;
		}
		dic.Add(elem,elem);
	}

	public void addRange (IEnumerable<T> list) {
		foreach (T elem in list) {
			this.add (elem);
		}
	}

	public bool contains(T elem) {
		return dic.ContainsKey (elem);
	}

	public void remove(T elem) {
		dic.Remove (elem);
	}

	public T getEquivalent(T elem) {
		if (dic.ContainsKey (elem)) {
			return dic [elem];
		} else {
			return elem;
		}
	}

	public Set<T> intersection (Set<T> other) {
		Set<T> res = new Set<T> ();
		// The result keeps this set's instances.
		foreach (T elem in this) {
			if (other.contains (elem)) {
				res.add (elem);
			}
		}
		return res;
	}

	public int count () {
		return dic.Count;
	}

	public IEnumerator<T> GetEnumerator ()
	{
		return dic.Keys.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}

	public List<T> toList () {
		List<T> res = new List<T> ();
		foreach (T elem in dic.Keys) {
			res.Add (elem);
		}
		return res;
	}

	public void clear () {
		dic.Clear ();
	}
}
