/*
 * Button handler that asks the MyAdManager singleton to show a rewarded video.
 */
using UnityEngine;

public class GiftButton : MonoBehaviour {

    public void Rewards()
    {
        MyAdManager.Instance.ShowRewardBasedVideo();

    }
}
