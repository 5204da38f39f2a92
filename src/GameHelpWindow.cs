/*
 * A help window whose ToMenu shows the menu window through the manager and sends a TJGsa return
 * event marked as coming from help.
 */
using GameD;
using UnityEngine;

public class GameHelpWindow : GameWindowBase<GameHelpWindow>
{
    public void ToMenu()
    {
        GameWindowManager.ShowWindowManaged(SingleMono<GameMenuWindow>.Instance, true, 1, 1);
        TJGsa.Event(new TJGsa.Param
        {
            id = "return",
            dic = { { "from", "return_help" } }
        });
    }
}
