/*
 * Spawns obstacles in a column, one every 5 units up, starting with four at y = 1, 6, 11 and 16.
 * Each createObstacle places the next one above the last. ObstacleHandler calls it as each
 * obstacle leaves the screen, so one is created for each one removed. About one obstacle in 20
 * also gets a coin near it.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public Transform prefab;
    int iterator;
    public PlayerController player;
    public Transform gold;
    public GoldHandler gold_handler;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            createObstacle();
        }
    }
    public void createObstacle()
    {
        Transform new_obs = GameObject.Instantiate(this.prefab);
        // iterator counts obstacles created so far; the fifth (iterator 4) lands at y = 21.
        new_obs.position = new Vector3(prefab.position.x, 5 * iterator + 1, prefab.position.z);
        new_obs.GetComponent<ObstacleHandler>().Init();
        ObstacleHandler instance = new_obs.GetComponent<ObstacleHandler>();
        instance.player = player;
        instance.manager = this;
        // The integer Range gives 0 to 19, so only 19 passes: a 1 in 20 chance. The coin sits one
        // unit below its obstacle within 1.5 units of the gold prefab's x.
        if (Random.Range(0, 20) >= 19)
        {
            Transform new_gold = GameObject.Instantiate(this.gold);
            new_gold.position = new Vector3((gold.position.x) + Random.Range(-1.5f, 1.5f), 5 * iterator, gold.position.z);
            new_gold.GetComponentInChildren<GoldController>().reference = gold_handler;
        }
        iterator++;
    }
}
