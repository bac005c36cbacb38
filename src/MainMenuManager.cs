using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main level's artbook list.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Scrolls the list: 1 is the top, 0 the bottom.
    /// </summary>
    public void SetVerticalNormalizedPosition(float val)
    {
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = val;
    }
}
