using UnityEngine;

/// <summary>
/// On each vehicle's "Wheels" child. Each child of it is one wheel set, in index order.
/// </summary>
public class Wheels : MonoBehaviour {

	/// <summary>
	/// Shows wheel set index and hides the others.
	/// </summary>
	public void UpdateWheels(int index) {
		int i = 0;
		foreach (Transform wheelSet in transform) {
			wheelSet.gameObject.SetActive(i == index);
			i++;
		}
	}
}
