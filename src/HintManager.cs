/*
 * Tracks the hint balance stored under the PlayerPrefs key Hints and spends it to reveal a
 * puzzle's solution. showSolution turns off block colliders, then activates
 * BoardManager.blocksSolution one by one through staggered coroutines. The last one to appear
 * makes them all blink and turns the colliders back on. addHints lets other code, such as
 * IAPManager, add hints and refresh any visible Hints or TotalHints label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
public class HintManager : MonoBehaviour {

    private BoardManager board;
    private AudioSource[] audioSources;

    public bool solutionShowing;
    public int totalHints;
    public Text hintText;
    private GameObject[] blocks;

    // Use this for initialization
    void Start () {

        if(GameObject.Find("Board"))
        {
            board = GameObject.Find("Board").GetComponent<BoardManager>();
        }

        
        audioSources = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        solutionShowing = false;

        if (GameObject.FindGameObjectWithTag("Block"))
        {
            blocks = GameObject.FindGameObjectsWithTag("Block");
        }

        // The Inspector value of totalHints only seeds the balance on first run; after that the
        // stored value wins.
        if (!PlayerPrefs.HasKey("Hints"))
        {
            PlayerPrefs.SetInt("Hints", totalHints);
        }
        else
        {

            totalHints = PlayerPrefs.GetInt("Hints");

        }
        if (hintText!=null )
        {
            hintText.text = totalHints.ToString();
        }

    }

    public void checkHint()
    {
        // Rereads the stored balance so hints added elsewhere count; solutionShowing stops a
        // second spend until hideSolution clears it.
        totalHints = PlayerPrefs.GetInt("Hints");
        if (totalHints > 0 && !solutionShowing)
        {
            showSolution();
            totalHints = totalHints-1;
            PlayerPrefs.SetInt("Hints", totalHints);
            hintText.text = totalHints.ToString();


        }
        
    }

    public void addHint()
    {
        totalHints = PlayerPrefs.GetInt("Hints");
        totalHints+=1;
        PlayerPrefs.SetInt("Hints", totalHints);
        hintText.text = totalHints.ToString();
    }

    public void addHints(int numberOfHints)
    {
        int count = PlayerPrefs.GetInt("Hints");
        count += numberOfHints;
        PlayerPrefs.SetInt("Hints", count);

        // Each label is refreshed only if an active object with that name exists in the scene.
        if (GameObject.Find("Hints"))
        {
            Text t = GameObject.Find("Hints").GetComponent<Text>();
            t.text = count.ToString();
        }

        if (GameObject.Find("TotalHints"))
        {
            
            Text text = GameObject.Find("TotalHints").GetComponent<Text>();
            text.text = count.ToString();
        }
        
       
        
    }


    public void showSolution()
    {
        solutionShowing = true;
        float time = 0;
        foreach (GameObject block in blocks)
        {
            block.GetComponent<BoxCollider2D>().enabled = false;
        }
        foreach (GameObject go in board.blocksSolution )
        {

            StartCoroutine(wait(time, go));
            // Each solution block appears 0.05 s after the previous one, so ten blocks finish
            // after 0.45 s.
            time += 0.05f;
            
        }

            
        
        
    }
    public void hideSolution()
    {
        solutionShowing = false;
        foreach (GameObject go in board.blocksSolution)
        {
            go.SetActive(false);
        }
    }

    void blink()
    {
        foreach (GameObject go in board.blocksSolution)
        {
            // Two ping-pong loops fade each solution block to half alpha and back.
            LeanTween.alpha(go, 0.5f, 0.25f).setLoopPingPong(2);
        }
        foreach (GameObject block in blocks)
        {
           block.GetComponent<BoxCollider2D>().enabled = true;
        }
        audioSources[4].Play();
    }

    IEnumerator wait (float seconds, GameObject go)
    {
        yield return new WaitForSeconds(seconds);
        go.SetActive(true);
        // Delays grow along the array, so the coroutine for the last entry runs last and triggers
        // blink once, after every block is visible.
        if (go == board.blocksSolution[board.blocksSolution.Length - 1])
        {
            blink();
        }
    }
}
