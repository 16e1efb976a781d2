/*
 * When enabled, takes the active scheme's background colour, optionally averages it with
 * averageColor, optionally squares each channel, and assigns the result to sc and txt if they are
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFollower : BaseClass
{
    #region SET IN UNITY
    public bool average;
    public Color averageColor;
    public bool multiplyWithSelf;
    
    #endregion
    
    void OnEnable()
    {
        Color col = ColorSchemeManager.instance.scheme.bg;
        
        // Averaging runs before squaring, and alpha is never changed. For example, a red of 0.6
        // with a tint red of 0.2 gives 0.4, which squaring turns into 0.16.
        if (average)
        {
            col.r = (col.r + averageColor.r) / 2;
            col.g = (col.g + averageColor.g) / 2;
            col.b = (col.b + averageColor.b) / 2;
        }
        if (multiplyWithSelf)
        {
            col.r = col.r * col.r;
            col.g = col.g * col.g;
            col.b = col.b * col.b;
        }

        if (sc != null)
        {
            sc.color = col;
        }
        
        if (txt != null)
        {
            txt.color = col;
        }
    }
}
