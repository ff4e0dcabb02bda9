// Stand-in for the game's ad service, which is not rebuilt here: no ad network is reached, and a
// rewarded ad is ready only when rewardedAdReady has been set.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public bool rewardedAdReady;

    public bool HasIncentivizedAds()
    {
        return rewardedAdReady;
    }
}
