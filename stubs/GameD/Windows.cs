// Replacement for the maker's GameD framework (not its code): windows, the redeem-code window and the message toast.
// The effect indices choose open and close animations there; this replacement has none and only shows or hides.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameD
{
    interface IGameWindow
    {
        bool Managed { get; }
        void Close(int effectIndex);
    }

    public class GameWindowBase<T> : SingleMono<T>, IGameWindow where T : GameWindowBase<T>
    {
        protected virtual bool MainGroupManaged => true;
        bool IGameWindow.Managed => MainGroupManaged;

        public virtual void Show(int effectIndex) => gameObject.SetActive(true);
        public virtual void Close(int effectIndex = 0) => gameObject.SetActive(false);
    }

    public static class GameWindowManager
    {
        /// <summary>Closes every other main-group window now shown, then shows this one.</summary>
        public static void ShowWindowManaged<T>(GameWindowBase<T> window, bool closeCurrent, int showEffect, int closeEffect) where T : GameWindowBase<T>
        {
            if (closeCurrent)
            {
                foreach (var w in Engine.FindAll<IGameWindow>().Where(w => w.Managed && w != (IGameWindow)window && ((Component)w).gameObject.activeSelf))
                {
                    w.Close(closeEffect);
                }
            }
            window.Show(showEffect);
        }
    }

    [Serializable]
    public class CodeStr
    {
        public string code;
        public UnityEvent reward = new UnityEvent();
    }

    public abstract class GameCodeWindowBase<T> : GameWindowBase<T> where T : GameCodeWindowBase<T>
    {
        public InputField input;
        public abstract CodeStr[] CodeStrs { get; }

        /// <summary>A typed code equal to an entry's code gives that entry's reward.</summary>
        public void Use()
        {
            var entry = string.IsNullOrEmpty(input.text) ? null : CodeStrs.FirstOrDefault(c => c.code == input.text);
            if (entry == null)
            {
                SingleMono<ShowInfo>.Instance.Show(string.IsNullOrEmpty(input.text) ? "请输入兑换码" : "兑换码无效");
                return;
            }
            entry.reward.Invoke();
            SingleMono<ShowInfo>.Instance.Show("兑换成功");
        }
    }

    public class ShowInfo : SingleMono<ShowInfo>
    {
        Coroutine hiding;

        /// <summary>Shows the text under the child "WindowIns" and hides it again after 2 s.</summary>
        public void Show(string text)
        {
            var ins = transform.Find("WindowIns").gameObject;
            ins.GetComponentsInChildren<Text>(true)[0].text = text;
            ins.SetActive(true);
            if (hiding != null) StopCoroutine(hiding);
            hiding = StartCoroutine(Hide(ins));
        }

        System.Collections.IEnumerator Hide(GameObject ins)
        {
            yield return new WaitForSeconds(2);
            ins.SetActive(false);
        }
    }
}
