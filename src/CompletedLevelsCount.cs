/*
 * Shows, in a Text label at scene start, how many puzzles of one difficulty are done, read from
 * PlayerPrefs, over a fixed total of 20.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class CompletedLevelsCount : MonoBehaviour
{
    public string difficultyLevel;
    public Text levelCount;

    private void Start()
    {

        // difficultyLevel must be exactly Beginner, Advanced or Expert, or the label stays
        // unchanged; a missing PlayerPrefs key reads as 0, showing 0/20.
        if (difficultyLevel == "Beginner")
        {
            levelCount.text = PlayerPrefs.GetInt("BeginnerLevelsCompleted") + "/20";
        }
        else if (difficultyLevel == "Advanced")
        {
            levelCount.text = PlayerPrefs.GetInt("AdvancedLevelsCompleted") + "/20";
        }
        else if (difficultyLevel == "Expert")
        {
            levelCount.text = PlayerPrefs.GetInt("ExpertLevelsCompleted") + "/20";
        }
    }
}
