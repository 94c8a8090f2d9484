using UnityEngine;

/// <summary>
/// Component for soldiers under a low graphics configuration: it sits on the soldier's second mesh,
/// which is stripped when the graphics preset has no soldier second mesh.
/// </summary>
public class Soldier_LowConfig : MonoBehaviour {

	void Start () {
		if (!GraphConfigManagementBFF.IsEnabled(GraphConfigManagementBFF.BFFGraphElement.SoldierSecondMesh)) {
			gameObject.SetActive(false);
		}
	}
}
