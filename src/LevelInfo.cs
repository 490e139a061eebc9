using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the best result of the puzzle
/// </summary>
public class LevelInfo : MonoBehaviour
{
    //save stars under the puzzle scene's name, never lower than before
    public void saveResult(int stars)
    {
        string puzzle = SceneManager.GetActiveScene().name;
        if (stars > PlayerPrefs.GetInt(puzzle))
        {
            PlayerPrefs.SetInt(puzzle, stars);
        }
    }
}
