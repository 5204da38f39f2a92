/*
 * One shop entry for a GameSkinWindow.SkinStr. Its animator plays a state named after the skin
 * state. Click buys a locked skin over two taps, equips an unlocked one, and ignores the selected
 * one. Buying and equipping update saveData, save it, refresh the items of the same kind through
 * GameSkinWindow, and send a TJGsa event.
 */
using GameD;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    public Animator ani;
    internal GameSkinWindow.SkinStr skinData;
    public Image contentImg;
    public Text priceText;
    /// <summary>
    /// noSure and Sure are the two sets of objects swapped while a purchase waits for its
    /// confirming tap.
    /// </summary>
    public GameObject[] noSure;
    public GameObject[] Sure;
    private bool sureingFlag;

    void OnEnable()
    {
        // Animator state names must match the SkinState value names exactly.
        ani.Play(skinData.SkinStateNow.ToString());
        contentImg.sprite = skinData.sprites[0];
        priceText.text = skinData.price.ToString();
    }

    public void FreshState()
    {
        // Play is skipped on inactive objects; OnEnable plays the state when the item is shown
        // again.
        if (gameObject.activeInHierarchy)
        {
            ani.Play(skinData.SkinStateNow.ToString());
        }
        // Refreshing also cancels any pending purchase confirmation.
        foreach (var item in noSure)
        {
            item.SetActive(true);
        }
        foreach (var item in Sure)
        {
            item.SetActive(false);
        }
        sureingFlag = false;
    }

    public void Click()
    {
        var data = SingleMono<GameManager>.Instance.saveData;
        switch (skinData.SkinStateNow)
        {
            case SkinState.Locked:
                if (data.Money < skinData.price)
                {
                    SingleMono<ShowInfo>.Instance.Show("金币不足");
                    SingleMono<GameManager>.Instance.ShockMoneyUI();
                    return;
                }
                if (!sureingFlag)
                {
                    // Refreshing the items of this kind first cancels their confirmations, so only
                    // one of them waits at a time; this item then switches to its confirm view.
                    FreshAll();
                    sureingFlag = true;
                    foreach (var item in noSure)
                    {
                        item.SetActive(false);
                    }
                    foreach (var item in Sure)
                    {
                        item.SetActive(true);
                    }
                    return;
                }
                if (data.Money < skinData.price)
                {
                    return;
                }
                data.Money -= skinData.price;
                data.ownSkins.Add(skinData.Name);
                data.Save();

                // FreshState moves this item to Unlocked and restores its normal view.
                FreshState();
                SingleMono<GameSkinWindow>.Instance.FreshCollectProcess();

                TJGsa.Event(new TJGsa.Param
                {
                    id = "skin",
                    dic = {
                        {"skinbuy",skinData.Name },
                    }
                });
                break;
            case SkinState.Unlocked:
                // One sprite marks a line skin and two a saw-blade skin, as in SkinStr.
                if (skinData.sprites.Length==1)
                {
                    data.curLineSkin = skinData.Name;
                    SingleMono<GameManager>.Instance.SetLineSkin(skinData.sprites[0]);
                } 
                else
                {
                    data.curSkin = skinData.Name;
                    SingleMono<GameManager>.Instance.SetSkin(skinData.sprites[0],skinData.sprites[1]);
                }
                // FreshAll lets the previously selected item of the same kind drop back to
                // Unlocked.
                FreshAll();
                data.Save();
                TJGsa.Event(new TJGsa.Param
                {
                    id = "skin",
                    dic = {
                        {"skinequip",skinData.Name },
                    }
                });
                break;
            case SkinState.Selected:
                break;
        }
    }

    void FreshAll()
    {
        if (skinData.sprites.Length == 1)
        {
            SingleMono<GameSkinWindow>.Instance.FreshLineSkin();
        }
        else
        {
            SingleMono<GameSkinWindow>.Instance.FreshSawbladeSkin();
        }
    }
}
