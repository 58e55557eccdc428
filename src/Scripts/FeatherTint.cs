/*
 * Tints this object's material with the colour of the selected bird when it starts.
 */
using UnityEngine;

public class FeatherTint : MonoBehaviour
{
    Renderer render;
    /// <summary>
    /// One colour per bird, indexed by bird_id - 1. There are twelve entries, the same count as
    /// GoldHandler.bird_prices.
    /// </summary>
    Color[] colorstacks =
       {
new Color(0.8313726f, 0.282353f, 0.1843137f),
new Color(0.3607843f, 0.1686275f, 0.5882353f),
new Color(0.4862745f, 0.7764707f, 0.1294118f),
new Color(0.8745099f, 0.0f, 0.1411765f),
new Color(0.2705882f, 0.03137255f, 0.1882353f),
new Color(0.764706f, 0.09411766f, 0.2196079f),
new Color(0.9686275f, 0.937255f, 0.2705882f),
new Color(0.2509804f, 0.7333333f, 0.9294118f),
new Color(0.3019608f, 0.1333333f, 0.04705883f),
new Color(0.0627451f, 0.2588235f, 0.4117647f),
new Color(0.7019608f, 0.7019608f, 0.7019608f),
new Color(0.3411765f, 0.5019608f, 0.2784314f), };
    void Start()
    {
        render = GetComponent<Renderer>();
        // Reading Renderer.material gives this renderer its own material instance, so only this
        // object is recoloured.
        render.material.color = colorstacks[LogicHandler.bird_id - 1];
    }
}
