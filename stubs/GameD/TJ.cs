// Stand-ins for the maker's TJ SDK (not its code): analytics, rewarded ads and the store rating, none of which is here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameD
{
    /// <summary>Analytics stand-in: prints each event with its values.</summary>
    public static class TJGsa
    {
        public class Param
        {
            public string id;
            public Dictionary<string, string> dic = new Dictionary<string, string>();
        }

        public static void Event(Param p) =>
            Console.WriteLine(string.Join(" ", new[] { "[event] " + p.id }.Concat(p.dic.Select(kv => $"{kv.Key}={kv.Value}"))));
    }

    /// <summary>Rewarded-ad stand-in: no ad network here, so each view counts as finished and grants its reward.</summary>
    public static class TJAds
    {
        public class Param
        {
            public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
        }

        public static void ShowReward(Param p)
        {
            Console.WriteLine("[ad] rewarded");
            if (p.cbi.TryGetValue(TJ.DevKit.EventType.发放奖励, out var reward)) reward();
        }
    }

    /// <summary>SDK stand-in: no store here, so rating prints the channel.</summary>
    public class TJSDKBase
    {
        public static TJSDKBase Instance { get; } = new TJSDKBase();

        public void RateGame(string channel) => Console.WriteLine($"[rate] {channel}");
    }
}

namespace TJ
{
    public static class DevKit
    {
        public enum EventType { 发放奖励 }
    }
}
