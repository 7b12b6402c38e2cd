/*
 * Finds achievements in the inspector array by KEY and forwards only positive progress to them.
 * Unknown keys log a warning.
 */
using UnityEngine;
using System.Linq;

public class AchievementManager : MonoBehaviour {

	public Achievement[] achievements;

    Achievement GetByName(string name)
    {
        // When KEYs repeat, the first match wins; returns null when nothing matches.
        return achievements.FirstOrDefault(achievement => achievement.KEY == name);
    }

    public void AddToAchievementProgress(string name, float progress) {
        if (progress <= 0) return;

        Achievement achievement = GetByName (name);
		if(achievement == null){
			Debug.LogWarning("AchievementManager::AddToAchievementProgress() - failed, the achievement does not exist");
			return;
		}

		if(achievement.AddProgress(progress)){
		}
	}
	
	void AchievementEarned(){
	}
}
