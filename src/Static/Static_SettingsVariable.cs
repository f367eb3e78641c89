using System.Linq;

namespace Static
{
    /// <summary>
    /// Bet limits per chance type come from the common settings that login loads, keyed
    /// "MinBet_{chance}" and "MaxBet_{chance}"; an absent or unreadable key gives the default.
    /// </summary>
    public static class Static_SettingsVariable
    {
        public static float WinMsgShowTime { get; } = 3f;

        /// <summary>
        /// Seconds before the draw time at which bets close.
        /// </summary>
        public static int LastBetBeforeDrawTime { get; } = 5;

        public static string ZPlayerPrefabPass { get; } = "retail-terminal-prefs";

        public static string ZPlayerPrefabSalt { get; } = "draw-salt";

        public static int MinBetQuantiy(int chanceType)
        {
            return SettingValue("MinBet_" + chanceType, 1);
        }

        public static int MaxBetQuantiy(int chanceType)
        {
            return SettingValue("MaxBet_" + chanceType, 5000);
        }

        private static int SettingValue(string key, int defaultValue)
        {
            var setting = Static_RuntimeVariable.CommonSettings?.FirstOrDefault(x => x.Key == key);
            return setting != null && int.TryParse(setting.Value, out int value) ? value : defaultValue;
        }
    }
}
