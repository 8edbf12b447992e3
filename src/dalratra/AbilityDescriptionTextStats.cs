/*
 * Loads the ability description sheet and builds three six-entry text arrays for each ability
 * type. The arrays hold a description, next-upgrade text and current-upgrade text, each indexed by
 * star level 0 to 5. Load builds the sheet's Config and fills it through ConfigManager. It then
 * reads every row after the header into abilityDescriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Warrior;
using Ability = Warrior.Ability;

namespace dalratra
{
    public class AbilityDescriptionTextStats : Singleton<AbilityDescriptionTextStats>
    {
        public class DescriptionText
        {
            public string[] description;
            public string[] nextUpgradeText;
            public string[] currentUpgradeText;

            public DescriptionText(string[] description, string[] nextUpgradeText, string[] currentUpgradeText)
            {
                this.description = description;
                this.nextUpgradeText = nextUpgradeText;
                this.currentUpgradeText = currentUpgradeText;
            }
        }

        /// <summary>
        /// Rows are added without clearing, so a second Load, or two sheet rows for one ability,
        /// throws ArgumentException on the repeated key.
        /// </summary>
        public Dictionary<Ability.EAbilityType, DescriptionText> abilityDescriptions = new Dictionary<Ability.EAbilityType, DescriptionText>();

        Config m_config;

        public void Load(bool a_forceUpdateFromGoogle)
        {
            m_config = new Config("YOUR_STATS_SPREADSHEET_ID", "AbilityDescriptionTextStats", null);
            m_config.Load(a_forceUpdateFromGoogle);
            InitValues();
        }

        void InitValues()
        {
            int cnt = m_config.RowCount;
            // Row 0 is the header and is skipped.
            for (int row = 1; row < cnt; row++)
            {
                string[] desc = new string[6];
                string[] nextUpgrade = new string[6];
                string[] currentUpgrade = new string[6];

                for (int c = 0; c < 6; c++)
                {
                    // Star c of the description sits in column Desc0Star + c, which is 1 + c;
                    // next-upgrade text starts at column 7 and current-upgrade text at 13, so
                    // current star 5 is column 18.
                    desc[c] = m_config.GetString(row, (int)Column.Desc0Star + c);
                }
                for (int c = 0; c < 6; c++)
                {
                    nextUpgrade[c] = m_config.GetString(row, (int)Column.Next0Star + c);
                }
                for (int c = 0; c < 6; c++)
                {
                    currentUpgrade[c] = m_config.GetString(row, (int)Column.Current0Star + c);
                }
                // The first column holds the ability name, parsed case-insensitively; an unknown
                // name throws ArgumentException.
                var abilityType = (Ability.EAbilityType)Enum.Parse(typeof(Ability.EAbilityType), m_config.GetString(row, (int)Column.EnumIndex), true);
                abilityDescriptions.Add(abilityType, new DescriptionText(desc, nextUpgrade, currentUpgrade));
            }
        }

        /// <summary>
        /// The order must match the sheet's columns, since the loops address cells as EnumIndex or
        /// as one of the three 0Star members plus an offset.
        /// </summary>
        enum Column
        {
            EnumIndex = 0,
            Desc0Star,
            Desc1Star,
            Desc2Star,
            Desc3Star,
            Desc4Star,
            Desc5Star,
            Next0Star,
            Next1Star,
            Next2Star,
            Next3Star,
            Next4Star,
            Next5Star,
            Current0Star,
            Current1Star,
            Current2Star,
            Current3Star,
            Current4Star,
            Curent5Star,
            MAX,        
        }
    }
}
