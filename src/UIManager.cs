using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIManager : MonoBehaviour {

	public Text scoreText;
	public Animator fadeAnimator;
	public GameObject restartButton;
	public GameObject scorePopupPrefab;

	public void UpdateScoreText(int score){
		scoreText.text = score.ToString();
	}

	public IEnumerator StartGameFade(){
		fadeAnimator.SetTrigger("Fade");
		yield return new WaitForSeconds(1f);
	}

	public void ToggleRestartButton(bool show){
		restartButton.SetActive(show);
	}

	public void CreateScorePopup(Vector3 position, int score, int multiplier){
		GameObject popup = Instantiate(scorePopupPrefab, position, Quaternion.identity);
		string text = "+" + score;
		if (multiplier > 1)
			text += " x" + multiplier;
		popup.GetComponentInChildren<Text>().text = text;
		Destroy(popup, 1f);
	}

	public void TogglePause(){
		GameManager.instance.paused = !GameManager.instance.paused;
	}
}
