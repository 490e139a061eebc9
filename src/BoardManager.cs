using UnityEngine;

/// <summary>
/// Board of the puzzle: its spaces, the puzzle's star limits and its hidden solution
/// </summary>
public class BoardManager : MonoBehaviour
{
    //moves made and stars still earned, shared by the blocks
    public static int numMoves;
    public static bool threeStars;
    public static bool twoStars;
    public static bool oneStar;

    //star limits of this puzzle
    public int threeStarsMoves;
    public int twoStarsMoves;
    public int oneStarMoves;

    //board spaces [row, column], from the Board's 16 children in row order
    public GameObject[,] boardSpaces = new GameObject[4, 4];

    //solution blocks shown by a hint
    public GameObject[] blocksSolution;

    void Awake()
    {
        // Static, so reset for every puzzle before any block can move.
        numMoves = 0;
        threeStars = true;
        twoStars = true;
        oneStar = true;

        for (int i = 0; i < 16; i++)
        {
            boardSpaces[i / 4, i % 4] = transform.GetChild(i).gameObject;
        }
    }
}
