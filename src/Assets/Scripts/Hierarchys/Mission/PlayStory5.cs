/*
 * Reveals story text "2031". The first GoStory call types it over five seconds and saves
 * PlayStory5, and later enables show the text at once. Every GoStory call also toggles BtnBack.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayStory5 : MonoBehaviour
{
    private Text m_Text;
    public GameObject BtnBack;
    bool isActive = false;

    // Use this for initialization
    void OnEnable()
    {
        m_Text = GetComponent<Text>();
        if (GameDataManager.GetOpreationData("PlayStory5"))
        {
            m_Text.text = LanguageManager.Instance.GetText("2031");
        }
    }

    public void GoStory()
    {
        isActive = !isActive;
        BtnBack.SetActive(isActive);
        if (!GameDataManager.GetOpreationData("PlayStory5"))
        {
            m_Text.DOText(LanguageManager.Instance.GetText("2031"), 5);
            GameDataManager.SaveOperationData("PlayStory5");
        }
    }
}
