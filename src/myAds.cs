/*
 * Sets up the ad service and shows rewarded videos for the menu. The object survives scene loads
 * and exposes itself through the static inst. mainMenu sets type and then calls ShowRewardedVideo.
 * The result callback pays only for a finished video: coins when type is 0, otherwise team money
 * plus a refresh of the menu's tune-up screen.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class myAds : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null before this object's first frame.
    /// </summary>
    public static myAds inst;

    public int type;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // Initialize the Ads service:
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    // Use this for initialization
    void Start ()
    {
        inst = this;
    }
	
	public void ShowRewardedVideo()
    {
        // HandleShowResult receives the outcome once the video closes.
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            // type 0 adds 200 coins. Any other value adds 300 team money and counts one more
            // TallyRounds, which loadTuneUp(0) then uses to hide or show its video button.
            if (type == 0)
            {
                PlayerData.persistentData.coins = PlayerData.persistentData.coins + 200;
                mainMenu.menu.MSGReward.SetActive(true);
            }
            else
            {
                PlayerData.persistentData.teamMoney = PlayerData.persistentData.teamMoney + 300;
                mainMenu.menu.MSGRewardT.SetActive(true);
                PlayerData.persistentData.league.TallyRounds = PlayerData.persistentData.league.TallyRounds + 1;
                mainMenu.menu.loadTuneUp(0);
            }
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

}
