using UnityEngine;

/// <summary>
/// 管理游戏中所有static信息和流程控制
/// </summary>
public class AppConst : MonoBehaviour {

    /// <summary>
    /// 点赞链接
    /// </summary>
	public static readonly string LikeUrl = "https://play.google.com/store/apps/details?id=com.norvario.huangcun.gg10";
    /// <summary>
    /// 更多故事链接
    /// </summary>
    public static string MoreGameUrl = "https://play.google.com/store/apps/developer?id=NorvaRio";
    /// <summary>
    /// 隐私条款链接
    /// </summary>
    public static string PrivacyUrl = "http://www.norvario.com/privacy.html";
}
