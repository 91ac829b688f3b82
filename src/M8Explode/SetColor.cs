/*
 * Clicks on yin and yang pixels with alpha under 0.1 are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetColor : MonoBehaviour
{
    public Image yin;
    public Image yang;

    void Start()
    {
        yin.alphaHitTestMinimumThreshold = 0.1f;
        yang.alphaHitTestMinimumThreshold = 0.1f;
    }
}
