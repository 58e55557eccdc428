/*
 * Binds a UI slider to the AudioMixer's exposed "masterVol" parameter. The level is saved in
 * PlayerPrefs "volume" and restored to the slider at start.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class MasterVolumeController : MonoBehaviour
{
    public AudioMixer audio;
    public void Start()
    {
        GetComponent<Slider>().value = PlayerPrefs.GetFloat("volume");
    }
    public void setMusicLvl(float lvl)
    {
        audio.SetFloat("masterVol", lvl);
        PlayerPrefs.SetFloat("volume", lvl);
    }
}
