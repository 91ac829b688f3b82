/*
 * Steps an Image through m_Sprites, holding each for m_FrameTime seconds, and repeats while m_Loop
 * stays set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI序列帧动画
/// </summary>
public class UIImageAnimation : MonoBehaviour
{
    public Sprite[] m_Sprites = new Sprite[0];
    public float m_FrameTime = 0.1f;
    public bool m_Loop = true;

    public void play()
    {
        StartCoroutine(PlayFrames());
    }

    private IEnumerator PlayFrames()
    {
        Image image = GetComponent<Image>();
        do
        {
            for (int i = 0; i < m_Sprites.Length; i++)
            {
                image.sprite = m_Sprites[i];
                yield return new WaitForSeconds(m_FrameTime);
            }
            // With no sprites and m_Loop set, this yield keeps the loop to one pass per frame.
            yield return null;
        } while (m_Loop);
    }
}
