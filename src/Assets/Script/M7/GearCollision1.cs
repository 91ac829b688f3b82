/*
 * Same toggle as GearCollision with the angles swapped: Axis goes to 90 degrees when isColl is set
 * and back to 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class GearCollision1 : MonoBehaviour
{
    //零件动
    public Image Axis;
    //是否转动
    public bool isColl;
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!isColl)//设置为最终的角度
        {
            Axis.transform.DORotate(new Vector3(0, 0, 90), 0.5f);
            isColl = true;
        }
        else//恢复角度
        {
            Axis.transform.DORotate(new Vector3(0, 0, 0), 0.5f);
            isColl = false;
        }
    }
}
