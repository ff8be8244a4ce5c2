using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours the menu images in the selected car's UI colour.
/// </summary>
public class canvasImageColorManager : MonoBehaviour
{
    public Image[] images;

    public void alterImageColors(Color color)
    {
        foreach (Image image in images)
        {
            image.color = color;
        }
    }
}
