/*
 * Passes clicks to GameController.unitClicked and applies the returned selection; setUnit must be
 * called first.
 */
using UnityEngine;

public class UnitBehavior : MonoBehaviour
{

	private DeployedUnit unit;

	private void OnMouseDown () {
		unit.setSelected(GameController.unitClicked(unit));
	}

	public void setUnit(DeployedUnit unit) {
		this.unit = unit;
	}
}
