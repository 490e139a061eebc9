using UnityEngine;

/// <summary>
/// Block movement script
/// </summary>
public class MoveBlock : MonoBehaviour
{

    //variables
    private Vector3 screenPoint;
    private Vector3 originScreenPoint;
    /// <summary>
    /// A drag must pass 90 screen pixels from the press point before a move fires; pressing at
    /// y=400 moves up once the pointer passes y=490.
    /// </summary>
    private float offset = 90;
    /// <summary>
    /// Cleared after one move and set again only on the next press, so one drag moves a block at
    /// most one cell.
    /// </summary>
    private bool first;
    private BoardManager boardManager;
    public int row;
    public int column;
    AudioSource[] audioSources;
    private HintManager hintManager;
    public bool blockMoved;

    /// <summary>
    /// Shared by every block and indexed [row, column] from 0 to 3; a null cell is the free space a
    /// block may slide into.
    /// </summary>
    public static GameObject[,] initialPositions = new GameObject[4, 4];

    //store initial position
    void Start() {
        // Each block claims the cell from its own row and column, so two blocks given the same
        // cell overwrite one another here.
        initialPositions[row, column] = this.gameObject;
        Debug.Log("InitialPositions["+row+"]["+column+"] -> "+gameObject.name);

        //Get reference for board manager
        boardManager = GameObject.Find("Board").GetComponent<BoardManager>();

        audioSources = GameObject.Find("AudioManager").GetComponents<AudioSource>();

        hintManager = GameObject.Find("HintManager").GetComponent<HintManager>();
    }

    //on mouse press object
    void OnMouseDown()
    {
        //set local position
        screenPoint = Camera.main.WorldToScreenPoint(this.transform.localPosition);
        // Thresholds are measured from where the press began, not from the block's current
        // position; z keeps the block's screen depth.
        originScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        first = true;                
    }

    //on mouse drag object
    void OnMouseDrag()
    {
        DetectionManager.firstTime = true;
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

        // Set on any drag frame, even when no cell changes.
        blockMoved = true;

        //determine wether moving block to left or right
        //based on boolean var "first", this ensures an block is only moved one free space in a single mouse drag

        //UP MOVEMENT
        if (curScreenPoint.y > originScreenPoint.y + offset && first) {

            // if not at top row and if there isnt another block in it
            if(row > 0 && initialPositions[row-1, column] == null) {
                //reset current inital position
                initialPositions[row,column] = null;

                //translate to new free space, left or right
                LeanTween.move(this.gameObject, boardManager.boardSpaces[row-1,column].transform.position, 0.05f);

                //update new free space in the board
                initialPositions[row-1, column] = this.gameObject;

                //common
                row--;
                // The four direction checks run in sequence in one frame; clearing this stops a
                // diagonal drag from also moving right or left in the same frame.
                first = false;

                //increase number of moves
                BoardManager.numMoves++;
                //if number of moves ecxeeds #star moves values then lose star

                if(BoardManager.numMoves > boardManager.threeStarsMoves && BoardManager.numMoves < boardManager.twoStarsMoves) {
                    // With limits 10, 15 and 20, moves 11 to 14 clear threeStars and moves 16 to
                    // 19 clear twoStars.
                    BoardManager.threeStars = false;
                }else if(BoardManager.numMoves > boardManager.twoStarsMoves && BoardManager.numMoves < boardManager.oneStarMoves) {
                    BoardManager.twoStars = false;
                }

                // Index 1 needs at least two AudioSource components on AudioManager.
                audioSources[1].Play();

                // Any successful move hides a showing solution, since it no longer matches the
                // board.
                if(hintManager.solutionShowing){
                    hintManager.hideSolution();
                }
            }
            DetectionManager.firstTime = true;
        }

        //DOWN MOVEMENT
        if (curScreenPoint.y < originScreenPoint.y - offset && first) {
            // if not at bottom row and if there isnt another block in it
            if(row < 3 && initialPositions[row+1, column] == null) {
                //reset current inital position
                initialPositions[row,column] = null;

                //translate to new free space, left or right
                LeanTween.move(this.gameObject, boardManager.boardSpaces[row+1,column].transform.position, 0.05f);

                //update new free space in the board
                initialPositions[row+1, column] = this.gameObject;

                //common
                row++;
                // Same order as the up move: free the old cell, tween, claim the new cell, then
                // update the index.
                first = false;

                //increase number of moves
                BoardManager.numMoves++;
                //if number of moves ecxeeds #star moves values then lose star
                if(BoardManager.numMoves > boardManager.threeStarsMoves && BoardManager.numMoves < boardManager.twoStarsMoves) {
                    BoardManager.threeStars = false;
                }else if(BoardManager.numMoves > boardManager.twoStarsMoves && BoardManager.numMoves < boardManager.oneStarMoves) {
                    BoardManager.twoStars = false;
                }

                audioSources[1].Play();

                if(hintManager.solutionShowing){
                    hintManager.hideSolution();
                }
            }
        }

        //RIGHT MOVEMENT
        if (curScreenPoint.x > originScreenPoint.x + offset && first) {
            // if not at end column and if there isnt another block in it
            if(column < 3 && initialPositions[row, column+1] == null) {
                //reset current inital position
                initialPositions[row,column] = null;

                //translate to new free space, left or right
                LeanTween.move(this.gameObject, boardManager.boardSpaces[row,column+1].transform.position, 0.05f);

                //update new free space in the board
                initialPositions[row, column+1] = this.gameObject;

                //common
                column++;
                // Same order as the up move; the column changes only after both cells are updated.
                first = false;

                //increase number of moves
                BoardManager.numMoves++;
                //if number of moves ecxeeds #star moves values then lose star
                if(BoardManager.numMoves > boardManager.threeStarsMoves && BoardManager.numMoves < boardManager.twoStarsMoves) {
                    BoardManager.threeStars = false;
                }else if(BoardManager.numMoves > boardManager.twoStarsMoves && BoardManager.numMoves < boardManager.oneStarMoves) {
                    BoardManager.twoStars = false;
                }

                audioSources[1].Play();

                if(hintManager.solutionShowing){
                    hintManager.hideSolution();
                }
            }
        }

        //LEFT MOVEMENT
        if (curScreenPoint.x < originScreenPoint.x - offset && first) {
            // if not at start column and if there isnt another block in it
            if(column > 0 && initialPositions[row, column-1] == null) {
                //reset current inital position
                initialPositions[row,column] = null;

                //translate to new free space, left or right
                LeanTween.move(this.gameObject, boardManager.boardSpaces[row,column-1].transform.position, 0.05f);

                //update new free space in the board
                initialPositions[row, column-1] = this.gameObject;

                //common
                column--;
                first = false;

                //increase number of moves
                BoardManager.numMoves++;
                //if number of moves ecxeeds #star moves values then lose star
                if(BoardManager.numMoves > boardManager.threeStarsMoves && BoardManager.numMoves < boardManager.twoStarsMoves) {
                    BoardManager.threeStars = false;
                }else if(BoardManager.numMoves > boardManager.twoStarsMoves && BoardManager.numMoves < boardManager.oneStarMoves) {
                    BoardManager.twoStars = false;
                }

                audioSources[1].Play();

                if(hintManager.solutionShowing){
                    hintManager.hideSolution();
                }
            }
        }

    }
}
