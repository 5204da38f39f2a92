/*
 * The skin shop window. Start builds saw-blade skins from consecutive sprite pairs and line skins
 * from single sprites in GameConfig, creates a SkinItem for each under its root, and applies the
 * saved current skins to GameManager. Each SkinStr works out Locked, Unlocked or Selected from
 * saveData. SkinItem calls back into FreshSawbladeSkin, FreshLineSkin and FreshCollectProcess
 * after a purchase or equip. OnEnable refreshes every item and the progress bar, but only after
 * Start has run.
 */
using GameD;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class GameSkinWindow : GameWindowBase<GameSkinWindow>
{
    public Text ProcessText;
    public Image ProcessImg;
    private SkinStr[] SawbladeSkins;
    private SkinStr[] LineSkins;
    /// <summary>
    /// Stays false until Start has built the skin arrays, so OnEnable never touches them while they
    /// are still null.
    /// </summary>
    private bool FirstInit;

    public Transform SawbladeSkinRoot;
    public Transform LineSkinRoot;
    public SkinItem SawbladeSkinItem;
    public SkinItem LineSkinItem;

    private List<SkinItem> SawbladeSkinItemsIns = new List<SkinItem>();
    private List<SkinItem> LineSkinItemsIns = new List<SkinItem>();
    void Start()
    {
        FirstInit = true;
        var config = SingletonConfigInResource<GameConfig>.Instance;
        var sawbladeTextures = config.SawbladeSkins;
        var sawbladeLineTextures = config.SawbladeLineSkins;
        // Saw-blade sprites come in pairs: entries 2k and 2k+1 form skin k, priced by
        // SawbladeSkinsPrice[k]. The sprite count must be even. Example: six sprites give three
        // skins, the third using sprites 4 and 5 and price index 2.
        var sawbladeSkinList = new List<SkinStr>(sawbladeTextures.Length / 2);
        for (int i = 0; i < sawbladeTextures.Length; i += 2)
        {
            sawbladeSkinList.Add(new SkinStr
            {
                sprites = new Sprite[] { sawbladeTextures[i], sawbladeTextures[i + 1] },
                price = config.SawbladeSkinsPrice[i / 2],
            });
        }
        SawbladeSkins = sawbladeSkinList.ToArray();

        // Each line skin is one sprite, priced at the same index.
        var lineSkinList = new List<SkinStr>(sawbladeLineTextures.Length);
        for (int i = 0; i < sawbladeLineTextures.Length; i++)
        {
            lineSkinList.Add(new SkinStr
            {
                sprites = new Sprite[] { sawbladeLineTextures[i] },
                price = config.SawbladeLineSkinsPrice[i],
            });
        }
        LineSkins = lineSkinList.ToArray();

        foreach (var item in SawbladeSkins)
        {
            
            var ins = Instantiate(SawbladeSkinItem, SawbladeSkinRoot);
            ins.transform.localScale = Vector3.one;
            ins.skinData = item;
            SawbladeSkinItemsIns.Add(ins);
            // skinData is set before SetActive(true) because SkinItem.OnEnable reads it. The
            // template must be inactive so that Instantiate does not enable the copy early.
            ins.gameObject.SetActive(true);
            ins.FreshState();
        }
        foreach (var item in LineSkins)
        {
            var ins = Instantiate(LineSkinItem, LineSkinRoot);
            ins.transform.localScale = Vector3.one;
            ins.skinData = item;
            LineSkinItemsIns.Add(ins);
            ins.gameObject.SetActive(true);
            ins.FreshState();
        }

        FreshCollectProcess();

        var gm = SingleMono<GameManager>.Instance;
        // First throws when no skin matches the saved name, so curSkin and curLineSkin must be
        // sprite names present in the config.
        var skin = SawbladeSkins.First(q => q.Name == gm.saveData.curSkin);
        var lineskin = LineSkins.First(q => q.Name == gm.saveData.curLineSkin);
        // Saw-blade skins pass both sprites; line skins pass their single sprite.
        gm.SetSkin(skin.sprites[0], skin.sprites[1]);
        gm.SetLineSkin(lineskin.sprites[0]);
    }

    [ContextMenu("ResetPos")]
    public void ResetPos()
    {
        // Scrolls every scroll view under this window, inactive ones included, back to the top.
        foreach (var item in GetComponentsInChildren<ScrollRect>(true))
        {
            item.verticalNormalizedPosition = 1;
        }
    }

    void OnEnable()
    {
        if (!FirstInit)
        {
            return;
        }
        FreshLineSkin();
        FreshSawbladeSkin();
        FreshCollectProcess();
    }

    public void FreshCollectProcess()
    {
        // Counts every owned name against both kinds together. Example: 3 owned of 8 shows 3/8 and
        // fills 0.375.
        var allCount = SawbladeSkins.Length + LineSkins.Length;
        var ownCount = SingleMono<GameManager>.Instance.saveData.ownSkins.Count;
        ProcessText.text = $"{ownCount}/{allCount}";
        ProcessImg.fillAmount = (float)ownCount / allCount;
    }

    public void FreshSawbladeSkin()
    {
        foreach (var item in SawbladeSkinItemsIns)
        {
            item.FreshState();
        }
    }
    public void FreshLineSkin()
    {
        foreach (var item in LineSkinItemsIns)
        {
            item.FreshState();
        }
    }

    public void Click()
    {
    }

    public void Buy()
    {
    }

    public void ToMenu()
    {
        GameWindowManager.ShowWindowManaged(SingleMono<GameMenuWindow>.Instance, true, 1, 1);
        TJGsa.Event(new TJGsa.Param
        {
            id = "return",
            dic = { { "from", "return_skin" } }
        });
    }

    public class SkinStr
    {
        public Sprite[] sprites;
        public int price;

        /// <summary>
        /// A skin is identified by the name of its first sprite, and saveData stores that name.
        /// </summary>
        public string Name => sprites[0].name;

        public SkinState SkinStateNow
        {
            get
            {
                var data = SingleMono<GameManager>.Instance.saveData;
                if (data.ownSkins.Contains(Name))
                {
                    // Sprite count decides the kind: one sprite is a line skin compared with
                    // curLineSkin, two a saw-blade skin compared with curSkin.
                    string cur = sprites.Length == 1 ? data.curLineSkin : data.curSkin;
                    if (cur == Name)
                    {
                        return SkinState.Selected;
                    }
                    else
                    {
                        return SkinState.Unlocked;
                    }
                }
                else
                {
                    return SkinState.Locked;
                }
            }
        }
    }

}
