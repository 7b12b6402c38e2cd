using UnityEngine;

public class BackgroundControl : MonoBehaviour {

	public GameObject[] backgrounds;

	int current;

	/// <summary>
	/// Shows the next background, from the last back to the first.
	/// </summary>
	public void ChangeBackground(){
		backgrounds[current].SetActive(false);
		current = (current + 1) % backgrounds.Length;
		backgrounds[current].SetActive(true);
	}
}
