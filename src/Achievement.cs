/*
 * Holds one achievement's inspector settings and keeps its running progress in PlayerPrefs under
 * KEY. Positive increments and completion are reported to EventManager using playServicesID.
 */
using UnityEngine;

[System.Serializable]
public class Achievement {
	public string KEY;
	public string title;
	public string description;

    public string playServicesID;
    public string iOSID;

	public Texture iconComplete;
	public Texture iconIncomplete;
	public int rewardPoints;
	public float targetProgress;
	public bool secret;
	
	[HideInInspector]
	public bool complete;
	
	float currentProgress;
	
	/// <summary>
	/// Returns true once complete, and a completed achievement reports completion again on every
	/// call. Progress is reread from PlayerPrefs each time, so stored 4 plus 1 with target 5
	/// completes.
	/// </summary>
	public bool AddProgress(float progress)
	{
		if(complete)
		{
			Complete();
			return true;
		}

		currentProgress = PlayerPrefs.GetFloat(KEY);
		currentProgress += progress;
		PlayerPrefs.SetFloat(KEY, currentProgress);

		// A fractional progress such as 0.5 casts to 0, which EventManager drops.
		if (progress > 0)
            EventManager.IncrementAchievement(playServicesID, (int)progress);
		

		if(currentProgress >= targetProgress)
		{
			complete = true;
			Complete();
			return true;
		}
		
		return false;
	}
	
	void Complete()
	{
        EventManager.CompleteAchievement(playServicesID);
	}
}
