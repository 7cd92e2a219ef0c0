// Stand-in for RiskOfOptions, the in-game settings menu: only the members that the plug-in and the
// example call. It keeps the description and the options so that a host can list the menu.
using System.Collections.Generic;
using BepInEx.Configuration;
using RiskOfOptions.OptionConfigs;
using RiskOfOptions.Options;

namespace RiskOfOptions
{
    public static class ModSettingsManager
    {
        public static string Description { get; private set; }
        public static List<BaseOption> Options { get; } = new List<BaseOption>();

        public static void SetModDescription(string description) => Description = description;

        public static void AddOption(BaseOption option) => Options.Add(option);
    }
}

namespace RiskOfOptions.OptionConfigs
{
    public class StepSliderConfig
    {
        public float min;
        public float max;
        public float increment;
    }

    public class IntSliderConfig
    {
        public int min;
        public int max;
    }
}

namespace RiskOfOptions.Options
{
    public abstract class BaseOption
    {
    }

    public class StepSliderOption : BaseOption
    {
        public ConfigEntry<float> Entry { get; }
        public StepSliderConfig Config { get; }

        public StepSliderOption(ConfigEntry<float> configEntry, StepSliderConfig config)
        {
            Entry = configEntry;
            Config = config;
        }
    }

    public class IntSliderOption : BaseOption
    {
        public ConfigEntry<int> Entry { get; }
        public IntSliderConfig Config { get; }

        public IntSliderOption(ConfigEntry<int> configEntry, IntSliderConfig config)
        {
            Entry = configEntry;
            Config = config;
        }
    }
}
