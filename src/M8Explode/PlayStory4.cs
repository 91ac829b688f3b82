/*
 * Shows the story text: the first GoStory types it over 5 seconds and saves "PlayStory4", and
 * later enables set it at once. Each GoStory call toggles BtnBack.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayStory4 : MonoBehaviour
{
    private Text m_Text;

    public GameObject BtnBack;
    private bool isActive = false;

    private void OnEnable()
    {
        // m_Text is only assigned here, so GoStory relies on OnEnable having run first.
        m_Text = GetComponent<Text>();
        if (GameDataManager.GetOpreationData("PlayStory4"))
        {
            m_Text.text = LanguageManager.Instance.GetText("2030");
        }
    }

    public void GoStory()
    {
        isActive = !isActive;
        BtnBack.SetActive(isActive);
        if (!GameDataManager.GetOpreationData("PlayStory4"))
        {
            m_Text.DOText(LanguageManager.Instance.GetText("2030"), 5);
            GameDataManager.SaveOperationData("PlayStory4");
        }
    }

}
