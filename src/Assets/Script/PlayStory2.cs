/*
 * Drives a story text panel. Once "PlayStory2" is saved, enabling shows text "2028" at once. The
 * first GoStory types the text over 5 s and saves the flag, and each GoStory toggles BtnBack.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class PlayStory2 : MonoBehaviour
{
    private Text m_Text;
    public GameObject BtnBack;
    //BtnBack是否可以激活
    private bool isActive;
    void OnEnable()
    {
        m_Text = GetComponent<Text>();
        if (GameDataManager.GetOpreationData("PlayStory2"))
        {
            m_Text.text = LanguageManager.Instance.GetText("2028");
        }
    }

    public void GoStory()
    {
        isActive = !isActive;
        BtnBack.SetActive(isActive);
        if (!GameDataManager.GetOpreationData("PlayStory2"))
        {
            m_Text.DOText(LanguageManager.Instance.GetText("2028"), 5f);
            GameDataManager.SaveOperationData("PlayStory2");
        }
    }
}
