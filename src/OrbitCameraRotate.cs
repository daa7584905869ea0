using UnityEngine;

/// <summary>
/// On the garage's main camera. isScroll is true while the vehicles are being switched.
/// </summary>
public class OrbitCameraRotate : MonoBehaviour {

	public bool isScroll;
}
