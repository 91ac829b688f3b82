/*
 * One maze node: a target per direction and the neighbour index x becomes there, negative keeping
 * x.
 */
using UnityEngine;

public class Coordinate : MonoBehaviour
{
    
    public RectTransform RightRectTransform;
    public RectTransform LeftRectTransform;
    public RectTransform UpRectTransform;
    public RectTransform DownRectTransform;
    public int Right;
    public int Left;
    public int Up;
    public int Down;

}
