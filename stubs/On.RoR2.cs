// Stand-in for the hooks that HookGen generates for the game's assembly (namespace On.RoR2): only
// the three that the plug-in adds to. Each hooked method of the game stand-in calls Run, which
// chains the added hooks as the real ones do: each hook gets an orig that runs the next hook, the
// last one added running first, and finally the method's own body.
using System;

namespace On.RoR2
{
    public static class ItemCatalog
    {
        public delegate void orig_SetItemDefs(global::RoR2.ItemDef[] newItemDefs);
        public delegate void hook_SetItemDefs(orig_SetItemDefs orig, global::RoR2.ItemDef[] newItemDefs);

        public static event hook_SetItemDefs SetItemDefs;

        internal static void Run(global::RoR2.ItemDef[] newItemDefs, orig_SetItemDefs body)
        {
            foreach (hook_SetItemDefs hook in SetItemDefs?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                var next = body;
                body = defs => hook(next, defs);
            }
            body(newItemDefs);
        }
    }

    public static class CharacterBody
    {
        public delegate void orig_Start(global::RoR2.CharacterBody self);
        public delegate void hook_Start(orig_Start orig, global::RoR2.CharacterBody self);

        public static event hook_Start Start;

        internal static void Run(global::RoR2.CharacterBody self, orig_Start body)
        {
            foreach (hook_Start hook in Start?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                var next = body;
                body = s => hook(next, s);
            }
            body(self);
        }
    }

    public static class GlobalEventManager
    {
        public delegate void orig_OnCharacterDeath(global::RoR2.GlobalEventManager self, global::RoR2.DamageReport damageReport);
        public delegate void hook_OnCharacterDeath(orig_OnCharacterDeath orig, global::RoR2.GlobalEventManager self, global::RoR2.DamageReport damageReport);

        public static event hook_OnCharacterDeath OnCharacterDeath;

        internal static void Run(global::RoR2.GlobalEventManager self, global::RoR2.DamageReport damageReport, orig_OnCharacterDeath body)
        {
            foreach (hook_OnCharacterDeath hook in OnCharacterDeath?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                var next = body;
                body = (s, report) => hook(next, s, report);
            }
            body(self, damageReport);
        }
    }
}
