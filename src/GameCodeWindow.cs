/*
 * A code window that passes its Inspector-filled codeStrs array to the base class through
 * CodeStrs, and shows the menu window again on ToMenu.
 */
using GameD;
using System;
using UnityEngine;

public class GameCodeWindow : GameCodeWindowBase<GameCodeWindow> 
{
    public SerializableCodeStr[] codeStrs;
    public override CodeStr[] CodeStrs => codeStrs;

    public void ToMenu()
    {
        GameWindowManager.ShowWindowManaged(SingleMono<GameMenuWindow>.Instance, true, 1, 1);
    }

    [Serializable]
    public class SerializableCodeStr: CodeStr
    {

    }
}
