/*
 * Shows interstitial and rewarded ads through Unity Ads. When a rewarded ad is watched to the end,
 * it revives the player in the running scene. The revive clears the death flags in LogicHandler
 * and removes the obstacle recorded as the cause of death. It then spawns a fresh player below the
 * camera with a platform under it. Finally it rewires the new player into LogicHandler,
 * ObstacleManager and RopesManager, so input, scoring and collisions target it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdHandler : MonoBehaviour
{
    public Transform player_prefab;
    public Transform ropeHandler;
    public Transform death_platform;
    public UIManager ui;
    public LogicHandler handler;
    public ObstacleManager obshandler;
    public void showAd()
    {
        if (Advertisement.IsReady())
            Advertisement.Show();
    }
    public void showRewardedAd()
    {
        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = isAdCompleted;
            Advertisement.Show("rewardedVideo", options);
        }
    }
    /// <summary>
    /// Only a Finished result revives; a skipped or failed ad leaves the player dead.
    /// </summary>
    public void isAdCompleted(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            respawnPlayer();
        }
    }

    public void respawnPlayer()
    {
        ui.ShutDeathPanel();
        LogicHandler.playerdeath = false;
        LogicHandler.started = false;
        // Once set, DeathPanelController hides the ad button on the next death, so a run gets one
        // revive.
        LogicHandler.hasRevived = true;
        // deathObstacle is the obstacle ObstacleHandler recorded at the fatal collision.
        Destroy(LogicHandler.deathObstacle.gameObject);
        Transform player = Instantiate(player_prefab);
        player.position = new Vector3(player_prefab.position.x, Camera.main.transform.position.y - 3f, player_prefab.position.z);
        player.GetComponent<PlayerController>().rope = ropeHandler;
        player.GetComponent<PlayerController>().adHandler = this;
        this.handler.player = player.gameObject;
        // Uses the same zero-based "TexIndex" preference that LogicHandler.Start uses for the
        // original player.
        handler.player.GetComponent<SpriteRenderer>().sprite = LogicHandler.instance.player_sprites[PlayerPrefs.GetInt("TexIndex")];
        this.obshandler.player = player.GetComponent<PlayerController>();
        Transform platform = Instantiate(death_platform);
        platform.position = new Vector3(death_platform.position.x, Camera.main.transform.position.y - 4f, death_platform.position.z);
        ropeHandler.GetComponent<RopesManager>().player = player.gameObject;
    }
}
