/*
 * Loads the sheet that gives the unlock level for each ability type. It keeps the rows both as an
 * array in sheet order and as a dictionary keyed by ability.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Warrior;
using Ability = Warrior.Ability;

namespace dalratra
{
    public class AbilityUnlockLevelsStats : Singleton<AbilityUnlockLevelsStats>
    {
        public AbilityUnlockLevelsStat[] stats;
        public Dictionary<Ability.EAbilityType, AbilityUnlockLevelsStat> statsById;

        Config m_config;

        enum Column
        {
            Ability = 0,
            Level,
            MAX,
        }

        public void Load(bool a_forceUpdateFromGoogle)
        {
            m_config = new Config("YOUR_STATS_SPREADSHEET_ID", "AbilityUnlockLevelsStats", null);
            m_config.Load(a_forceUpdateFromGoogle);
            InitValues();
        }

        void InitValues()
        {
            // Both collections are rebuilt on each load, so a repeated Load replaces them rather
            // than adding to them.
            statsById = new Dictionary<Ability.EAbilityType, AbilityUnlockLevelsStat>();
            List<AbilityUnlockLevelsStat> stats = new List<AbilityUnlockLevelsStat>();
            int rowCount = m_config.RowCount;
            for (int row = 1; row < rowCount; row++)
            {
                // Column 0 holds the ability name, parsed case-insensitively; an unknown name
                // throws ArgumentException.
                Ability.EAbilityType abilityType = (Ability.EAbilityType)Enum.Parse(typeof(Ability.EAbilityType), m_config.GetString(row, (int)Column.Ability), true);
                // An unparsable level cell becomes 0 through GetInt's default.
                int level = m_config.GetInt(row, (int)Column.Level);
                var stat = new AbilityUnlockLevelsStat(abilityType, level);
                stats.Add(stat);
                // A second row for the same ability throws ArgumentException; statsById has
                // already been replaced by then, while this.stats keeps its earlier value because
                // it is assigned only after the loop.
                statsById.Add(stat.Ability, stat);
            }
            this.stats = stats.ToArray();
        }

        public class AbilityUnlockLevelsStat
        {
            public Ability.EAbilityType Ability;
            public int Level;

            public AbilityUnlockLevelsStat(Ability.EAbilityType ability, int level)
            {
                Ability = ability;
                Level = level;
            }
        }
    }
}
