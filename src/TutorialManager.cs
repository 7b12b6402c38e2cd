using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {

	public GameObject tutorialPanel;

	/// <summary>
	/// Shows the tutorial until the player taps.
	/// </summary>
	public IEnumerator BeginTutorial(){
		tutorialPanel.SetActive(true);
		while (!Input.GetMouseButtonDown(0))
			yield return null;
		tutorialPanel.SetActive(false);
	}
}
