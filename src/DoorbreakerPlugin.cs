/*
 * Registers a stackable tier-two damage item and a visible stacking buff, and keeps two counts for
 * each player master: kills made while holding the item, and bonus stacks earned. Awake runs in a
 * fixed order. Config entries are bound first because the item text reads their values. The item
 * and buff definitions are built before the asset loader puts the model on the item and registers
 * it, and the game hooks go in last. On the server, each player kill with the item rolls a chance
 * that grows with those kills; a success raises the stored stack count and the buff count on the
 * body. The stat hook turns buff stacks into added base damage, and a body start hook copies the
 * stored count onto new bodies.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Bootstrap;
using R2API;
using R2API.Utils;
using RiskOfOptions;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GuardiansDoorbreaker
{
    /// <summary>
    /// The GUID identifies the plugin to BepInEx. The item and language modules of R2API must be
    /// loaded first, and every player in a session must run the same mod version. RiskOfOptions is
    /// optional and only checked for at runtime.
    /// </summary>
    [BepInPlugin("com.evlevia.guardiansdoorbreaker", "Guardian's Doorbreaker", "1.0.0")]
    [BepInDependency("com.bepis.r2api.items", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api.language", BepInDependency.DependencyFlags.HardDependency)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    [BepInDependency("com.rune580.riskofoptions", BepInDependency.DependencyFlags.SoftDependency)]
    public class DoorbreakerPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Built once in InitializeItemAndBuff and read by every hook, so it must exist before
        /// HookMechanics runs.
        /// </summary>
        public static ItemDef GuardianDoorbreakerItem;
        /// <summary>
        /// Its buff count on a body is the number of bonus stacks that the stat hook converts into
        /// damage.
        /// </summary>
        public static BuffDef DamageStackBuff;

        /// <summary>
        /// Bonus stacks earned per master. It lives on the master rather than the body, so the
        /// count outlasts a body and is copied back in the CharacterBody.Start hook. Only
        /// server-side code writes it.
        /// </summary>
        private Dictionary<CharacterMaster, int> killStacks = new Dictionary<CharacterMaster, int>();
        /// <summary>
        /// Kills counted per master, only while that master holds at least one item. It feeds the
        /// growing trigger chance and is never lowered by the code here.
        /// </summary>
        private Dictionary<CharacterMaster, int> totalKills = new Dictionary<CharacterMaster, int>();

        /// <summary>
        /// These entries are static and their Value is read fresh inside the hooks, so a change
        /// made in the settings menu applies on the next kill or stat recalculation. The localized
        /// text keeps the values it had when it was built.
        /// </summary>
        public static ConfigEntry<float> BaseTriggerChance;
        public static ConfigEntry<int> KillsForChanceIncrease;
        public static ConfigEntry<float> ChanceIncreaseAmount;
        public static ConfigEntry<float> BaseDamagePerStack;
        public static ConfigEntry<float> StackDamageScaling;

        /// <summary>
        /// The order matters. Localization formats config values, LoadAssetBundle assigns the model
        /// on the ItemDef created just before it, and the hooks use both definitions.
        /// </summary>
        public void Awake()
        {
            InitializeConfig();
            InitializeItemAndBuff();
            LoadAssetBundle();
            SetupLocalization();
            HookMechanics();

            Logger.LogInfo("Guardian's Doorbreaker v1.0.0 initialized successfully.");
        }

        /// <summary>
        /// Prevents the JIT from inlining or optimizing this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void InitializeConfig()
        {
            // Bind reads each value from the plugin's config file, or writes the default under the
            // "Balance" section when it is missing. With the defaults, a new holder starts at a
            // 20% chance that rises by 1% every 25 kills.
            BaseTriggerChance = Config.Bind("Balance", "Base Trigger Chance", 0.20f, "Base chance to trigger on kill (0.20 = 20%)");
            KillsForChanceIncrease = Config.Bind("Balance", "Kills For Chance Increase", 25, "Kills required to increase trigger chance");
            ChanceIncreaseAmount = Config.Bind("Balance", "Chance Increase Amount", 0.01f, "Amount of chance gained per required kills (0.01 = 1%)");
            BaseDamagePerStack = Config.Bind("Balance", "Base Damage Per Stack", 0.25f, "Base damage gained per stack");
            StackDamageScaling = Config.Bind("Balance", "Stack Damage Scaling", 0.05f, "Extra damage scaling per additional item in inventory");

            // The options menu is built only when the RiskOfOptions plugin is actually loaded;
            // otherwise the entries stay editable through the config file alone.
            if (Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions"))
            {
                ModSettingsManager.SetModDescription("Settings for Guardian's Doorbreaker.");
                // Chance sliders run from 0 to 1 in steps of 0.01, so a displayed 0.2 is a 20%
                // chance.
                ModSettingsManager.AddOption(new RiskOfOptions.Options.StepSliderOption(BaseTriggerChance, new RiskOfOptions.OptionConfigs.StepSliderConfig { min = 0f, max = 1f, increment = 0.01f }));
                // The menu keeps the kill step at 1 or more, and this value is the divisor in the
                // chance formula of the death hook.
                ModSettingsManager.AddOption(new RiskOfOptions.Options.IntSliderOption(KillsForChanceIncrease, new RiskOfOptions.OptionConfigs.IntSliderConfig { min = 1, max = 100 }));
                ModSettingsManager.AddOption(new RiskOfOptions.Options.StepSliderOption(ChanceIncreaseAmount, new RiskOfOptions.OptionConfigs.StepSliderConfig { min = 0f, max = 1f, increment = 0.01f }));
                ModSettingsManager.AddOption(new RiskOfOptions.Options.StepSliderOption(BaseDamagePerStack, new RiskOfOptions.OptionConfigs.StepSliderConfig { min = 0f, max = 5f, increment = 0.05f }));
                ModSettingsManager.AddOption(new RiskOfOptions.Options.StepSliderOption(StackDamageScaling, new RiskOfOptions.OptionConfigs.StepSliderConfig { min = 0f, max = 2f, increment = 0.01f }));
            }
        }

        /// <summary>
        /// Creates the item and buff definitions at runtime instead of loading them from assets. It
        /// also gives both the same optional icon and hooks the catalog. Only the buff is
        /// registered here; the item is registered at the end of LoadAssetBundle.
        /// </summary>
        private void InitializeItemAndBuff()
        {
            GuardianDoorbreakerItem = ScriptableObject.CreateInstance<ItemDef>();
            GuardianDoorbreakerItem.name = "GuardiansDoorbreaker";
            // These tokens must match the keys added in SetupLocalization, or the game shows the
            // raw token text.
            GuardianDoorbreakerItem.nameToken = "ITEM_KORUYUCU_NAME";
            GuardianDoorbreakerItem.pickupToken = "ITEM_KORUYUCU_PICKUP";
            GuardianDoorbreakerItem.descriptionToken = "ITEM_KORUYUCU_DESC";
            GuardianDoorbreakerItem.loreToken = "ITEM_KORUYUCU_LORE";
            GuardianDoorbreakerItem.tier = ItemTier.Tier2;
            GuardianDoorbreakerItem.tags = new ItemTag[] { ItemTag.Damage };
            GuardianDoorbreakerItem.canRemove = true;
            GuardianDoorbreakerItem.hidden = false;

            DamageStackBuff = ScriptableObject.CreateInstance<BuffDef>();
            DamageStackBuff.name = "DoorbreakerStackBuff";
            DamageStackBuff.buffColor = Color.white;
            // canStack lets the buff count go above one, which is how the earned stacks are stored
            // on a body.
            DamageStackBuff.canStack = true;
            DamageStackBuff.isDebuff = false;
            DamageStackBuff.isHidden = false;

            // The icon is looked up next to the plugin DLL. If the file is missing, neither
            // definition gets a sprite.
            string directoryPath = Path.GetDirectoryName(Info.Location);
            string iconPath = Path.Combine(directoryPath, "icon.png");
            if (File.Exists(iconPath))
            {
                var iconData = File.ReadAllBytes(iconPath);
                // The 2x2 size is only a starting size; LoadImage resizes the texture to the
                // dimensions of the PNG.
                var iconTexture = new Texture2D(2, 2);
                ImageConversion.LoadImage(iconTexture, iconData);
                // The sprite covers the whole texture with a centered pivot, and the same sprite
                // object serves as both the pickup icon and the buff icon.
                var newIcon = Sprite.Create(iconTexture, new Rect(0f, 0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
                GuardianDoorbreakerItem.pickupIconSprite = newIcon;
                DamageStackBuff.iconSprite = newIcon;
            }

            ContentAddition.AddBuffDef(DamageStackBuff);

            // Runs whenever the item catalog receives its definitions. Before the original method
            // stores them, it sets the tier of any definition named "GuardiansDoorbreaker" back to
            // Tier2. The match is by name, so it must stay equal to the name set above.
            On.RoR2.ItemCatalog.SetItemDefs += (orig, newItemDefs) =>
            {
                foreach (var def in newItemDefs)
                {
                    if (def.name == "GuardiansDoorbreaker") def.tier = ItemTier.Tier2;
                }
                orig(newItemDefs);
            };
        }

        /// <summary>
        /// Loads the model from an embedded AssetBundle and prepares it for pickup display and the
        /// model preview panel. It falls back to the game's mystery pickup model when the bundle or
        /// a prefab is missing, then builds the display rule and registers the item with R2API.
        /// </summary>
        private void LoadAssetBundle()
        {
            // This is the default resource name. The loop below replaces it with any manifest
            // resource whose name ends in the same suffix, so a different root namespace still
            // matches. If several names match, the last one listed wins.
            string targetResourceName = "SonsuzStack.kapikoruyucusununbaltasi";
            foreach (var res in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                if (res.EndsWith("kapikoruyucusununbaltasi")) targetResourceName = res;
            }

            // GetManifestResourceStream returns null when no resource has that name, which leads
            // to the fallback branch below.
            using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(targetResourceName))
            {
                if (assetStream != null)
                {
                    var bundle = AssetBundle.LoadFromStream(assetStream);

                    // The prefab named "AsilKutu" is preferred. Otherwise the first GameObject in
                    // the bundle is used, and an empty bundle leaves it null.
                    GameObject customModelPrefab = bundle.LoadAsset<GameObject>("AsilKutu");
                    if (customModelPrefab == null)
                    {
                        var allPrefabs = bundle.LoadAllAssets<GameObject>();
                        if (allPrefabs.Length > 0) customModelPrefab = allPrefabs[0];
                    }

                    if (customModelPrefab != null)
                    {
                        // The root transform is reset so the offsets below and the display rule
                        // start from the origin with unit scale.
                        customModelPrefab.transform.position = Vector3.zero;
                        customModelPrefab.transform.rotation = Quaternion.identity;
                        customModelPrefab.transform.localScale = Vector3.one;

                        // WaitForCompletion blocks until the shader has loaded, so it is ready
                        // before the materials are changed in the loop.
                        var hopooShader = Addressables.LoadAssetAsync<Shader>("RoR2/Base/Shaders/HGStandard.shader").WaitForCompletion();

                        // The true argument also includes renderers on inactive children. Each
                        // renderer is moved to the default layer and reset to the origin with a
                        // fixed -90, 90, 0 rotation that turns every mesh the same way.
                        foreach (var renderer in customModelPrefab.GetComponentsInChildren<Renderer>(true))
                        {
                            renderer.gameObject.layer = 0;
                            renderer.transform.localPosition = Vector3.zero;
                            renderer.transform.localRotation = Quaternion.Euler(-90f, 90f, 0f);
                            renderer.transform.localScale = Vector3.one;

                            // sharedMaterial changes the material asset itself, so every user of
                            // that material sees the change. The main texture is read before the
                            // shader swap and written back afterwards so the material keeps it
                            // under the new shader, and the tint is set to white.
                            if (hopooShader != null && renderer.sharedMaterial != null)
                            {
                                var mainTexture = renderer.sharedMaterial.mainTexture;
                                renderer.sharedMaterial.shader = hopooShader;
                                renderer.sharedMaterial.mainTexture = mainTexture;
                                renderer.sharedMaterial.color = Color.white;
                            }
                        }

                        // Transform.Find checks the prefab's children by name. When either anchor
                        // is missing, an empty child is created: the focus point sits at the
                        // model's origin and the camera point sits 5 units back along negative Z.
                        Transform focusPoint = customModelPrefab.transform.Find("FocusPoint");
                        if (focusPoint == null)
                        {
                            GameObject focusGo = new GameObject("FocusPoint");
                            focusGo.transform.SetParent(customModelPrefab.transform, false);
                            focusGo.transform.localPosition = Vector3.zero;
                            focusPoint = focusGo.transform;
                        }

                        Transform cameraPos = customModelPrefab.transform.Find("CameraPosition");
                        if (cameraPos == null)
                        {
                            GameObject camGo = new GameObject("CameraPosition");
                            camGo.transform.SetParent(customModelPrefab.transform, false);
                            camGo.transform.localPosition = new Vector3(0f, 0f, -5f);
                            cameraPos = camGo.transform;
                        }

                        // An existing ModelPanelParameters component is reused if there is one, so
                        // a component set up in the bundle only has its anchors and its 1.5 to 8
                        // distance range overwritten.
                        var modelParams = customModelPrefab.GetComponent<ModelPanelParameters>();
                        if (modelParams == null) modelParams = customModelPrefab.AddComponent<ModelPanelParameters>();

                        modelParams.focusPointTransform = focusPoint;
                        modelParams.cameraPositionTransform = cameraPos;
                        modelParams.minDistance = 1.5f;
                        modelParams.maxDistance = 8f;

                        // This prefab also becomes the follower prefab of the display rule below,
                        // so the same model shows both as a pickup and on a character.
                        GuardianDoorbreakerItem.pickupModelPrefab = customModelPrefab;
                    }
                    else
                    {
                        Logger.LogError("Custom prefab could not be loaded from AssetBundle.");
                        GuardianDoorbreakerItem.pickupModelPrefab = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
                    }
                    // Passing false unloads the bundle's data but keeps the assets already loaded
                    // from it, so the prefab assigned above stays usable.
                    bundle.Unload(false);
                }
                else
                {
                    Logger.LogError("AssetBundle stream is null. Ensure Build Action is set to Embedded Resource.");
                    GuardianDoorbreakerItem.pickupModelPrefab = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
                }
            }

            // A single parented-prefab rule attaches the pickup model to the child named "Chest",
            // at a fixed offset and angle and at 0.09 scale. It uses whichever model was chosen
            // above, including the mystery fallback.
            ItemDisplayRuleDict displayRules = new ItemDisplayRuleDict(new ItemDisplayRule[]
            {
                new ItemDisplayRule()
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = GuardianDoorbreakerItem.pickupModelPrefab,
                    childName = "Chest",
                    localPos = new Vector3(-0.09358f, 0.24727f, -0.25762f),
                    localAngles = new Vector3(358.6058f, 86.05035f, 8.78745f),
                    localScale = new Vector3(0.09f, 0.09f, 0.09f)
                }
            });

            // Wrapping the definition with its display rules and passing it to ItemAPI.Add is what
            // registers the item. This must happen after the model is assigned, because the rule
            // already holds the prefab reference.
            var customItem = new CustomItem(GuardianDoorbreakerItem, displayRules);
            ItemAPI.Add(customItem);
        }

        /// <summary>
        /// Installs three hooks: a stat hook that turns buff stacks into base damage, a body start
        /// hook that restores earned stacks, and a death hook that rolls for new stacks. Only the
        /// last two change state, and both run only on the server.
        /// </summary>
        private void HookMechanics()
        {
            // Runs on each stats recalculation. A body gets bonus damage only while its inventory
            // holds the item and it has buff stacks. Dropping every copy of the item turns the
            // bonus off, but the stored stack count is kept.
            RecalculateStatsAPI.GetStatCoefficients += (sender, args) =>
            {
                if (sender.inventory != null)
                {
                    int itemCount = sender.inventory.GetItemCount(GuardianDoorbreakerItem);
                    if (itemCount > 0)
                    {
                        int stacks = sender.GetBuffCount(DamageStackBuff);
                        if (stacks > 0)
                        {
                            // Each extra copy beyond the first adds StackDamageScaling to every
                            // stack. With the defaults, 3 copies and 4 stacks give 0.25 + 0.05 × 2
                            // = 0.35 per stack, so 1.4 is added to base damage.
                            float bonusDmgPerStack = BaseDamagePerStack.Value + (StackDamageScaling.Value * (itemCount - 1));
                            float totalBaseDamage = stacks * bonusDmgPerStack;
                            args.baseDamageAdd += totalBaseDamage;
                        }
                    }
                }
            };

            // The original Start runs first so the body is set up before its buff count is
            // changed. A new body of a master with a stored count, such as one spawned at the next
            // stage, gets the full count back as long as the item is still held.
            On.RoR2.CharacterBody.Start += (orig, self) =>
            {
                orig(self);
                if (NetworkServer.active && self.master && self.inventory)
                {
                    if (killStacks.ContainsKey(self.master) && self.inventory.GetItemCount(GuardianDoorbreakerItem) > 0)
                    {
                        self.SetBuffCount(DamageStackBuff.buffIndex, killStacks[self.master]);
                    }
                }
            };

            // The game's own death handling runs first. The roll happens only on the server, and
            // only when the killer's body is player-controlled and has a master; deaths with no
            // attacker body are ignored.
            On.RoR2.GlobalEventManager.OnCharacterDeath += (orig, self, damageReport) =>
            {
                orig(self, damageReport);
                if (!NetworkServer.active) return;

                if (damageReport.attackerBody == null || !damageReport.attackerBody.isPlayerControlled) return;

                CharacterMaster master = damageReport.attackerBody.master;
                if (master == null) return;

                int itemCount = master.inventory.GetItemCount(GuardianDoorbreakerItem);
                if (itemCount > 0)
                {
                    // Missing masters start at zero, so their first counted kill becomes 1. Kills
                    // made while not holding the item are never counted.
                    if (!totalKills.ContainsKey(master)) totalKills[master] = 0;
                    totalKills[master]++;

                    // Integer division counts only full steps of the kill threshold. With 60 kills
                    // and a threshold of 25, 60 / 25 = 2, times 0.01 gives 0.02, so the chance is
                    // 0.22. The chance has no upper cap, and from 1.0 up every roll succeeds.
                    float chanceIncrease = (totalKills[master] / KillsForChanceIncrease.Value) * ChanceIncreaseAmount.Value;
                    float currentChance = BaseTriggerChance.Value + chanceIncrease;

                    // UnityEngine.Random.value lies between 0 and 1, so comparing it to the chance
                    // gives a success with roughly that probability.
                    if (Random.value <= currentChance)
                    {
                        if (!killStacks.ContainsKey(master)) killStacks[master] = 0;
                        killStacks[master]++;

                        // The buff count is set to the full stored total instead of adding one, so
                        // the body always matches the master's count even if its buffs were out of
                        // step.
                        damageReport.attackerBody.SetBuffCount(DamageStackBuff.buffIndex, killStacks[master]);

                        // The effect prefab is loaded each time a roll succeeds and then spawned
                        // at the killer's center at 1.5 scale. The true argument sends the effect
                        // to clients as well.
                        GameObject effectAsset = Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFX.prefab").WaitForCompletion();
                        if (effectAsset != null)
                        {
                            EffectManager.SpawnEffect(effectAsset, new EffectData { origin = damageReport.attackerBody.corePosition, scale = 1.5f }, true);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Adds the name, pickup, description and lore for every language, under the same tokens as
        /// the item definition. The interpolated numbers come from the config values when Awake
        /// runs, and later changes in the settings menu do not update this text.
        /// </summary>
        private void SetupLocalization()
        {
            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Guardian's Doorbreaker", "en");
            // Chances are shown as percentages by multiplying by 100, so the default 0.20 appears
            // as 20.
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Killing enemies has a {BaseTriggerChance.Value * 100}% chance to permanently grant {BaseDamagePerStack.Value} base damage.", "en");
            // The description holds all four balance values: base chance, chance gain per kill
            // step, damage per stack and extra damage per copy. The style tags color each part in
            // the game's text renderer.
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Killing enemies has a <style=cIsUtility>{BaseTriggerChance.Value * 100}% chance</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100}% per {KillsForChanceIncrease.Value} kills)</style> to permanently grant <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} per item)</style> base damage.", "en");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "A legend forgotten amidst the sands of time...\n\nAn ancient guardian once said: \"Life and death are a cycle. We live, they die.\"\n\nIt is said that this heavy weapon grows denser with every soul reaped, its strikes reaching earth-shattering power. Now, the relic of that endless harvest awakens in the hands of a new pilot.", "en");

            // From here on, each language repeats the same four tokens with the same interpolated
            // values as the English block, so a change to the formula or the config entries must
            // be applied to every language.
            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Koruyucu'nun Kapı Kırıcısı", "tr");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Düşman öldürmek %{BaseTriggerChance.Value * 100} şansla kalıcı olarak {BaseDamagePerStack.Value} temel hasar kazandırır.", "tr");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Düşman öldürmek <style=cIsUtility>%{BaseTriggerChance.Value * 100} şansla</style> <style=cStack>(Her {KillsForChanceIncrease.Value} leşte +%{ChanceIncreaseAmount.Value * 100})</style> kalıcı olarak <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} eşya başına)</style> temel hasar kazandırır.", "tr");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Zamanın kumları arasında unutulmuş bir efsane...\n\nKadim bir muhafız şöyle derdi: \"Yaşam ve ölüm bir döngüdür. Biz yaşarız, onlar ölür.\"\n\nBu ağır silahın her ruhu biçtiğinde biraz daha ağırlaştığı ve vuruşlarının dünyayı sarsacak güce ulaştığı söylenir. Şimdi o sonsuz ruh hasadının yadigarı, yeni bir pilotun ellerinde uyanıyor.", "tr");

            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Brise-porte du Gardien", "fr");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Tuer des ennemis a {BaseTriggerChance.Value * 100} % de chances d'octroyer définitivement {BaseDamagePerStack.Value} dégâts de base.", "fr");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Tuer des ennemis a <style=cIsUtility>{BaseTriggerChance.Value * 100} % de chances</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100} % toutes les {KillsForChanceIncrease.Value} éliminations)</style> d'octroyer définitivement <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} par objet)</style> dégâts de base.", "fr");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Une légende oubliée dans les sables du temps...\n\nUn ancien gardien disait : \"La vie et la mort sont un cycle. Nous vivons, ils meurent.\"\n\nOn dit que cette arme lourde devient plus dense à chaque âme fauchée, ses frappes atteignant une puissance fulgurante. Aujourd'hui, la relique de cette moisson sans fin s'éveille entre les mains d'un nouveau pilote.", "fr");

            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Türbrecher des Wächters", "de");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Das Töten von Feinden gewährt mit einer Wahrscheinlichkeit von {BaseTriggerChance.Value * 100}% dauerhaft {BaseDamagePerStack.Value} Grundschaden.", "de");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Das Töten von Feinden gewährt mit einer Wahrscheinlichkeit von <style=cIsUtility>{BaseTriggerChance.Value * 100}%</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100}% alle {KillsForChanceIncrease.Value} Kills)</style> dauerhaft <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} pro Gegenstand)</style> Grundschaden.", "de");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Eine im Sand der Zeit vergessene Legende...\n\nEin alter Wächter sagte einst: \"Leben und Tod sind ein Kreislauf. Wir leben, sie sterben.\"\n\nEs heißt, diese schwere Waffe wird mit jeder geernteten Seele dichter und ihre Schläge erreichen welterschütternde Kraft. Nun erwacht das Relikt dieser endlosen Ernte in den Händen eines neuen Piloten.", "de");

            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Rompepuertas del Guardián", "es");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Matar enemigos tiene un {BaseTriggerChance.Value * 100}% de probabilidad de otorgar permanentemente {BaseDamagePerStack.Value} de daño base.", "es");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Matar enemigos tiene un <style=cIsUtility>{BaseTriggerChance.Value * 100}% de probabilidad</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100}% cada {KillsForChanceIncrease.Value} bajas)</style> de otorgar permanentemente <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} por objeto)</style> de daño base.", "es");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Una leyenda olvidada en las arenas del tiempo...\n\nUn antiguo guardián dijo una vez: \"La vida y la muerte son un ciclo. Nosotros vivimos, ellos mueren.\"\n\nSe dice que esta pesada arma se vuelve más densa con cada alma cosechada, alcanzando sus golpes un poder devastador. Ahora, la reliquia de esta cosecha interminable despierta en las manos de un nuevo piloto.", "es");

            // Latin American Spanish reuses the Spanish text word for word under its own language
            // code.
            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Rompepuertas del Guardián", "es-419");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Matar enemigos tiene un {BaseTriggerChance.Value * 100}% de probabilidad de otorgar permanentemente {BaseDamagePerStack.Value} de daño base.", "es-419");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Matar enemigos tiene un <style=cIsUtility>{BaseTriggerChance.Value * 100}% de probabilidad</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100}% cada {KillsForChanceIncrease.Value} bajas)</style> de otorgar permanentemente <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} por objeto)</style> de daño base.", "es-419");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Una leyenda olvidada en las arenas del tiempo...\n\nUn antiguo guardián dijo una vez: \"La vida y la muerte son un ciclo. Nosotros vivimos, ellos mueren.\"\n\nSe dice que esta pesada arma se vuelve más densa con cada alma cosechada, alcanzando sus golpes un poder devastador. Ahora, la reliquia de esta cosecha interminable despierta en las manos de un nuevo piloto.", "es-419");

            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Sfondaporte del Guardiano", "it");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Uccidere i nemici ha una probabilità del {BaseTriggerChance.Value * 100}% di conferire permanentemente {BaseDamagePerStack.Value} danni base.", "it");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Uccidere i nemici ha una <style=cIsUtility>probabilità del {BaseTriggerChance.Value * 100}%</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100}% ogni {KillsForChanceIncrease.Value} uccisioni)</style> di conferire permanentemente <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} per oggetto)</style> danni base.", "it");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Una leggenda dimenticata tra le sabbie del tempo...\n\nUn antico guardiano disse: \"La vita e la morte sono un ciclo. Noi viviamo, loro muoiono.\"\n\nSi dice che quest'arma pesante diventi più densa con ogni anima mietuta e che i suoi colpi raggiungano un potere devastante. Ora, la reliquia di quel raccolto infinito si risveglia nelle mani di un nuovo pilota.", "it");

            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Quebra-portas do Guardião", "pt-BR");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"Matar inimigos tem {BaseTriggerChance.Value * 100}% de chance de conceder permanentemente {BaseDamagePerStack.Value} de dano base.", "pt-BR");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"Matar inimigos tem <style=cIsUtility>{BaseTriggerChance.Value * 100}% de chance</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100}% a cada {KillsForChanceIncrease.Value} abates)</style> de conceder permanentemente <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} por item)</style> de dano base.", "pt-BR");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Uma lenda esquecida nas areias do tempo...\n\nUm antigo guardião disse uma vez: \"A vida e a morte são um ciclo. Nós vivemos, eles morrem.\"\n\nDiz-se que esta arma pesada fica mais densa a cada alma ceifada, seus golpes alcançando um poder de abalar a terra. Agora, a relíquia dessa colheita sem fim desperta nas mãos de um novo piloto.", "pt-BR");

            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "Взломщик Врат Стража", "ru");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"При убийстве врагов есть {BaseTriggerChance.Value * 100}% шанс навсегда получить {BaseDamagePerStack.Value} базового урона.", "ru");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"При убийстве врагов есть <style=cIsUtility>{BaseTriggerChance.Value * 100}% шанс</style> <style=cStack>(+{ChanceIncreaseAmount.Value * 100}% за каждые {KillsForChanceIncrease.Value} убийств)</style> навсегда получить <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(+{StackDamageScaling.Value} за предмет)</style> базового урона.", "ru");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "Легенда, забытая в песках времени...\n\nДревний страж однажды сказал: \"Жизнь и смерть - это цикл. Мы живем, они умирают.\"\n\nГоворят, что это тяжелое оружие становится плотнее с каждой пожатой душой, а его удары достигают сокрушительной силы. Теперь реликвия этой бесконечной жатвы пробуждается в руках нового пилота.", "ru");

            // The Chinese, Japanese and Korean texts keep the same style tags but place the
            // numbers in that language's word order. The Chinese and Japanese ones also use
            // full-width brackets.
            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "守护者的破门斧", "zh-CN");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"击杀敌人有 {BaseTriggerChance.Value * 100}% 的几率永久增加 {BaseDamagePerStack.Value} 基础伤害。", "zh-CN");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"击杀敌人有 <style=cIsUtility>{BaseTriggerChance.Value * 100}% 的几率</style> <style=cStack>（每 {KillsForChanceIncrease.Value} 击杀 +{ChanceIncreaseAmount.Value * 100}%）</style> 永久增加 <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>（每件物品 +{StackDamageScaling.Value}）</style> 基础伤害。", "zh-CN");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "被遗忘在时间长河中的传说……\n\n一位古老的守护者曾说过：“生与死是一个循环。我们生，他们死。”\n\n据说这把重武器每收割一个灵魂就会变得更加致密，其打击具有震碎大地的力量。现在，这场无尽收割的遗物在一位新飞行员的手中苏醒了。", "zh-CN");

            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "守護者の扉破り", "ja");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"敵を倒すと{BaseTriggerChance.Value * 100}%の確率で、永続的に{BaseDamagePerStack.Value}の基礎ダメージを獲得する。", "ja");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"敵を倒すと<style=cIsUtility>{BaseTriggerChance.Value * 100}%の確率</style><style=cStack>（{KillsForChanceIncrease.Value}キルごとに+{ChanceIncreaseAmount.Value * 100}%）</style>で、永続的に<style=cIsDamage>{BaseDamagePerStack.Value}</style><style=cStack>（アイテムごとに+{StackDamageScaling.Value}）</style>の基礎ダメージを獲得する。", "ja");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "時の砂に忘れ去られた伝説...\n\n古代の守護者はかつてこう言った。「生と死は循環である。我らは生き、彼らは死ぬ。」\n\nこの重い武器は、魂を刈り取るごとに密度を増し、その一撃は大地を揺るがすほどの威力になると言われている。今、この果てしない収穫の遺物が、新たなパイロットの手に握られ目を覚ます。", "ja");

            // The Korean block is the last one added; it uses the same four tokens and config
            // values as the languages above.
            LanguageAPI.Add("ITEM_KORUYUCU_NAME", "수호자의 문파괴자", "ko");
            LanguageAPI.Add("ITEM_KORUYUCU_PICKUP", $"적을 처치하면 {BaseTriggerChance.Value * 100}% 확률로 영구적으로 {BaseDamagePerStack.Value}의 기본 피해량을 얻습니다.", "ko");
            LanguageAPI.Add("ITEM_KORUYUCU_DESC", $"적을 처치하면 <style=cIsUtility>{BaseTriggerChance.Value * 100}% 확률로</style> <style=cStack>(처치 수 {KillsForChanceIncrease.Value}마다 +{ChanceIncreaseAmount.Value * 100}%)</style> 영구적으로 <style=cIsDamage>{BaseDamagePerStack.Value}</style> <style=cStack>(아이템당 +{StackDamageScaling.Value})</style>의 기본 피해량을 얻습니다.", "ko");
            LanguageAPI.Add("ITEM_KORUYUCU_LORE", "시간의 모래 속에 잊혀진 전설...\n\n고대의 수호자는 이렇게 말했다. \"삶과 죽음은 순환이다. 우리는 살고, 그들은 죽는다.\"\n\n이 무거운 무기는 영혼을 거둘 때마다 더 단단해지며, 그 일격은 대지를 뒤흔들 힘을 갖게 된다고 한다. 이제 이 끝없는 수확의 유물이 새로운 조종사의 손에서 깨어난다.", "ko");
        }
    }
}
