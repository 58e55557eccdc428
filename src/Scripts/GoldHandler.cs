/*
 * Holds the gold total, saved in PlayerPrefs under "Gold", and sells birds in order.
 * current_bird_price is the cost of the next unlock. Buying deducts it, moves to the following
 * price, and has LogicHandler raise its max bird. onUpdated shows the total in both texts and
 * saves it after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldHandler : MonoBehaviour
{
    public Text display;
    public Text shop_display;
    public Text shop_button_text;
    public LogicHandler handler;
    public int total_gold;
    private int current_bird_price;
    /// <summary>
    /// Indexed by birds owned minus one: owning 1 bird, the next costs 5; owning 2, it costs 10.
    /// </summary>
    private int[] bird_prices = { 5, 10, 15, 20, 50, 50, 100, 100, 150, 200, 250, 500 };
    public AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        total_gold = PlayerPrefs.GetInt("Gold");
        current_bird_price = bird_prices[handler.getMaxBird() - 1];
        onUpdated();
    }
    public void onUpdated()
    {
        display.text = total_gold.ToString();
        shop_display.text = total_gold.ToString();
        PlayerPrefs.SetInt("Gold", this.total_gold);
        // With all twelve owned, nothing is left to buy, so the button shows "---".
        shop_button_text.text = (handler.getMaxBird() < bird_prices.Length) ? current_bird_price.ToString() : "---";
    }
    public void BuyBird()
    {
        // Buys only if the total covers the price; the inner check blocks buying past the last
        // bird.
        if (total_gold - current_bird_price >= 0)
        {
            if (handler.getMaxBird() < bird_prices.Length)
            {
                total_gold -= current_bird_price;
                // Read before onBirdBought increments max_bird, so this index is the price of the
                // bird after. With 1 owned, the player pays 5 and the next price becomes 10.
                current_bird_price = bird_prices[handler.getMaxBird()];
                shop_button_text.text = "" + current_bird_price;
                handler.onBirdBought();
                onUpdated();
            }
        }
    }
    public void playSound()
    {
        audio.Play();
    }
}
