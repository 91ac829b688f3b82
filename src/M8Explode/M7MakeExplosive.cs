/*
 * Runs the powder-mixing puzzle: each placement of sulphur, saltpeter or charcoal appends its
 * index to m_MyKey, and using the match compares that string with m_Key. A match ignites the
 * charge, removes the ingredients, opens the rock and saves "Ignite". A mismatch darkens the
 * screen and starts chat "19", whose ChatEnd callback clears the key. Awake restores the ignited
 * state from the saved flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class M7MakeExplosive : PopBase
{
    public Image m_Ignite;
    public Image m_Dark;
    public Image m_SetIcon;
    public Image SetIconImage;
    public Image M7BtnTop3;
    public Image OpenBourock;
    public Image BtnStone3;
    public Image BrokenStone;
    public Sprite[] m_SetSprites;
    public Image smoke;
    public DOTweenAnimation shake;

    public string m_FailedTopTextId;
    private string m_MyKey = string.Empty;
    /// <summary>
    /// For the match to succeed, placements must follow these digits exactly: two sulphur, three
    /// saltpeter, then four charcoal, as 0, 1 and 2 are their indices.
    /// </summary>
    private string m_Key = "001112222";

    private void Awake()
    {
        // Reapplies the post-explosion layout when ignition was saved earlier, so the puzzle can't
        // be redone.
        if (GameDataManager.GetOpreationData("Ignite"))
        {
            m_SetIcon.raycastTarget = false;
            BtnStone3.raycastTarget = true;
            OpenBourock.Visiable();
            m_Ignite.InVisiable();
            BrokenStone.Visiable();
        }
    }

    public void Btn_SetProp()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // With none of the four items selected, an optional failure hint is shown and nothing else
        // happens.
        if (!bag.IsSelect("M7Sulphur")&&
            !bag.IsSelect("M7Sltpeter") &&
            !bag.IsSelect("M7Charcoal") &&
            !bag.IsSelect("M3Match")) {
            if (!string.IsNullOrEmpty(m_FailedTopTextId))
            {
                UIRoot.Instance.ShowTop(m_FailedTopTextId);
            }
            return;
        }
        // The index picks the sprite from m_SetSprites and is also the digit appended to m_MyKey,
        // so the array needs at least three entries.
        int index = -1;
        // The checks run in this order, so sulphur takes priority if more than one item counts as
        // selected.
        if (bag.IsSelect("M7Sulphur"))
        {
            index = 0;
            // Finishes any tweens still running on the icon so a quick second placement restarts
            // the fade and tilt from a known state.
            SetIconImage.DOComplete();
            SetIconImage.rectTransform.DOComplete();
            SetIconImage.color = Color.white;
            SetIconImage.rectTransform.anchoredPosition = new Vector2(15, -55);
            SoundManager.Instance.PlayEffect(SoundName.Put);
            SetIconImage.sprite = m_SetSprites[index];
            SetIconImage.SetNativeSize();
            SetIconImage.DOFade(0, 1);
            // Tilts the icon 12 degrees over 1 second, then snaps it back to 0 almost instantly.
            SetIconImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 12), 1).OnComplete(() => 
            {
                SetIconImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.01f);
            });
            // Nothing caps the key's length, so an extra placement keeps it unequal until a failed
            // ignition resets it.
            m_MyKey += index;
        } else if (bag.IsSelect("M7Sltpeter"))
        {
            index = 1;
            SetIconImage.DOComplete();
            SetIconImage.rectTransform.DOComplete();
            SetIconImage.color = Color.white;
            SetIconImage.rectTransform.anchoredPosition = new Vector2(15, -55);
            SoundManager.Instance.PlayEffect(SoundName.Put);
            SetIconImage.sprite = m_SetSprites[index];
            SetIconImage.SetNativeSize();
            SetIconImage.DOFade(0, 1);
            SetIconImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 12), 1).OnComplete(() =>
            {
                SetIconImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.01f);
            });
            m_MyKey += index;
        } else if (bag.IsSelect("M7Charcoal")) {
            index = 2;
            SetIconImage.DOComplete();
            SetIconImage.rectTransform.DOComplete();
            SetIconImage.color = Color.white;
            SetIconImage.rectTransform.anchoredPosition = new Vector2(15, -55);
            SoundManager.Instance.PlayEffect(SoundName.Put);
            SetIconImage.sprite = m_SetSprites[index];
            SetIconImage.SetNativeSize();
            SetIconImage.DOFade(0, 1);
            SetIconImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 12), 1).OnComplete(() =>
            {
                SetIconImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.01f);
            });
            m_MyKey += index;
        } else if (bag.IsSelect("M3Match"))
        {
            // Ignition only works when the full sequence was entered in order; a partial or longer
            // key goes to the failure branch.
            if (m_MyKey.Equals(m_Key))
            {
                m_Ignite.Hide();
                m_SetIcon.raycastTarget = false;

                bag.DeleteItem("M7Sulphur");
                bag.DeleteItem("M7Sltpeter");
                bag.DeleteItem("M7Charcoal");
                bag.DeleteItem("M7Scrip");

                m_SetIcon.raycastTarget = false;
                M7BtnTop3.raycastTarget = false;
                OpenBourock.Show();
                BtnStone3.raycastTarget = true;
                BrokenStone.Visiable();

                GameDataManager.SaveOperationData("Ignite");
                smoke.Show();
                SoundManager.Instance.PlayEffect(SoundName.explosion);
                shake.DOPlayForward();
            } else {
                SoundManager.Instance.PlayEffect(SoundName.Amatch);
                m_Dark.DOFade(1, 1);
                // ChatEnd runs when this chat ends, undoing the dark overlay and clearing the
                // entered sequence.
                Window_Chat.GetWindow().StartChat("19", ChatEnd,true);
            }
        } else {
            return;
        }
    }

    public void ChatEnd(string message)
    {
        // Fades the overlay back out and clears m_MyKey so the sequence must be entered again from
        // the start.
        m_Dark.DOFade(0, 1);
        m_SetIcon.raycastTarget = true;
        m_MyKey = string.Empty;
    }

    public void OnComplete()
    {
        // Hides the smoke shown after a successful ignition.
        smoke.Hide();
    }
}
