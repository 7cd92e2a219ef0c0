// Stand-in for the game's own assembly (namespace RoR2): only the members that the plug-in and the
// example call. No game runs here: bodies, masters and deaths are what the host makes of them.
// Buff counts, inventories, the text store and the damage recalculation work for real, and the
// hooked methods run their On.RoR2 hooks around their own body.
using System;
using System.Collections.Generic;
using R2API;
using UnityEngine;

namespace RoR2
{
    public enum ItemTier
    {
        Tier1,
        Tier2,
        Tier3,
        Lunar,
        Boss,
        NoTier
    }

    public enum ItemTag
    {
        Any,
        Damage,
        Healing,
        Utility
    }

    public enum BuffIndex
    {
        None = -1
    }

    public class ItemDef : ScriptableObject
    {
        public string nameToken;
        public string pickupToken;
        public string descriptionToken;
        public string loreToken;
        public ItemTier tier;
        public ItemTag[] tags;
        public bool canRemove;
        public bool hidden;
        public Sprite pickupIconSprite;
        public GameObject pickupModelPrefab;
    }

    public class BuffDef : ScriptableObject
    {
        public BuffIndex buffIndex = BuffIndex.None;
        public Color buffColor;
        public bool canStack;
        public bool isDebuff;
        public bool isHidden;
        public Sprite iconSprite;
    }

    public enum ItemDisplayRuleType
    {
        ParentedPrefab,
        LimbMask
    }

    public struct ItemDisplayRule
    {
        public ItemDisplayRuleType ruleType;
        public GameObject followerPrefab;
        public string childName;
        public Vector3 localPos;
        public Vector3 localAngles;
        public Vector3 localScale;
    }

    public class ModelPanelParameters : MonoBehaviour
    {
        public Transform focusPointTransform;
        public Transform cameraPositionTransform;
        public float minDistance;
        public float maxDistance;
    }

    public static class ItemCatalog
    {
        public static ItemDef[] itemDefs { get; private set; } = Array.Empty<ItemDef>();

        /// <summary>Keeps the definitions, after the hooks have had them.</summary>
        public static void SetItemDefs(ItemDef[] newItemDefs) => On.RoR2.ItemCatalog.Run(newItemDefs, defs => itemDefs = defs);
    }

    public class Inventory : MonoBehaviour
    {
        private readonly Dictionary<ItemDef, int> itemStacks = new Dictionary<ItemDef, int>();

        public int GetItemCount(ItemDef itemDef) => itemStacks.GetValueOrDefault(itemDef);

        public void GiveItem(ItemDef itemDef, int count = 1) => itemStacks[itemDef] = GetItemCount(itemDef) + count;
    }

    public class CharacterMaster : MonoBehaviour
    {
        public Inventory inventory;
    }

    public class CharacterBody : MonoBehaviour
    {
        private readonly Dictionary<BuffIndex, int> buffCounts = new Dictionary<BuffIndex, int>();

        public CharacterMaster master;
        public Inventory inventory;
        public bool isPlayerControlled;
        public Vector3 corePosition;
        public float baseDamage;
        public float damage;

        public int GetBuffCount(BuffDef buffDef) => buffCounts.GetValueOrDefault(buffDef.buffIndex);

        public void SetBuffCount(BuffIndex buffType, int newCount) => buffCounts[buffType] = newCount;

        /// <summary>Asks RecalculateStatsAPI's subscribers for their share, then adds it to the base damage.</summary>
        public void RecalculateStats()
        {
            var args = new RecalculateStatsAPI.StatHookEventArgs();
            RecalculateStatsAPI.Raise(this, args);
            damage = baseDamage + args.baseDamageAdd;
        }

        public void Start() => On.RoR2.CharacterBody.Run(this, self => { });
    }

    public class DamageReport
    {
        public CharacterBody attackerBody;
    }

    public class GlobalEventManager : MonoBehaviour
    {
        public void OnCharacterDeath(DamageReport damageReport) => On.RoR2.GlobalEventManager.Run(this, damageReport, (self, report) => { });
    }

    public class EffectData
    {
        public Vector3 origin;
        public float scale;
    }

    public static class EffectManager
    {
        /// <summary>Renders nothing: prints the effect's name, origin and scale.</summary>
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit)
        {
            Console.WriteLine($"Effect {effectPrefab.name} at {effectData.origin}, scale {effectData.scale}");
        }
    }

    public static class Language
    {
        /// <summary>The text that LanguageAPI stored for the token in that language, else the token itself.</summary>
        public static string GetString(string token, string language) => LanguageAPI.Texts.GetValueOrDefault((language, token), token);
    }
}
