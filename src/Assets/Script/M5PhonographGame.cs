/*
 * Runs a phonograph puzzle where each button press turns a dial a quarter step and appends the
 * button index to a typed sequence. When the sequence reaches m_Key's length it is compared. A
 * match turns RotateOrgan to TruePos, hides the buttons, removes "M2Script" from the bag and saves
 * "PhonographGame". A mismatch clears the sequence and flashes the buttons. OnEnable rebuilds the
 * solved state from saved flags.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class M5PhonographGame : MonoBehaviour
{
    //留声机的游戏
    public RectTransform RotatetEffect;//用来控制转动的物体
    public Image RotateOrgan;//转动完成之后的器官
    public string m_Key;//答案
    private string m_MyKey;//自己输出的值
    public Image right;  //set到另一边
    public Image left;//set到一边
    //我的指针在初始中应该是90度的
    private Vector3 TruePos = new Vector3(0,0,90);
    /// <summary>
    /// Only a % 4 is used; starting at 400 keeps a positive, so the remainder stays 0 to 3.
    /// </summary>
    private int a = 400;//一开始角度
    //向左边set -90度，我的一边一圈是360度，分为四份，每份都是90度
    Vector3 left1 = new Vector3(0, 0, 90);//当前状态为第一步
    Vector3 left2 = new Vector3(0, 0, 180);//当前状态为第二步
    Vector3 left3 = new Vector3(0, 0, 270);//当前状态为第三步
    Vector3 left4 = new Vector3(0, 0, 360);//当前状态为第四步
    //向右边set 90度
    Vector3 right1 = new Vector3(0, 0, -90);//当前状态为第一步
    Vector3 right2 = new Vector3(0, 0, -179);//当前状态为第二步
    Vector3 right3 = new Vector3(0, 0, -270);//当前状态为第三步
    Vector3 right4 = new Vector3(0, 0, -360);//当前状态为第四步

    /// <summary>
    /// If the puzzle is solved but the organ is not yet taken, the buttons stay hidden and
    /// unclickable and the organ jumps to TruePos and takes clicks; once "GetM5Organ4" is saved,
    /// the organ ignores clicks.
    /// </summary>
    void OnEnable()
    {
        if(GameDataManager.GetOpreationData("PhonographGame")&&!GameDataManager.GetOpreationData("GetM5Organ4"))
        {
            Extension.InVisiable(right);
            Extension.InVisiable(left);
            right.raycastTarget = false;
            left.raycastTarget = false;
            RotateOrgan.transform.DOLocalRotate(TruePos, 0.01f);
            RotateOrgan.raycastTarget = true;
        }
        if (GameDataManager.GetOpreationData("GetM5Organ4"))
        {
            RotateOrgan.raycastTarget = false;
        }
    }

    /// <summary>
    /// Index 1 turns by Rotateright, any other index by Rotateleft; the index is appended as text,
    /// e.g. presses 1, 2, 1 give "121".
    /// </summary>
    public void Btn_Click(int index)
    {
        if(index==1)//左边set
        {
            Rotateright();
            SoundManager.Instance.PlayEffect(SoundName.phonographLeft);
            m_MyKey += index;
            
        }
        else
        {
            Rotateleft();
            SoundManager.Instance.PlayEffect(SoundName.phonographRight);
            m_MyKey += index;
        }
        if (m_MyKey.Length >= m_Key.Length)
        {
            if (m_Key == m_MyKey)
            {
                right.raycastTarget = false;
                left.raycastTarget = false;
                RotateOrgan.transform.DOLocalRotate(TruePos, 0.5f);
                RotateOrgan.raycastTarget = true;
                Extension.Hide(right);
                Extension.Hide(left);
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem("M2Script");
                GameDataManager.SaveOperationData("PhonographGame");
            }
            else
            {
                m_MyKey = string.Empty;
                right.raycastTarget = false;
                left.raycastTarget = false;
                // Four 0.1 s yoyo loops flash to black and back; each button takes clicks again
                // when its own flash ends.
                right.DOColor(Color.black, 0.1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    right.raycastTarget = true;
                });
                left.DOColor(Color.black, 0.1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    left.raycastTarget = true;
                });

            }
        }
    }
    /// <summary>
    /// 向左 -90
    /// </summary>   
    void Rotateleft()
    {
        // Decrements before choosing, undoing a right press: from a = 400, right gives -90 and a =
        // 401, then left gives a = 400 and 360, i.e. 0.
        a--;
        if (a % 4 == 0)
        {
            RotatetEffect.transform.DORotate(left4, 0.5f);    
        }
        else if (a % 4 == 1)
        {
            RotatetEffect.transform.DORotate(left3, 0.5f);
        }
        else if (a % 4 == 2)
        {
            RotatetEffect.transform.DORotate(left2, 0.5f);
        }
        else if (a % 4 == 3)
        {
            RotatetEffect.transform.DORotate(left1, 0.5f);
        }
    }
    /// <summary>
    /// 向右 90
    /// </summary>
    void Rotateright()//由于我的逻辑是从左向右开始循环，把求余数变成复数，即可以做到左边逆时针旋转，右边顺时针
    {
        if (a % 4 == 0)
        {
            RotatetEffect.transform.DORotate(right1, 0.5f);
        }
        else if (a % 4 == 1)
        {
            RotatetEffect.transform.DORotate(right2, 0.5f);
        }
        else if (a % 4 == 2)
        {
            RotatetEffect.transform.DORotate(right3, 0.5f);
        }
        else if(a%4==3)
        {
            RotatetEffect.transform.DORotate(right4, 0.5f);
        }
        a++;
    }

}
