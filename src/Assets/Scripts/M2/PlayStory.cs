/*
 * Shows the story text. After the first reading it is set in full on enable; the first GoStory
 * types it over five seconds and saves PlayStory.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PlayStory : MonoBehaviour
{
    Text m_Text;
    public GameObject BtnBack;

    private void OnEnable()
    {
        m_Text = GetComponent<Text>();
        if (GameDataManager.GetOpreationData("PlayStory"))
        {
            m_Text.text = LanguageManager.Instance.GetText("2027");
        }
    }
    bool isActive;
    public void GoStory()
    {
        // Each call toggles the back button, whether or not the text is typed.
        isActive = !isActive;
        BtnBack.SetActive(isActive);
        if (!GameDataManager.GetOpreationData("PlayStory"))
        {
            m_Text.DOText(LanguageManager.Instance.GetText("2027"), 5);
            GameDataManager.SaveOperationData("PlayStory");
        }
    }
}
