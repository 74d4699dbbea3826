using UnityEngine;

/// <summary>
/// Fades a full-screen overlay: BeginFade(1) darkens the screen, BeginFade(-1) clears it again.
/// </summary>
public class Fading : MonoBehaviour
{
    /// <summary>
    /// Optional full-screen texture whose colour alpha follows alpha.
    /// </summary>
    public GUITexture overlay;
    /// <summary>
    /// Alpha change per second.
    /// </summary>
    public float fadeSpeed = 0.8f;
    /// <summary>
    /// Overlay opacity, 0 clear to 1 covered.
    /// </summary>
    public float alpha = 0.0f;

    int fadeDirection = -1;

    public void BeginFade(int direction)
    {
        fadeDirection = direction;
    }

    void Update()
    {
        alpha = Mathf.MoveTowards(alpha, fadeDirection > 0 ? 1.0f : 0.0f, fadeSpeed * Time.deltaTime);
        if (overlay)
        {
            Color color = overlay.color;
            color.a = alpha;
            overlay.color = color;
        }
    }
}
