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
public class M5Rotate : LockBase
{
    private RectTransform[] m_Trans;

    // 最大数
    public int m_MaxKey;

    // 正确顺序
    public int[] m_Key;

    // 自己设置的顺序
    private int[] m_MyKey;

    private int m_Power;
    //显示的灯光
    public Image[] LightImage;
    /*
     * 有几个齿轮供我点击
     * 所有字段和方法尽管放心使用
     */
    protected override void OpenInit ()
    {
        // 获取齿轮Rect
        m_Trans = new RectTransform[m_Triggers.Length];
        m_Power = (-360) / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
            // 根据数字确定角度
            m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
        }
        base.OpenInit();
    }
    protected override void CloseInit ()
    {
        // 初始化我设置的数组
        m_MyKey = new int[m_Key.Length];
        // 获取齿轮Rect
        m_Trans = new RectTransform[m_Triggers.Length];
        m_Power = (-360) / m_MaxKey;

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
        }
        base.CloseInit();
    }
    /*
     * 点击事件
     * 所有字段和方法尽管放心使用
     */
    public override void Btn_TriggerClick (int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.Rotatingdisk);
        m_MyKey[index] = (++ m_MyKey[index]) % m_MaxKey;

        m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);

        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        //除开最后一个，全部显示光芒
        for (int i = 0; i <LightImage.Length-1; i++)
        {
            LightImage[i].Show();
        }
        //全部失去点击事件
        for(int i=0;i<m_Triggers.Length;i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        SoundManager.Instance.PlayEffect(SoundName.Lock);
        //最后一个灯光延迟显示
        LightImage[7].DOFade(1, 1f).OnComplete(LockOpen);
    }
    public override void Open ()
    {
        base.Open();
        AdManager.Instance.ShowBottmBanner();
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HidenBottomBanner();
    }
}
/*
 * 各器官在其他位置点击脚时调用的弹出提示框的方法
 */
public class M5ShowTop : MonoBehaviour
{
    void OnEnable()
    {
        SoundManager.Instance.PlayEffect(SoundName.footSteps);  
    }
    //器官在脚这个位置需调用该方法
    public void M5BtnTop2()  
    {
        UIRoot.Instance.ShowTop("2016");
    }
    //器官在脚这个位置需调用该方法
    public void M5BtnTop3()
    {
        UIRoot.Instance.ShowTop("2017");
    }
    public void M5BtnTop5()
    {
        UIRoot.Instance.ShowTop("2005");
    }
    public void  M5BtnTop2042()
    {
        UIRoot.Instance.ShowTop("2042");
    }
    public void M5FirstOpenCoffin()
    {
        if (!GameDataManager.GetOpreationData("M5FirstOpenCoffin"))
        {
            Window_Chat.GetWindow().StartChat("34",null,true);
            GameDataManager.SaveOperationData("M5FirstOpenCoffin");
        }
    }
    public void M5FirstGetNeck()
    {
        if (!GameDataManager.GetOpreationData("M5FirstGetNeck"))
        {
            Window_Chat.GetWindow().StartChat("35", null, true);
            GameDataManager.SaveOperationData("M5FirstGetNeck");
        }
    }
    public void M5Chat45()
    {
        if (GameDataManager.GetOpreationData("SetM5TaiJi")&& !GameDataManager.GetOpreationData("OnlyClickM5Tj"))
        {
            GameDataManager.SaveOperationData("OnlyClickM5Tj");
            StartCoroutine(delay());    
        }
    }
    IEnumerator delay()
    {
        SoundManager.Instance.PlayEffect(SoundName.TaijiRotation);
        yield return new WaitForSeconds(5f);
        SoundManager.Instance.PlayEffect(SoundName.Openthecoffin);
        yield return new WaitForSeconds(5f);
        Window_Chat.GetWindow().StartChat("45", null, true);
    }
    public void PlayOpenBox()
    {
        if (GameDataManager.GetOpreationData("LockM5Box3"))
        {
            SoundManager.Instance.PlayEffect(SoundName.OpentheWoodenCase);
        }
    }
    
}
