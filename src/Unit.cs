/*
 * Base for units. Each instance keeps its class and takes a new id from Util.freshId.
 */
using System.Collections.Generic;

public abstract class Unit
{

	private int id;
	private Class unitClass;
	private List<Tuple<Module,ModuleData>> modules;

	public Unit(Class unitClass)
	{
		this.unitClass = unitClass;
		this.id = Util.freshId();
	}

	public int getID()
	{
		return this.id;
	}
}
