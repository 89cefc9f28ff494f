/*
 * A unit placed on the map. The constructor clones a prefab at the vertex position with z -50,
 * sets its sprite from the class, links the clone's UnitBehavior back to this object and starts
 * unselected.
 */
using UnityEngine;

public class DeployedUnit : Unit
{
	
	private bool selected;
	private Vertex position;
	private GameObject gameObject;

	public DeployedUnit(Class unitClass, Vertex position, GameObject unit) : base(unitClass)
	{
		this.position = position;
		this.gameObject = Object.Instantiate(unit, Converter.mapToGameCoo(position,-50), Quaternion.identity);
		gameObject.GetComponent<SpriteRenderer>().sprite = unitClass.getSprite(); 
		gameObject.GetComponent<UnitBehavior>().setUnit(this);
		this.setSelected(false);
	}

	public void setSelected(bool selected)
	{
		this.selected = selected;
		// Shows or hides the SpriteRenderer on each direct child, so every child needs one.
		foreach (Transform child in gameObject.transform) {
			child.gameObject.GetComponent<SpriteRenderer>().enabled = selected;
		}
	}

	public void scaleSprite(float amount)
	{
		gameObject.transform.localScale *= amount;
	}

	public Vertex getPosition()
	{
		return position;
	}
}
