using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

/// <summary>
/// Serializable so entries can be edited in the Inspector; the field initialisers set the defaults
/// for new entries.
/// </summary>
[Serializable]
public class AnimationInfo
{
    /// <summary>
    /// 动画类型
    /// </summary>
    public AnimType m_AnimType;
    /// <summary>
    /// Transform
    /// </summary>
    public RectTransform m_Trans;
    /// <summary>
    /// 值
    /// </summary>
    public Vector3 m_Value;
    /// <summary>
    /// 延时
    /// </summary>
    public float m_Delay;
    /// <summary>
    /// 时间
    /// </summary>
    public float m_Time=1;
    /// <summary>
    /// 抖动次数
    /// </summary>
    public int m_Vibrato=10;
    /// <summary>
    /// 震荡范围
    /// </summary>
    public int m_Randomness=90;
    /// <summary>
    /// 透明度
    /// </summary>
    public float m_Alpha=1;
}

/// <summary>
/// 动画类型
/// </summary>
public enum AnimType
{
    Move,
    PunchRotate,
    Rotate,
    Alpha
}
