/*
 * Main menu actions: start a level, open the skin, help or code window through GameWindowManager,
 * or show settings. Starting a level and opening help also send TJGsa events.
 */
using GameD;
using UnityEngine;

public class GameMenuWindow : GameWindowBase<GameMenuWindow>
{
    public void PlayGame()
    {
        SingleMono<GameManager>.Instance.LevelBegin(true);
        TJGsa.Event(new TJGsa.Param
        {
            id = "start",
        });
    }

    public void ToSkin()
    {
        GameWindowManager.ShowWindowManaged(SingleMono<GameSkinWindow>.Instance, true, 0, 0);
    }

    public void ToHelp()
    {
        GameWindowManager.ShowWindowManaged(SingleMono<GameHelpWindow>.Instance, true, 0, 0);
        TJGsa.Event(new TJGsa.Param
        {
            id = "help",
        });
    }

    public void ToCode()
    {
        GameWindowManager.ShowWindowManaged(SingleMono<GameCodeWindow>.Instance, true, 0, 0);
    }

    public void OpenSetting()
    {
        // Settings is shown directly with effect 1 rather than through GameWindowManager, unlike
        // the other menu targets.
        SingleMono<GameSettingWindow>.Instance.Show(1);
    }
}
