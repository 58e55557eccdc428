/*
 * Shows and hides the game's panels: death, paused, settings, the bottom button panel and the
 * new-bird banner. The paused panel stops time with timeScale 0, and the settings panel sets
 * LogicHandler.freeze, blocking new ropes until it is closed. Coroutines animate the rest: the
 * bottom panel slides down 2 units and then deactivates. The death panel fades its black tint in
 * toward 0.4 alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public Image panel;
    public Image DownButtonPanel;
    public Image pausedPanel;
    public GameObject settingsPanel;
    public GameObject newBirdBanner;
    public Image newBirdImage;
    public Text best;
    public void PlayBanner(Sprite bird)
    {
        newBirdImage.sprite = bird;
        newBirdBanner.GetComponent<Animator>().SetTrigger("Active");
    }
    public void shutDownPanel()
    {
        if (DownButtonPanel.isActiveAndEnabled)
            StartCoroutine(shutdownpanel(DownButtonPanel.transform));
    }
    public void DisplayPausedPanel()
    {
        pausedPanel.gameObject.SetActive(true);
        Time.timeScale = 0f;
    }
    public void DisplayDeathPanel()
    {
        best.text = "" + PlayerPrefs.GetInt("Score");
        // Called every frame while dead; the best text refreshes each call, but the fade starts
        // only when the panel goes from hidden to shown.
        if (!panel.isActiveAndEnabled)
        {
            panel.gameObject.SetActive(true);
            StartCoroutine(display(panel));
        }
    }
    public void displaySettingsPanel()
    {
        settingsPanel.SetActive(true);
        settingsPanel.GetComponent<Animator>().SetBool("ShowUp", true);
        LogicHandler.freeze = true;
    }
    public void shutSettingsPanel()
    {

        // Closing only clears the animator bool; the settings object stays active.
        settingsPanel.GetComponent<Animator>().SetBool("ShowUp", false);
        LogicHandler.freeze = false;

    }
    public void ShutDeathPanel()
    {
        panel.gameObject.SetActive(false);
    }
    public void ShutPaused()
    {
        pausedPanel.gameObject.SetActive(false);
    }
    IEnumerator shutdownpanel(Transform _t)
    {
        // Movement is measured from this starting y; at 10 units per second the 2-unit slide takes
        // about 0.2 s.
        float cur = _t.position.y;
        for (float i = 0; i > -2; i -= 10 * Time.deltaTime)
        {
            _t.position = new Vector3(_t.position.x, cur + i, _t.position.z);
            yield return null;
        }
        _t.gameObject.SetActive(false);
    }
    IEnumerator display(Image panel)
    {
        // Alpha rises 2 per second, reaching about 0.4 in 0.2 s; it stops at the last value below
        // 0.4.
        for (float i = 0; i < 0.4f; i += 2 * Time.deltaTime)
        {
            // The Vector4 converts implicitly to a Color: black with alpha i.
            panel.color = new Vector4(0, 0, 0, i);
            yield return null;
        }
    }
}
