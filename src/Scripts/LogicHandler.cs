/*
 * Runs the main game state, including static flags that other scripts read and write: started,
 * playerdeath, freeze and hasRevived. It also drives the score, camera climb, pause, shop and bird
 * selection. Each frame while alive, passing the next height threshold adds 10 points and scrolls
 * the camera up 2.5 units. After death it saves the best score and shows the death panel. Bird
 * choice and unlock count persist in PlayerPrefs "TexIndex" and "MaxBird", and closing the shop
 * reloads the Main scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogicHandler : MonoBehaviour
{
    public GameObject player;
    public Text score;
    public UIManager ui;
    /// <summary>
    /// Set by RopesManager on the first rope; cleared by restart and by AdHandler's revive.
    /// </summary>
    public static bool started;
    public GameObject shopPanel;
    private bool isOnShop;
    public static bool freeze;
    public static bool playerdeath;
    private readonly int height_state;
    /// <summary>
    /// Next scoring threshold in world units; it rises 2.5 per scored step.
    /// </summary>
    float height = 2.5f;
    public BirdButtonHandler b_b_handler;
    public Sprite[] player_sprites;
    /// <summary>
    /// 1-based; PlayerPrefs "TexIndex" stores it zero-based.
    /// </summary>
    public static int bird_id = 1;
    private bool isPaused;
    private int max_bird = 1;
    public Transform player_prefab;
    public Transform ropeHandler;
    /// <summary>
    /// Recorded by ObstacleHandler on the fatal hit so AdHandler can remove it when reviving.
    /// </summary>
    public static ObstacleHandler deathObstacle;
    public static bool hasRevived;
    public AudioSource audio;

    /// <summary>
    /// Set in Awake; AdHandler reads player_sprites through it.
    /// </summary>
    public static LogicHandler instance;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        ui.ShutDeathPanel();
        ui.ShutPaused();
        shopPanel.SetActive(false);
        player.GetComponent<SpriteRenderer>().sprite = player_sprites[PlayerPrefs.GetInt("TexIndex")];
        bird_id = PlayerPrefs.GetInt("TexIndex") + 1;
        // GetInt returns 0 when the key is absent, so a first run counts one bird owned.
        max_bird = (PlayerPrefs.GetInt("MaxBird") != 0) ? PlayerPrefs.GetInt("MaxBird") : 1;
        hasRevived = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (!playerdeath)
        {
            // Scores once the player is within 3.3 of the threshold; the first threshold of 2.5
            // triggers when y passes -0.8. Only one step is taken per frame.
            if (player.transform.position.y + 3.3 > height)
            {
                score.GetComponent<Animator>().Play("ScoreBump");
                height += 2.5f;
                StartCoroutine(moveUp());
                // The score text is parsed as an int, so it must always hold a number.
                int cur_score = int.Parse(score.text);
                cur_score += 10;
                score.text = "" + cur_score;
                audio.Play();
            }
            // isPaused comes from the focus and pause callbacks. DisplayPausedPanel sets timeScale
            // to 0 until unPause clears the flag, and the next frame restores 1.
            if (isPaused && started) ui.DisplayPausedPanel();
            else if (started) Time.timeScale = 1;
        }
        else
        {
            // Runs every frame while dead, so the best score is re-checked each frame;
            // DisplayDeathPanel starts its fade only once.
            int cur_score = int.Parse(score.text);
            if (PlayerPrefs.GetInt("Score") < cur_score)
            {

                PlayerPrefs.SetInt("Score", cur_score);
            }
            ui.DisplayDeathPanel();
        }
        // While the shop is open, playerdeath is forced true, which blocks rope input and scoring.
        if (isOnShop) playerdeath = true;
        if (started)
        {
            ui.shutDownPanel();
        }
    }
    public void setBird(int id)
    {
        // Locked birds are refused, but the buttons still refresh so the selection highlight is
        // redrawn.
        if (id > max_bird)
        {
            b_b_handler.UpdateButtons();
            return;
        }
        bird_id = id;
        PlayerPrefs.SetInt("TexIndex", (bird_id - 1));
        b_b_handler.UpdateButtons();
    }
    public void setOnShop(bool shop)
    {
        isOnShop = shop;
        shopPanel.SetActive(shop);
        shopPanel.GetComponent<Animator>().Play(shop ? "ShowUp" : "ShopIdle");
        b_b_handler.UpdateButtons();
        if (!shop)
        {
            // Closing the shop reloads the scene.
            restart();
        }

    }
    IEnumerator moveUp()
    {
        float cy = Camera.main.transform.position.y;
        // Climbs at 7 units per second, then snaps to exactly cy + 2.5 so per-frame steps don't
        // overshoot. The camera's x stays 0 and z stays -10.
        for (float i = 0; i < 2.5; i += 7 * Time.deltaTime)
        {
            Camera.main.transform.position = new Vector3(0, cy + i, -10);
            yield return null;
        }
        Camera.main.transform.position = new Vector3(0, cy + 2.5f, -10);
    }
    public void restart()
    {
        // The load is asynchronous, so the lines below run at once. Static flags survive a scene
        // load, which is why they are reset by hand.
        SceneManager.LoadSceneAsync("Scenes/Main");
        ui.ShutDeathPanel();

        playerdeath = false;
        started = false;
    }
    public void unPause()
    {
        isPaused = false;
        ui.ShutPaused();
    }
    public void onBirdBought()
    {
        max_bird++;
        PlayerPrefs.SetInt("MaxBird", max_bird);
        b_b_handler.UpdateButtons();
        ui.PlayBanner(player_sprites[max_bird - 1]);
    }
    public int getMaxBird()
    {
        return max_bird;
    }
    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus or pausing the app mid-run only sets the flag; Update shows the panel.
        if (!hasFocus && started)
        {
            isPaused = true;
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && started) isPaused = true;
    }
}
