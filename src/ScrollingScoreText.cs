using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rolls its number up toward the score.
/// </summary>
public class ScrollingScoreText : MonoBehaviour {

	public float scrollSpeed;

	float shownScore;
	Text text;

	void Start () {
		text = GetComponent<Text>();
	}

	void Update () {
		shownScore = Mathf.Min(shownScore + scrollSpeed * Time.deltaTime, GameManager.instance.score);
		text.text = ((int)shownScore).ToString();
	}

	public void RestartScrollText(){
		shownScore = 0;
	}
}
