/*
 * Sits on each connection sensor of a puzzle block and tracks, through 2D trigger events, which
 * neighbouring block's Connection collider it touches. Each new contact runs check. check walks
 * from the Start object through touching blocks, and if the chain reaches the Goal it moves the
 * ball along the path with LeanTween. It then shows the level-complete panel, lights the stars and
 * saves the result. blocksConnected, canCheck and firstTime are static and shared by every sensor.
 * check does nothing until firstTime has been set true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DetectionManager : MonoBehaviour
{
    /// <summary>
    /// True while this sensor overlaps a Connection collider; the exit handler counts sibling
    /// sensors with this false.
    /// </summary>
    public bool isConnected;
    /// <summary>
    /// The neighbouring block: the parent of the Connection collider being touched, or null when
    /// nothing is touched.
    /// </summary>
    public GameObject blockInConnection;
    public GameObject connection;
    /// <summary>
    /// Shared by every sensor in the scene; each sensor's Start clears it, and OnTriggerExit2D
    /// removes entries.
    /// </summary>
    public static List<GameObject> blocksConnected = new List<GameObject>();
    /// <summary>
    /// Set back to true by the wait coroutine after its delay.
    /// </summary>
    public static bool canCheck = true;
    /// <summary>
    /// Path built by check. Index 0 is the Start object, followed by each linked block in order;
    /// ballMove removes the Start entry before tweening.
    /// </summary>
    public List<GameObject> finalBlocks = new List<GameObject>();
    private GameObject canvas1;
    private AudioSource[] audioSources;
    private LevelInfo levelInfo;
    /// <summary>
    /// Gates check. Start sets it false, and a successful path sets it false again, so the win
    /// sequence runs once until something sets it true.
    /// </summary>
    public static bool firstTime;




    // Use this for initialization
    void Start()
    {
        blocksConnected.Clear();
        audioSources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        levelInfo = GameObject.Find("LevelInfo").GetComponent<LevelInfo>();
        blockInConnection = null;
        firstTime = false;



    }


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Connection")
        {
            isConnected = true;
            // Connection colliders are children of their block, so the parent is the neighbouring
            // block itself.
            blockInConnection = col.gameObject.transform.parent.gameObject;
            connection = col.gameObject;
            // Every new contact reruns the full path search, so whichever block closes the chain
            // triggers the win.
            check();
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Connection")
        {
            isConnected = false;
            blockInConnection = null;
            connection = null;
            // Counts the sensors on this block that touch nothing, this one included, since its
            // flag was just cleared.
            int count = 0;
            foreach (Transform child in this.transform.parent)
            {
                if (child.GetComponent<DetectionManager>()!=null && !child.GetComponent<DetectionManager>().isConnected )
                {
                    count++;
                }
            }
            // The block leaves blocksConnected only when exactly two of its sensors are free;
            // Remove has no effect if the block is not listed.
            if (count == 2)
            {
                blocksConnected.Remove(this.transform.parent.gameObject);
            } 

        }
    }

    /// <summary>
    /// Coroutine: after the delay it clears the parent MoveBlock's blockMoved flag and reopens
    /// canCheck, so the parent must have a MoveBlock.
    /// </summary>
    IEnumerator wait(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        transform.parent.GetComponent<MoveBlock>().blockMoved = false;
        canCheck = true;
    }



    void check()
    {
        // Proceeds only if the first child sensor of the Start-tagged object touches a block,
        // meaning the path has its first link.
        if (firstTime && GameObject.FindWithTag("Start").transform.GetChild(0).GetComponent<DetectionManager>().blockInConnection != null)
        {
            bool final = false;
            finalBlocks.Clear();
            GameObject start = GameObject.FindWithTag("Start");
            finalBlocks.Add(start);
            // Seeding two entries lets the loop compare each sensor's neighbour with the
            // second-to-last block, so the walk never turns back.
            finalBlocks.Add(start.transform.GetChild(0).GetComponent<DetectionManager>().blockInConnection);

            GameObject goal = GameObject.FindWithTag("Goal");

            while (!final)
            {
                Transform lastBlock = finalBlocks[finalBlocks.Count - 1].transform; //pegar o ultimo bloco conectado
                Debug.Log(lastBlock.name);
                GameObject nextConnection = null;
                foreach (Transform child in lastBlock) // percorrer as conexões
                {
                    // A sensor whose neighbour is not the previous block is the outgoing one, and
                    // the last such child wins. A free sensor also qualifies, because null differs
                    // from the previous block; the null test below then ends the walk.
                    if (child.gameObject.GetComponent<DetectionManager>() != null && child.gameObject.GetComponent<DetectionManager>().blockInConnection != finalBlocks[finalBlocks.Count - 2])
                    {
                        nextConnection = child.gameObject;
                    }
                    else if(child.gameObject.GetComponent<DetectionManager>() != null && child.gameObject.GetComponent<DetectionManager>().blockInConnection == null)
                    {
                        final = true;
                        Debug.Log("NOPE!!!"); 
                    }
                }

                if (finalBlocks.Contains(goal))  // controle se for o final ou nao, sair do while
                {
                    final = true;
                }
                else if (nextConnection.GetComponent<DetectionManager>().blockInConnection != null)
                {
                    finalBlocks.Add(nextConnection.GetComponent<DetectionManager>().blockInConnection);   // adiciona o próximo bloco
                }
                else
                {
                    final = true;
                }
            }
            // Only a chain ending at the Goal starts the ball; clearing firstTime first keeps
            // later trigger events from rerunning the sequence.
            if (finalBlocks.Contains(goal))
            {
                firstTime = false;
                ballMove();
            }
        }
    }

    void ballMove()
    {
        // This sound plays while the ball travels and is stopped in completeLevel.
        audioSources[6].Play();
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");   //pegar todos os objetos com a tag Block
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button"); //pegar todos os objetos com a tag Button

        // Freezing block colliders and buttons keeps the path from changing while the ball moves
        // along it.
        foreach (GameObject block in blocks)
        {
            block.GetComponent<BoxCollider2D>().enabled = false;  //desabilitar colliders
        }

        foreach (GameObject button in buttons)
        {
            button.GetComponent<Button>().interactable = false;    //desabilitar dos botões   
        }
        foreach(GameObject final in finalBlocks)
        {
            Debug.Log("Final Block " + final.name + " / ");
        }

        GameObject ball = GameObject.Find("Ball");      
        // LeanTween.move with an array treats it as cubic bezier segments of four points each:
        // start, two controls, end. Every crossed block adds four points plus four for Start, so n
        // blocks need 4n+4 slots, and 60 fits up to 14 blocks; Array.Resize trims the rest.
        Vector3[] allPositions = new Vector3[60];
        allPositions[0] = ball.transform.position;
        allPositions[1] = finalBlocks[0].transform.position;
        allPositions[2] = finalBlocks[0].transform.position;
        // The segment from Start ends at the first block's Connection child with the same name as
        // the one Start's sensor touches. Renaming it Last marks where the ball enters that block.
        allPositions[3] = finalBlocks[1].transform.Find(finalBlocks[0].transform.GetChild(0).GetComponent<DetectionManager>().connection.name).position;
        finalBlocks[0].transform.GetChild(0).GetComponent<DetectionManager>().connection.gameObject.name = "Last";
        // With Start gone, finalBlocks holds only the crossed blocks, and j indexes them in step
        // with the foreach.
        finalBlocks.RemoveAt(0);
        int i = 4;
        int j = 0;
        foreach (GameObject final in finalBlocks)
        {
            if (final != finalBlocks[finalBlocks.Count - 1])
            {
                allPositions[i] = finalBlocks[j].transform.Find("Last").position;
                i++;
                // Child 2 is repeated as both bezier controls between the block's entry and exit.
                allPositions[i] = finalBlocks[j].transform.GetChild(2).position;
                i++;
                allPositions[i] = finalBlocks[j].transform.GetChild(2).position;
                i++;
                // The exit is the first child not named Last; its partner on the next block is
                // renamed Last, so that block's entry is found the same way.
                foreach (Transform child in finalBlocks[j].transform)
                {
                    if (child.gameObject.name != "Last")
                    {
                        allPositions[i] = child.gameObject.GetComponent<DetectionManager>().connection.transform.position;
                        child.gameObject.GetComponent<DetectionManager>().connection.gameObject.name = "Last";
                        break;
                    }
                }
                i++;
                j++;
            }
            else
            {
                // The final block, where the walk found the Goal, contributes one segment from
                // child 0 to child 1, with child 0 repeated as the controls.
                allPositions[i] = finalBlocks[j].transform.GetChild(0).position;
                i++;
                allPositions[i] = finalBlocks[j].transform.GetChild(0).position;
                i++;
                allPositions[i] = finalBlocks[j].transform.GetChild(0).position;
                i++;
                allPositions[i] = finalBlocks[j].transform.GetChild(1).position;
                i++;
            }
        }
        System.Array.Resize(ref allPositions, i);
        // Duration is 0.4 s per crossed block, so five blocks take 2 s; completeLevel runs when
        // the tween ends.
        LeanTween.move(ball, allPositions, 0.4f*finalBlocks.Count).setEaseInOutSine().setOnComplete(completeLevel);
    }

    /// <summary>
    /// Runs when the ball tween completes. It shows the win panel and lights stars from the
    /// BoardManager flags, checked in the order three, two, one. It also saves that rating through
    /// LevelInfo, notifies LevelComplete and increments LevelsCompleted, which ButtonActions uses
    /// to pace ads.
    /// </summary>
    public void completeLevel()
    {
        audioSources[6].Stop();
        audioSources[3].Play(); //complete sound

        canvas1 = GameObject.Find("Canvas1");
        canvas1.transform.GetChild(0).gameObject.SetActive(true);
        // Only the first beginner puzzle also pops up a second panel, child 1 of Canvas1.
        if(SceneManager.GetActiveScene().name== "BeginnerPuzzle_1")
        {
            canvas1.transform.GetChild(1).gameObject.SetActive(true);
            canvas1.transform.GetChild(1).localScale = new Vector2(0, 0);
            LeanTween.scale(canvas1.transform.GetChild(1).gameObject,new Vector2(2.05f, 2.05f), 0.4f).setEase(LeanTweenType.easeSpring);
        }
        GameObject stars = GameObject.Find("Stars");
        GameObject starsAux = GameObject.Find("StarsAux");
        // Stars is moved under the panel, then each of its three children takes world position,
        // scale and rotation from the matching StarsAux child.
        stars.transform.SetParent(canvas1.transform.GetChild(0));
        stars.transform.GetChild(0).position = starsAux.transform.GetChild(0).position;
        stars.transform.GetChild(0).localScale = starsAux.transform.GetChild(0).localScale;
        stars.transform.GetChild(0).localRotation = starsAux.transform.GetChild(0).localRotation;

        stars.transform.GetChild(1).position = starsAux.transform.GetChild(1).position;
        stars.transform.GetChild(1).localScale = starsAux.transform.GetChild(1).localScale;
        stars.transform.GetChild(1).localRotation = starsAux.transform.GetChild(1).localRotation;

        stars.transform.GetChild(2).position = starsAux.transform.GetChild(2).position;
        stars.transform.GetChild(2).localScale = starsAux.transform.GetChild(2).localScale;
        stars.transform.GetChild(2).localRotation = starsAux.transform.GetChild(2).localRotation;

        // Starting from zero scale lets the spring ease grow the panel into view.
        canvas1.transform.GetChild(0).localScale = new Vector2(0, 0);
        LeanTween.scale(canvas1.transform.GetChild(0).gameObject, new Vector2(10f, 11f), 0.4f).setEase(LeanTweenType.easeSpring);
        if (BoardManager.threeStars)
        {
            foreach (Transform child in stars.transform)
            {
                child.GetChild(0).gameObject.SetActive(true);
            }
            levelInfo.saveResult(3);
        }
        else if (BoardManager.twoStars)
        {
            // count runs 2, 1, 0 over the stars, so the first two are lit and the third is turned
            // off; any further child is left unchanged.
            int count = 2;
            foreach (Transform child in stars.transform)
            {
                if (count > 0)
                {
                    child.GetChild(0).gameObject.SetActive(true);

                }
                if (count == 0)
                {
                    child.GetChild(0).gameObject.SetActive(false);
                }
                count--;
            }
            
            levelInfo.saveResult(2);
        }
        else if (BoardManager.oneStar)
        {
            stars.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            stars.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            stars.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
            levelInfo.saveResult(1);
        }

        LevelComplete levelComplete = GameObject.Find("LevelCompleted").GetComponent<LevelComplete>();
        levelComplete.completeLevel();

        if (PlayerPrefs.GetInt("LevelsCompleted") == 0)
        {
            PlayerPrefs.SetInt("LevelsCompleted", 0);
        }
        // A missing key reads as 0, so the first win stores 1.
        PlayerPrefs.SetInt("LevelsCompleted", PlayerPrefs.GetInt("LevelsCompleted") + 1);

    }


}
