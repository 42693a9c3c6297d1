/*
 * Scene-held list of text style presets, each with colour, size and optional shadow and outline
 * settings; TextStyle looks them up by enum value as the array index.
 */
using UnityEngine;

public class TextStylesBase : MonoBehaviour
{
    public TStyle[] styles;
}

[System.Serializable]
public class TStyle
{
    public TextStyleType type;
    public Color textColor;
    public int textSize;
    /// <summary>
    /// Shadow and outline both default to on, in grey.
    /// </summary>
    public bool useShadow = true;
    public Color shadowColor = Color.grey;
    public Vector2 shadowOffset;

    public bool useOutline = true;
    public Color outlineColor = Color.grey;
    public Vector2 outlineOffset;

}
