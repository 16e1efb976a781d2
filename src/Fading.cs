using UnityEngine;

public class Fading : MonoBehaviour
{
    public Texture2D fadeOutTexture;    //The texture that will overlay the screen. This can be a black image or a loading graphic
    public float fadeSpeed = 0.8f;      //The fading speed

    private int drawDepth = -1000;      //The texture ordering depth. Lower number means it will be rendered on top
    private float alpha = 1.0f;         //The texture's alpha value between 0 and 1
    private int fadeDir = -1;       //The direction to fade: in (-1) or out (1)

    void OnGUI()
    {
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    // Fade in and out
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }

    // OnLevelWasLoaded is called when a level is loaded
    void OnLevelWasLoaded()
    {
        BeginFade(-1);
    }
}
