// Stand-in for the ad SDK's managers (BannerAdMgr, RewardAdsMgr): no ads are shown; requests are recorded and rewards granted.
using UnityEngine;

public class BannerAdMgr : SingletonMono<BannerAdMgr>
{
    public int bannerRequests;

    public void LoadExpressBannerAd()
    {
        bannerRequests++;
        Debug.Log("BannerAdMgr (stand-in): express banner ad requested (#" + bannerRequests + "); no ad SDK, nothing shown.");
    }
}

public class RewardAdsMgr : SingletonMono<RewardAdsMgr>
{
    public int rewardsGranted;

    public void ShowRewardAd(StaminaCtrl panel)
    {
        rewardsGranted++;
        Debug.Log("RewardAdsMgr (stand-in): no ad played; reporting the rewarded ad as watched to the end.");
        panel.PlusStaminaByAd();
    }
}
