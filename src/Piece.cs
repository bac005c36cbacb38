using UnityEngine;

/// <summary>
/// One cell of the colour-number grid: it takes a random colour, PiecesManager numbers it in hue
/// order, and ShowColor paints its renderer once its tile is placed (until then it stays blank).
/// </summary>
public class Piece : MonoBehaviour
{
    public Color RGBColor;
    public int SerialNumber;

    void Awake()
    {
        RGBColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
    }

    /// <summary>
    /// The hue of RGBColor from 0 up to 1: red 0, green 1/3, blue 2/3; a grey is 0.
    /// </summary>
    public float GetPieceHue()
    {
        Color c = RGBColor;
        float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
        float range = max - Mathf.Min(c.r, Mathf.Min(c.g, c.b));
        if (range <= 0f)
        {
            return 0f;
        }
        float sector = max == c.r ? (c.g - c.b) / range : max == c.g ? 2f + (c.b - c.r) / range : 4f + (c.r - c.g) / range;
        return Mathf.Repeat(sector / 6f, 1f);
    }

    public void ShowColor()
    {
        GetComponent<MeshRenderer>().material.color = RGBColor;
    }
}
