/*
 * Applies a preset from the scene's TextStylesBase to a UI Text: font size, colour, and optional
 * Shadow and Outline components that are added, updated or removed to match. It also runs in edit
 * mode, and with isTest set it reapplies the preset every frame so changes show live.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextStyle : MonoBehaviour
{
    public TextStyleType type;


    public bool isTest;

    Text text;

    Shadow shadow;

    Outline outline;

    TextStylesBase styleBase;

    TStyle style;

    void Awake()
    {
        text = GetComponent<Text>();
        styleBase = FindObjectOfType<TextStylesBase>();
        ApplyParams();
    }

    void ApplyParams()
    {
        // Without a TextStylesBase in the scene, nothing is changed.
        if (styleBase == null)
            return;

        // The enum value is used as the array index, so styles must be ordered to match
        // TextStyleType; TStyle.type is not consulted.
        style = styleBase.styles[(int)type];
        text.fontSize = style.textSize;
        text.color = style.textColor;

        // An existing component is reused. DestroyImmediate is used because this can run in the
        // editor outside play mode.
        shadow = GetComponent<Shadow>();
        if (style.useShadow)
        {
            if (!shadow)
            {
                shadow = gameObject.AddComponent<Shadow>();
            }
            shadow.effectColor = style.shadowColor;
            shadow.effectDistance = style.shadowOffset;
        }
        else if(shadow!=null)
            DestroyImmediate(shadow);

        outline = GetComponent<Outline>();
        if(style.useOutline)
        {
            if (!outline)
            {
                outline = gameObject.AddComponent<Outline>();
            }
            outline.effectColor = style.outlineColor;
            outline.effectDistance = style.outlineOffset;
        }
        else if (outline != null)
            DestroyImmediate(outline);
    }

    void Update()
    {
        // Reapplying each frame lets preset edits show without reloading.
        if (isTest)
            ApplyParams();
    }

}
