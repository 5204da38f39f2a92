/*
 * A settings panel kept outside the main window group. OpenHelp closes it with effect index -1 and
 * then shows the help window through the manager.
 */
using GameD;
using UnityEngine;

public class GameSettingWindow : GameWindowBase<GameSettingWindow>
{
    protected override bool MainGroupManaged => false;

    public void TapCloseSetting()
    {
        Close();
    }

    public void OpenHelp()
    {
        Close(effectIndex: -1);
        GameWindowManager.ShowWindowManaged(SingleMono<GameHelpWindow>.Instance, true, 1, 0);
    }
}
