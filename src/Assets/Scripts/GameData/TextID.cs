/// <summary>
/// 语言表中的文本ID（值即表中的行ID）
/// </summary>
public enum TextID
{
    /// <summary>
    /// Each value is passed to LanguageManager.GetText as its number string, so changing a value
    /// points it at a different table row.
    /// </summary>
    GvOk = 101,
    BtnYes = 102,
    BtnCancel = 103,
    DeleteSaveContent = 104,
    CongratulationTitle = 105,
    BtnAppraise = 106,
    TrapedTitle = 107,
    StoreTitle = 108,
    SoundTitle = 109,
    SettingTitle = 110,
    /// <summary>
    /// 关卡名：111 + 关卡序号（0..8）
    /// </summary>
    MissionName1 = 111,
    /// <summary>
    /// The gap after MissionName1 keeps 112..119 free for the other mission names.
    /// </summary>
    LanguageTitle = 120,
    Language = 121,
    GvTrap = 122,
    GoldNotEnough = 123,
    ConnectionFailedTitle = 124,
    ConnectionFailedContent = 125,
    CongratulationContent = 126,
    ConfirmUseUnlockGold = 127,
    ConfirmUseSkipGold = 128,
    BtnSkip = 129,
    BtnRestorePurchase = 130,
    BtnRemoveAd = 131,
    BtnGetGold = 132,
    BtnFreeGold = 133,
    BtnBuyTipTex = 134,
    Appraise = 135,
    AdNotReady = 136,
    AdEnough = 137,
    AGTitle = 138,
}

/// <summary>
/// 语言：0中文简体（1中文繁体，之后依次为其他语言）
/// </summary>
public enum Language
{
    /// <summary>
    /// Only zh is named. GetLanguageInfo uses the stored number modulo 7 as the text column offset.
    /// </summary>
    zh = 0,
}
