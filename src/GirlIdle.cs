/*
 * Plays one of three random idle triggers every 5.3 to 8 seconds. When clicked, it marks itself
 * and asks MenuManager whether all are now clicked.
 */
using UnityEngine;

public class GirlIdle : MonoBehaviour {

	float cooldown;
	Animator anim;

	public bool clicked;
	public MenuManager menu;

	void Start () {
		anim = GetComponent<Animator>();
		RandomAnim();
	}

	void Update () {
		cooldown -= Time.deltaTime;
		if(cooldown <= 0){
			RandomAnim();
		}
	}

	void OnMouseDown(){
		clicked = true;
		menu.CheckGirls();
	}
		

	void RandomAnim(){
		cooldown = Random.Range(5.3f, 8f);
		// Integer Range excludes 3, so i is 0, 1 or 2.
		int i = Random.Range(0,3);
		if(i == 0){
			anim.SetTrigger("Idle1");
		} else if (i == 1){
			anim.SetTrigger("Idle2");
		} else {
			anim.SetTrigger("Idle3");
		}
	}
}
