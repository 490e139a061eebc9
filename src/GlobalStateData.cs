/*
 * Keeps one instance alive across scene loads. The first one becomes Instance and survives, while
 * any later copy destroys its own GameObject in Awake.
 */
using UnityEngine;

public class GlobalStateData : MonoBehaviour {

    public static GlobalStateData Instance;
    public bool interstitialShown;
    public int banners;
    public int inters;

    public string[] banners_str;
    public string[] inters_str;
    public bool filled;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this);
            Instance = this;
            interstitialShown = false;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }

}
