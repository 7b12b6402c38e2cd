/*
 * Fills a points meter from kills, and once the tally reaches pointsRequiredToPowerup it spawns a
 * random buff prefab under GameManager's buffHolder. While a buff is active, points are ignored
 * and the slider shows the buff's remaining time. When activeBuff becomes null, the slider returns
 * to the default sprite and point fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffManager : MonoBehaviour {
    public GameObject[] buffs;

    public float pointsRequiredToPowerup;
    public Slider pointSlider;

    int currentPoints;

    public Buff activeBuff;

    public Image sliderForeground;
    public Image sliderBackground;

    public Sprite defaultSprite;

    public float percentFill;


    public AudioSource source;
    public AudioEvent buffAudioEvent;

    public Animator anim;

	void Start () {
        ResetTally();
	}

    void Update(){
        UpdateUISlider();
    }

    public void AddToPoints(int points){
        // Kills made during an active buff add nothing to the tally.
        if(activeBuff == null){
            currentPoints += points;
            UpdateUISlider();
            CheckPointTally();
        }
    }

    void CheckPointTally(){
        if (currentPoints >= pointsRequiredToPowerup){
            CreateRandomBuff();
            ResetTally();
        }
    }

    void CreateRandomBuff()
    {
        anim.SetTrigger("ExpandOut");
        // Integer Random.Range excludes its upper bound, so every index of buffs can be chosen.
        GameObject buffToSpawn = Instantiate(buffs[Random.Range(0, buffs.Length)], Vector3.zero, Quaternion.identity);
        buffToSpawn.transform.SetParent(GameManager.instance.buffHolder);
		activeBuff = buffToSpawn.GetComponent<Buff>();
        UpdateSliderImage();

        buffAudioEvent.Play(source);

        EventManager.IncrementEvent("EVENT_ID_BUFFS_SPAWNED", 1);
    }

    void UpdateUISlider(){
        if(activeBuff == null){
            // Comparing the sprite makes the reset and its Shrink trigger run once, not every
            // frame.
            if(sliderBackground.sprite != defaultSprite){
                ResetSliderImage();
            }

            // The float divisor makes this float division, so 3 of 10 points gives 30.
            percentFill = (currentPoints / pointsRequiredToPowerup) * 100f;
        } else {
            // Fill counts down from 100 as the buff's timeLeft falls toward zero.
            percentFill = (activeBuff.timeLeft / activeBuff.buffTimeLength) * 100f;
        }
        pointSlider.value = percentFill;
    }

    public void ResetTally(){
        currentPoints = 0; 
    }

    void UpdateSliderImage(){
        sliderForeground.sprite = activeBuff.buffIcon;
        sliderBackground.sprite = activeBuff.buffIcon;
    }

    void ResetSliderImage(){
        sliderBackground.sprite = defaultSprite;
        sliderForeground.sprite = defaultSprite;
        anim.SetTrigger("Shrink");
    }
}
