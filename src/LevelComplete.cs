using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Progress of the puzzle's difficulty, read by CompletedLevelsCount
/// </summary>
public class LevelComplete : MonoBehaviour
{
    //scene names are "<Difficulty>Puzzle_<n>", e.g. BeginnerPuzzle_3
    public void completeLevel()
    {
        string scene = SceneManager.GetActiveScene().name;
        string difficultyLevel = scene.Substring(0, scene.IndexOf("Puzzle_"));
        int puzzle = int.Parse(scene.Substring(scene.IndexOf('_') + 1));

        //only raised, so replaying an earlier puzzle neither lowers nor doubles it
        if (puzzle > PlayerPrefs.GetInt(difficultyLevel + "LevelsCompleted"))
        {
            PlayerPrefs.SetInt(difficultyLevel + "LevelsCompleted", puzzle);
        }
    }
}
