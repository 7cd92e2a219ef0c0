/*
 * Runs the plug-in under xUnit with the same game calls the example host makes, then checks its
 * config, settings menu, definitions, text, stacks and damage. A LoadedPlugin fixture loads the
 * plug-in once over a config file already holding a trigger chance. Each test builds masters and
 * bodies and sends deaths through GlobalEventManager.OnCharacterDeath, so the hooks the plug-in
 * added to On.RoR2 run. The plug-in's config entries, the R2API lists and NetworkServer.active are
 * static and shared by all tests, so parallel runs are turned off. Tests that change any of them
 * set the values back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using GuardiansDoorbreaker;
using R2API;
using RiskOfOptions;
using RiskOfOptions.Options;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GuardiansDoorbreaker.Tests
{
    /// <summary>
    /// Loads the plug-in once, as the host does, over a config file that already holds a trigger
    /// chance of 1, so that every roll succeeds unless a test changes the entries.
    /// </summary>
    public sealed class LoadedPlugin
    {
        /// <summary>
        /// Relative, so it resolves against the test run's working directory, which is also where
        /// BaseUnityPlugin's stub opens BepInEx/config/&lt;GUID&gt;.cfg.
        /// </summary>
        public const string ConfigPath = "BepInEx/config/com.evlevia.guardiansdoorbreaker.cfg";
        public readonly string AwakeOutput;
        public readonly string ConfigText;

        public LoadedPlugin()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            // Written before the plug-in exists because ConfigFile reads the file only in its
            // constructor. Bind then finds this key in [Balance] and returns 1 instead of writing
            // a default.
            File.WriteAllText(ConfigPath, "[Balance]\nBase Trigger Chance = 1\n");
            // The dependencies are registered before the plug-in, as the loader would have them.
            // RiskOfOptions is included here, though the example host adds it only with --options,
            // and the menu test expects its five options.
            Chainloader.PluginInfos["com.bepis.r2api.items"] = new PluginInfo();
            Chainloader.PluginInfos["com.bepis.r2api.language"] = new PluginInfo();
            Chainloader.PluginInfos["com.rune580.riskofoptions"] = new PluginInfo();
            // AddComponent calls Awake through reflection, so everything Awake logs goes into
            // AwakeOutput.
            AwakeOutput = Captured(() => new GameObject("BepInEx_Manager").AddComponent<DoorbreakerPlugin>());
            // Read after Awake, so the text holds the defaults Bind wrote alongside the seeded
            // chance.
            ConfigText = File.ReadAllText(ConfigPath);
            // Set only after loading; every kill test needs a server, and the off-server test
            // turns this off briefly.
            NetworkServer.active = true;
        }

        /// <summary>
        /// Swaps Console.Out for a StringWriter and hands back all the text written meanwhile, such
        /// as ManualLogSource lines or EffectManager's "Effect ..." lines. The finally restores the
        /// console even when the action throws.
        /// </summary>
        public static string Captured(Action action)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }
    }

    /// <summary>
    /// xUnit builds one LoadedPlugin for the whole class but a new PluginTests for each test, so
    /// events is fresh every time while the plug-in's state carries over.
    /// </summary>
    public class PluginTests : IClassFixture<LoadedPlugin>
    {
        private readonly LoadedPlugin plugin;
        /// <summary>
        /// Any GlobalEventManager will do, because the hook list in On.RoR2.GlobalEventManager is
        /// static.
        /// </summary>
        private readonly GlobalEventManager events = new GameObject("GlobalEventManager").AddComponent<GlobalEventManager>();
        private static ItemDef Item => DoorbreakerPlugin.GuardianDoorbreakerItem;

        public PluginTests(LoadedPlugin plugin)
        {
            this.plugin = plugin;
        }

        /// <summary>
        /// Start must come after master and inventory are set, because it runs the
        /// CharacterBody.Start hooks, which the restore test expects to read stacks from the
        /// master. A base damage of 12 is the starting figure in the damage test.
        /// </summary>
        private static CharacterBody Body(CharacterMaster master, bool playerControlled = true)
        {
            var body = new GameObject("Body").AddComponent<CharacterBody>();
            body.master = master;
            body.inventory = master.inventory;
            body.isPlayerControlled = playerControlled;
            body.baseDamage = 12f;
            body.Start();
            return body;
        }

        /// <summary>
        /// A new master on each call keeps stacks held by one test's master away from another
        /// test's bodies.
        /// </summary>
        private static CharacterBody Player(int items, bool playerControlled = true)
        {
            var master = new GameObject("Master").AddComponent<CharacterMaster>();
            master.inventory = master.gameObject.AddComponent<Inventory>();
            master.inventory.GiveItem(Item, items);
            return Body(master, playerControlled);
        }

        private void Kill(CharacterBody attacker, int times = 1)
        {
            for (int i = 0; i < times; i++) events.OnCharacterDeath(new DamageReport { attackerBody = attacker });
        }

        private static int Stacks(CharacterBody body) => body.GetBuffCount(DoorbreakerPlugin.DamageStackBuff);

        /// <summary>A chance of -1 that each full step of two kills raises by 4: no roll can succeed before
        /// the second kill, and every roll succeeds from then on.</summary>
        private static void WithStepRule(Action action)
        {
            // Each assignment saves the config file through ConfigEntry.Value.
            DoorbreakerPlugin.BaseTriggerChance.Value = -1f;
            DoorbreakerPlugin.KillsForChanceIncrease.Value = 2;
            DoorbreakerPlugin.ChanceIncreaseAmount.Value = 4f;
            try { action(); }
            finally
            {
                // Runs even when an assertion throws, so later tests again roll at chance 1 with
                // the 25 / 0.01 step.
                DoorbreakerPlugin.BaseTriggerChance.Value = 1f;
                DoorbreakerPlugin.KillsForChanceIncrease.Value = 25;
                DoorbreakerPlugin.ChanceIncreaseAmount.Value = 0.01f;
            }
        }

        [Fact]
        public void AwakeEndsInTheSuccessLine()
        {
            Assert.DoesNotContain("[Error", plugin.AwakeOutput);
            Assert.EndsWith("Guardian's Doorbreaker v1.0.0 initialized successfully.", plugin.AwakeOutput.TrimEnd());
        }

        [Fact]
        public void ConfigWritesTheBalanceDefaultsAndReadsAValueAlreadyInTheFile()
        {
            Assert.StartsWith("[Balance]", plugin.ConfigText);
            // The trailing newline stops a longer value such as 10 from matching. The line shows
            // the seeded value was kept and not replaced by a default.
            Assert.Contains("Base Trigger Chance = 1" + Environment.NewLine, plugin.ConfigText);
            Assert.Contains("Kills For Chance Increase = 25", plugin.ConfigText);
            Assert.Contains("Chance Increase Amount = 0.01", plugin.ConfigText);
            Assert.Contains("Base Damage Per Stack = 0.25", plugin.ConfigText);
            Assert.Contains("Stack Damage Scaling = 0.05", plugin.ConfigText);
            Assert.Equal(1f, DoorbreakerPlugin.BaseTriggerChance.Value);
        }

        [Fact]
        public void SettingsMenuHasTheDescriptionAndFiveRangedOptions()
        {
            Assert.Equal("Settings for Guardian's Doorbreaker.", ModSettingsManager.Description);
            var ranges = ModSettingsManager.Options.Select(o => o switch
            {
                StepSliderOption s => $"{s.Entry.Definition.Key} {s.Config.min}-{s.Config.max}/{s.Config.increment}",
                IntSliderOption i => $"{i.Entry.Definition.Key} {i.Config.min}-{i.Config.max}",
                _ => "?"
            });
            // Assert.Equal on sequences compares element by element, so the options must also be
            // added in this order.
            Assert.Equal(new[]
            {
                "Base Trigger Chance 0-1/0.01",
                "Kills For Chance Increase 1-100",
                "Chance Increase Amount 0-1/0.01",
                "Base Damage Per Stack 0-5/0.05",
                "Stack Damage Scaling 0-2/0.01"
            }, ranges);
        }

        [Fact]
        public void ItemAndStackingBuffAreDefinedWithTheIcon()
        {
            Assert.Equal(new[] { "ITEM_KORUYUCU_NAME", "ITEM_KORUYUCU_PICKUP", "ITEM_KORUYUCU_DESC", "ITEM_KORUYUCU_LORE" },
                new[] { Item.nameToken, Item.pickupToken, Item.descriptionToken, Item.loreToken });
            Assert.Equal(ItemTier.Tier2, Item.tier);
            Assert.Equal(new[] { ItemTag.Damage }, Item.tags);
            var buff = DoorbreakerPlugin.DamageStackBuff;
            Assert.True(buff.canStack);
            Assert.Contains(buff, ContentAddition.BuffDefs);
            // ContentAddition.AddBuffDef sets the index from the list count, so an index other
            // than None shows the buff went through it.
            Assert.NotEqual(BuffIndex.None, buff.buffIndex);
            Assert.Same(Item.pickupIconSprite, buff.iconSprite);
            // The size comes from the PNG header, which ImageConversion.LoadImage reads without
            // decoding the image.
            Assert.Equal((16, 16), (Item.pickupIconSprite.texture.width, Item.pickupIconSprite.texture.height));
        }

        [Fact]
        public void CatalogSetsTheTierBackToTier2()
        {
            // The tier is changed first, so getting Tier2 back proves a SetItemDefs hook ran
            // before the catalog stored the array.
            Item.tier = ItemTier.Tier3;
            ItemCatalog.SetItemDefs(new[] { Item });
            Assert.Equal(ItemTier.Tier2, Item.tier);
            // SetItemDefs replaces the catalog array rather than adding to it, so only this one
            // definition remains.
            Assert.Same(Item, Assert.Single(ItemCatalog.itemDefs));
        }

        [Fact]
        public void ModelComesFromTheEmbeddedBundleAndIsRegistered()
        {
            var prefab = Item.pickupModelPrefab;
            Assert.Equal("AsilKutu", prefab.name);
            // The bundle gives each child a Material with no shader and a default color, so the
            // shader and the white color checked below must come from the plug-in.
            var renderer = Assert.Single(prefab.GetComponentsInChildren<Renderer>(true));
            // Record equality compares the floats exactly; this holds because both sides come from
            // the same Euler function.
            Assert.Equal(Quaternion.Euler(-90f, 90f, 0f), renderer.transform.localRotation);
            Assert.Equal("RoR2/Base/Shaders/HGStandard.shader", renderer.sharedMaterial.shader.name);
            Assert.Equal(Color.white, renderer.sharedMaterial.color);
            var panel = prefab.GetComponent<ModelPanelParameters>();
            // Transform.Find searches only direct children, so both points must sit right under
            // the prefab.
            Assert.Same(prefab.transform.Find("FocusPoint"), panel.focusPointTransform);
            Assert.Equal(new Vector3(0f, 0f, -5f), prefab.transform.Find("CameraPosition").localPosition);
            Assert.Same(prefab.transform.Find("CameraPosition"), panel.cameraPositionTransform);
            Assert.Equal((1.5f, 8f), (panel.minDistance, panel.maxDistance));
            // Holds only because nothing else in this run adds items and the fixture loads the
            // plug-in just once.
            var registered = Assert.Single(ItemAPI.Items);
            Assert.Same(Item, registered.ItemDef);
            var rule = Assert.Single(registered.ItemDisplayRules.DefaultRules);
            Assert.Equal(("Chest", ItemDisplayRuleType.ParentedPrefab), (rule.childName, rule.ruleType));
            Assert.Same(prefab, rule.followerPrefab);
        }

        [Fact]
        public void TextHoldsTheConfigValuesInEachLanguage()
        {
            Assert.Equal("Guardian's Doorbreaker", Language.GetString("ITEM_KORUYUCU_NAME", "en"));
            // 100% follows from the seeded chance of 1. The text was built at load time, so later
            // changes to the entries do not alter it.
            Assert.Equal("Killing enemies has a 100% chance to permanently grant 0.25 base damage.", Language.GetString("ITEM_KORUYUCU_PICKUP", "en"));
            // GetString falls back to the token itself when a language has no entry, so a missing
            // translation fails these checks instead of throwing.
            Assert.Contains("(Her 25 leşte +%1)", Language.GetString("ITEM_KORUYUCU_DESC", "tr"));
            Assert.Contains("（アイテムごとに+0.05）", Language.GetString("ITEM_KORUYUCU_DESC", "ja"));
            Assert.StartsWith("Легенда", Language.GetString("ITEM_KORUYUCU_LORE", "ru"));
        }

        [Fact]
        public void EachPlayerKillWithTheItemAddsAStackAndSpawnsTheEffect()
        {
            var body = Player(1);
            var output = LoadedPlugin.Captured(() => Kill(body, 3));
            Assert.Equal(3, Stacks(body));
            // Splitting on the effect name gives one more piece than there are matches: 3 kills
            // give 4 pieces, so 3 effects.
            Assert.Equal(3, output.Split("Effect RoR2/Base/Common/VFX/OmniImpactVFX.prefab").Length - 1);
        }

        [Fact]
        public void StacksAddBaseDamageScaledByExtraCopies()
        {
            var body = Player(3);
            // The stacks are set directly, so no kill is involved: 4 stacks with 3 copies of the
            // item, that is 2 extra copies.
            body.SetBuffCount(DoorbreakerPlugin.DamageStackBuff.buffIndex, 4);
            body.RecalculateStats();
            // 12 + 4 × (0.25 + 0.05 × 2) = 12 + 1.4 = 13.4, compared to 4 decimal places.
            Assert.Equal(12f + 4 * (0.25f + 0.05f * 2), body.damage, 4);
        }

        [Fact]
        public void NewBodyOfTheMasterGetsTheStoredStacksBack()
        {
            var body = Player(1);
            Kill(body, 2);
            // A second body of the same master starts with the 2 stacks its first body earned.
            Assert.Equal(2, Stacks(Body(body.master)));
        }

        [Fact]
        public void ChanceRisesOnlyAtAFullStepOfKills()
        {
            WithStepRule(() =>
            {
                var body = Player(1);
                // First kill: no full step yet, so the chance stays at -1 and the roll fails. The
                // second kill completes one step, giving -1 + 4 = 3, and the roll succeeds.
                Kill(body);
                Assert.Equal(0, Stacks(body));
                Kill(body);
                Assert.Equal(1, Stacks(body));
            });
        }

        [Fact]
        public void KillsWithoutTheItemAreNotCounted()
        {
            WithStepRule(() =>
            {
                var body = Player(0);
                // If these two kills counted, the next kill would be the third, already past a
                // full step, and would add a stack. Instead it adds none, and only the kill after
                // it completes the step.
                Kill(body, 2);
                body.inventory.GiveItem(Item);
                Kill(body);
                Assert.Equal(0, Stacks(body));
                Kill(body);
                Assert.Equal(1, Stacks(body));
            });
        }

        [Fact]
        public void NoRollForANonPlayerKillerANoAttackerDeathOrOffTheServer()
        {
            var monster = Player(1, playerControlled: false);
            // The chance is 1 here, so no stack can only mean a body that is not player-controlled
            // gets no roll.
            Kill(monster);
            Assert.Equal(0, Stacks(monster));

            // A report with no attacker must pass through the hooks without throwing.
            events.OnCharacterDeath(new DamageReport());

            var body = Player(1);
            NetworkServer.active = false;
            // The finally turns the server back on even if Kill throws, so the remaining tests
            // still run as the server.
            try { Kill(body); }
            finally { NetworkServer.active = true; }
            Assert.Equal(0, Stacks(body));
        }
    }
}
