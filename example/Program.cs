// Plays the part of BepInEx and the game, which load and drive the plug-in in a real run:
// dotnet run --project example -- [kills] [items] [language] [--options]
using System;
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

var values = args.Where(a => !a.StartsWith("--")).ToArray();
int kills = values.Length > 0 ? int.Parse(values[0]) : 50;
int items = values.Length > 1 ? int.Parse(values[1]) : 3;
string language = values.Length > 2 ? values[2] : "en";
bool options = args.Contains("--options");

// BepInEx: the plug-ins it depends on are loaded, then the plug-in itself, whose Awake runs.
Chainloader.PluginInfos["com.bepis.r2api.items"] = new PluginInfo();
Chainloader.PluginInfos["com.bepis.r2api.language"] = new PluginInfo();
if (options) Chainloader.PluginInfos["com.rune580.riskofoptions"] = new PluginInfo();
new GameObject("BepInEx_Manager").AddComponent<DoorbreakerPlugin>();

if (options)
{
    Console.WriteLine($"Settings menu: {ModSettingsManager.Description}");
    foreach (var option in ModSettingsManager.Options)
    {
        if (option is StepSliderOption step) Console.WriteLine($"  {step.Entry.Definition.Key}: step slider {step.Config.min} to {step.Config.max} by {step.Config.increment}");
        if (option is IntSliderOption whole) Console.WriteLine($"  {whole.Entry.Definition.Key}: int slider {whole.Config.min} to {whole.Config.max}");
    }
}

// The game: its catalog takes the items that R2API was given.
ItemCatalog.SetItemDefs(ItemAPI.Items.Select(i => i.ItemDef).ToArray());
foreach (var def in ItemCatalog.itemDefs) Console.WriteLine($"Item {def.name}, tier {def.tier}");
var item = DoorbreakerPlugin.GuardianDoorbreakerItem;
var shaders = item.pickupModelPrefab.GetComponentsInChildren<Renderer>(true).Select(r => r.sharedMaterial.shader?.name);
Console.WriteLine($"Pickup model {item.pickupModelPrefab.name}, renderer shaders: {string.Join(", ", shaders)}");
Console.WriteLine(item.pickupIconSprite ? $"Icon {item.pickupIconSprite.texture.width}x{item.pickupIconSprite.texture.height}" : "No icon");

// A server with one player who holds the item and kills.
NetworkServer.active = true;
var master = new GameObject("PlayerMaster").AddComponent<CharacterMaster>();
master.inventory = master.gameObject.AddComponent<Inventory>();
master.inventory.GiveItem(item, items);
CharacterBody Spawn()
{
    var spawned = new GameObject("PlayerBody").AddComponent<CharacterBody>();
    spawned.master = master;
    spawned.inventory = master.inventory;
    spawned.isPlayerControlled = true;
    spawned.baseDamage = 12f;
    spawned.Start();
    return spawned;
}
var body = Spawn();
var events = new GameObject("GlobalEventManager").AddComponent<GlobalEventManager>();
for (int i = 0; i < kills; i++) events.OnCharacterDeath(new DamageReport { attackerBody = body });
body.RecalculateStats();
Console.WriteLine($"After {kills} kills with {items} items: {body.GetBuffCount(DoorbreakerPlugin.DamageStackBuff)} stacks, base damage {body.baseDamage}, damage {body.damage}");
Console.WriteLine($"A new body of the same master: {Spawn().GetBuffCount(DoorbreakerPlugin.DamageStackBuff)} stacks");

foreach (var token in new[] { item.nameToken, item.pickupToken, item.descriptionToken })
{
    Console.WriteLine(Language.GetString(token, language));
}
