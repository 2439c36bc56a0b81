/*
 * Forwards Unity's OnGUI calls to the Reporter component on the same object.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {

	private Reporter reporter;

	void Awake() {
		reporter = gameObject.GetComponent<Reporter>();
	}

	void OnGUI() {
		reporter.OnGUIDraw();
	}
}
