// Stand-in for R2API, the game's modding API: only the members that the plug-in and the example call.
// It keeps what it is given so that the game stand-in and the host can read it back.
using System;
using System.Collections.Generic;
using RoR2;

namespace R2API.Utils
{
    public enum CompatibilityLevel
    {
        NoNeedForSync,
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        DifferentModVersionsAreOk,
        EveryoneNeedSameModVersion
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness)
        {
        }
    }
}

namespace R2API
{
    public static class ContentAddition
    {
        public static List<BuffDef> BuffDefs { get; } = new List<BuffDef>();

        /// <summary>Keeps the buff and gives it the next buff index.</summary>
        public static bool AddBuffDef(BuffDef buffDef)
        {
            buffDef.buffIndex = (BuffIndex)BuffDefs.Count;
            BuffDefs.Add(buffDef);
            return true;
        }
    }

    public class ItemDisplayRuleDict
    {
        public ItemDisplayRule[] DefaultRules { get; }

        public ItemDisplayRuleDict(params ItemDisplayRule[] defaultRules)
        {
            DefaultRules = defaultRules;
        }
    }

    public class CustomItem
    {
        public ItemDef ItemDef { get; }
        public ItemDisplayRuleDict ItemDisplayRules { get; }

        public CustomItem(ItemDef itemDef, ItemDisplayRuleDict itemDisplayRules)
        {
            ItemDef = itemDef;
            ItemDisplayRules = itemDisplayRules;
        }
    }

    public static class ItemAPI
    {
        /// <summary>The items added, for the host to hand to ItemCatalog.SetItemDefs.</summary>
        public static List<CustomItem> Items { get; } = new List<CustomItem>();

        public static bool Add(CustomItem item)
        {
            Items.Add(item);
            return true;
        }
    }

    public static class LanguageAPI
    {
        internal static readonly Dictionary<(string Language, string Token), string> Texts = new Dictionary<(string, string), string>();

        public static void Add(string key, string value, string language) => Texts[(language, key)] = value;
    }

    public static class RecalculateStatsAPI
    {
        public class StatHookEventArgs : EventArgs
        {
            public float baseDamageAdd;
        }

        public delegate void StatHookEventHandler(CharacterBody sender, StatHookEventArgs args);

        /// <summary>Raised by CharacterBody.RecalculateStats.</summary>
        public static event StatHookEventHandler GetStatCoefficients;

        internal static void Raise(CharacterBody sender, StatHookEventArgs args) => GetStatCoefficients?.Invoke(sender, args);
    }
}
