using UnityEngine;

public class ReviewPopup : MonoBehaviour {

	public GameObject popup;
	public string storeURL;

	static ReviewPopup instance;

	void Awake () {
		instance = this;
	}

	public static void SetupReview(){
		instance.popup.SetActive(true);
	}

	public void Review(){
		// -1 turns the prompt off for good.
		PlayerPrefs.SetInt(GameManager.PREFS_REVIEW_COUNT, -1);
		Application.OpenURL(storeURL);
		popup.SetActive(false);
	}

	public void Close(){
		popup.SetActive(false);
	}
}
