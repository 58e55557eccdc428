/*
 * Refreshes the bird-selection buttons. Every button is deselected, owned birds are drawn white
 * and the rest black, then the button for bird_id is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdButtonHandler : MonoBehaviour
{
    public Button[] buttons;
    public LogicHandler handler;
    public void UpdateButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            Button button = buttons[i];
            button.GetComponent<BirdButtonAnimatorController>().setSelected(false);
            // Button i stands for bird i + 1; with getMaxBird() at 3, buttons 0 to 2 are white.
            button.GetComponent<Image>().color = (handler.getMaxBird() >= i + 1) ? new Color(1, 1, 1) : new Color(0, 0, 0);
        }
        // bird_id is 1-based, hence the minus one.
        buttons[LogicHandler.bird_id - 1].GetComponent<BirdButtonAnimatorController>().setSelected(true);
    }
}
