/*
 * Loads per-round XP, gem and coin payouts from the RewardsPerRoundStats tab into public fields.
 * Load creates and loads the Config, then InitValues reads the VALUE column of rows 0 through 85.
 * It routes each value by its row number, through the Row enum, into either a flat field or a slot
 * of a 15-entry position array. The sheet's row order must match the Row enum exactly, because the
 * KEY column is never read and its names are never checked. The ints stay 0 and the arrays stay
 * null until Load has run.
 */
using UnityEngine;

public class RewardsPerRoundStats : dalratra.Singleton<RewardsPerRoundStats> {

    /// <summary>
    /// Only VALUE is read by InitValues; KEY and MAX are not used.
    /// </summary>
    enum Column
    {
        // The keys start at A1 and increment on each row
        KEY = 0,
        VALUE = 1,
        MAX = 2,
    };

    /// <summary>
    /// Each member's numeric value is the sheet row it maps to. The five blocks hold 18, 18, 18, 16
    /// and 16 rows, so XP_FOR_FINISHING_5V5 is row 0, GEMS_FOR_FINISHING_5V5 row 18,
    /// COINS_FOR_FINISHING_5V5 row 36, XP_FOR_FINISHING_BR row 54, COINS_FOR_FINISHING_BR row 70,
    /// and MAX is 86. Inserting, removing or reordering a member shifts every later row, so the
    /// sheet must change with it.
    /// </summary>
    enum Row
    {
        XP_FOR_FINISHING_5V5,
        XP_FOR_WINNING_5V5,
        XP_FOR_FINISHING_FFA,
        XP_FOR_FFA_POSITION_1,
        XP_FOR_FFA_POSITION_2,
        XP_FOR_FFA_POSITION_3,
        XP_FOR_FFA_POSITION_4,
        XP_FOR_FFA_POSITION_5,
        XP_FOR_FFA_POSITION_6,
        XP_FOR_FFA_POSITION_7,
        XP_FOR_FFA_POSITION_8,
        XP_FOR_FFA_POSITION_9,
        XP_FOR_FFA_POSITION_10,
        XP_FOR_FFA_POSITION_11,
        XP_FOR_FFA_POSITION_12,
        XP_FOR_FFA_POSITION_13,
        XP_FOR_FFA_POSITION_14,
        XP_FOR_FFA_POSITION_15,
		
		/// <summary>
		/// Gem rows have no battle-royale block, so there are no gem fields for that mode.
		/// </summary>
		GEMS_FOR_FINISHING_5V5,
        GEMS_FOR_WINNING_5V5,
        GEMS_FOR_FINISHING_FFA,
        GEMS_FOR_FFA_POSITION_1,
        GEMS_FOR_FFA_POSITION_2,
        GEMS_FOR_FFA_POSITION_3,
        GEMS_FOR_FFA_POSITION_4,
        GEMS_FOR_FFA_POSITION_5,
        GEMS_FOR_FFA_POSITION_6,
        GEMS_FOR_FFA_POSITION_7,
        GEMS_FOR_FFA_POSITION_8,
        GEMS_FOR_FFA_POSITION_9,
        GEMS_FOR_FFA_POSITION_10,
        GEMS_FOR_FFA_POSITION_11,
        GEMS_FOR_FFA_POSITION_12,
        GEMS_FOR_FFA_POSITION_13,
        GEMS_FOR_FFA_POSITION_14,
        GEMS_FOR_FFA_POSITION_15,
		
		/// <summary>
		/// Coin rows 36 to 53 cover 5v5 and FFA; the BR coin rows come later, at 70 to 85.
		/// </summary>
		COINS_FOR_FINISHING_5V5,
        COINS_FOR_WINNING_5V5,
        COINS_FOR_FINISHING_FFA,
        COINS_FOR_FFA_POSITION_1,
        COINS_FOR_FFA_POSITION_2,
        COINS_FOR_FFA_POSITION_3,
        COINS_FOR_FFA_POSITION_4,
        COINS_FOR_FFA_POSITION_5,
        COINS_FOR_FFA_POSITION_6,
        COINS_FOR_FFA_POSITION_7,
        COINS_FOR_FFA_POSITION_8,
        COINS_FOR_FFA_POSITION_9,
        COINS_FOR_FFA_POSITION_10,
        COINS_FOR_FFA_POSITION_11,
        COINS_FOR_FFA_POSITION_12,
        COINS_FOR_FFA_POSITION_13,
        COINS_FOR_FFA_POSITION_14,
        COINS_FOR_FFA_POSITION_15,

        /// <summary>
        /// The BR blocks have a finishing row but no winning row, so each is 16 rows instead of 18.
        /// </summary>
        XP_FOR_FINISHING_BR,
        XP_FOR_BR_POSITION_1,
        XP_FOR_BR_POSITION_2,
        XP_FOR_BR_POSITION_3,
        XP_FOR_BR_POSITION_4,
        XP_FOR_BR_POSITION_5,
        XP_FOR_BR_POSITION_6,
        XP_FOR_BR_POSITION_7,
        XP_FOR_BR_POSITION_8,
        XP_FOR_BR_POSITION_9,
        XP_FOR_BR_POSITION_10,
        XP_FOR_BR_POSITION_11,
        XP_FOR_BR_POSITION_12,
        XP_FOR_BR_POSITION_13,
        XP_FOR_BR_POSITION_14,
        XP_FOR_BR_POSITION_15,

        COINS_FOR_FINISHING_BR,
        COINS_FOR_BR_POSITION_1,
        COINS_FOR_BR_POSITION_2,
        COINS_FOR_BR_POSITION_3,
        COINS_FOR_BR_POSITION_4,
        COINS_FOR_BR_POSITION_5,
        COINS_FOR_BR_POSITION_6,
        COINS_FOR_BR_POSITION_7,
        COINS_FOR_BR_POSITION_8,
        COINS_FOR_BR_POSITION_9,
        COINS_FOR_BR_POSITION_10,
        COINS_FOR_BR_POSITION_11,
        COINS_FOR_BR_POSITION_12,
        COINS_FOR_BR_POSITION_13,
        COINS_FOR_BR_POSITION_14,
        COINS_FOR_BR_POSITION_15,

        MAX
    };

	#region VARIABLE

    Config m_config;
	/// <summary>
	/// Flat per-round payouts, one sheet row each.
	/// </summary>
	public int xpForFinishing5v5;
	public int xpForWinning5v5;
	public int xpForFinishingFFA;
	/// <summary>
	/// Index 0 holds the payout for position 1 and index 14 the payout for position 15. The array
	/// is allocated with 15 slots in InitValues.
	/// </summary>
	public int[] xpForFFAPositions;
	
	public int xpForFinishingBR;
	/// <summary>
	/// Same layout as the FFA arrays: position n at index n - 1.
	/// </summary>
	public int[] xpForBRPositions;
	
	public int gemsForFinishing5v5;
	public int gemsForWinning5v5;
	public int gemsForFinishingFFA;
	public int [] gemsForFFAPositions;
	
	public int coinsForFinishing5v5;
	public int coinsForWinning5v5;
	public int coinsForFinishingFFA;
	public int[] coinsForFFAPositions;

    /// <summary>
    /// BR coin values, filled from rows 70 to 85.
    /// </summary>
    public int coinsForFinishingBR;
    public int[] coinsForBRPositions;

    #endregion

    /// <summary>
    /// Replaces m_config with a fresh Config for the RewardsPerRoundStats tab, passes the force
    /// flag to its Load, then refills every field. Callers should read the fields only after this
    /// returns.
    /// </summary>
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config(
            "YOUR_STATS_SHEET_ID",
            "RewardsPerRoundStats",
            null);
        m_config.Load(a_forceUpdateFromGoogle);

        InitValues();
    }

    private void InitValues()
    {
		// New arrays are made on every call, so position values never carry over from an earlier
		// load. Their length of 15 must match the fifteen POSITION members in each block.
		xpForFFAPositions = new int[15];
		gemsForFFAPositions = new int[15];
		coinsForFFAPositions = new int[15];

        // BR arrays also have 15 slots, one per BR position member.
        xpForBRPositions = new int[15];
        coinsForBRPositions = new int[15];

        // Walks every Row value in order. The bound comes from Row.MAX, not from
        // m_config.RowCount, so all 86 row indexes are always requested and sheet rows beyond 85
        // are ignored.
        for (int i = 0; i < (int)Row.MAX; ++i)
        {
            // Every row is read as an int from the VALUE column, passing 0 as the fallback
            // argument.
            int a_value = m_config.GetInt(i, Column.VALUE, 0);
            // The int is cast back to Row. Only each member's value matters, not case order inside
            // the switch, so the BR finishing cases written among the 5v5 and FFA ones still match
            // rows 54 and 70.
            switch ((Row)i)
            {
                // Rows 0 to 2 are the single XP payouts for finishing a 5v5, winning a 5v5 and
                // finishing an FFA round.
                case Row.XP_FOR_FINISHING_5V5:
                    xpForFinishing5v5 = a_value;
                    break;
                case Row.XP_FOR_WINNING_5V5:
                    xpForWinning5v5 = a_value;
                    break;
                case Row.XP_FOR_FINISHING_FFA:
                    xpForFinishingFFA = a_value;
                    break;
                case Row.XP_FOR_FINISHING_BR:
                    xpForFinishingBR = a_value;
                    break;
                // Rows 3 to 17 fill xpForFFAPositions: row 3 (position 1) goes to index 0, and row
                // 17 (position 15) goes to index 14.
                case Row.XP_FOR_FFA_POSITION_1:
					xpForFFAPositions[0] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_2:
					xpForFFAPositions[1] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_3:
					xpForFFAPositions[2] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_4:
					xpForFFAPositions[3] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_5:
					xpForFFAPositions[4] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_6:
					xpForFFAPositions[5] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_7:
					xpForFFAPositions[6] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_8:
					xpForFFAPositions[7] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_9:
					xpForFFAPositions[8] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_10:
					xpForFFAPositions[9] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_11:
					xpForFFAPositions[10] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_12:
					xpForFFAPositions[11] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_13:
					xpForFFAPositions[12] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_14:
					xpForFFAPositions[13] = a_value;
					break;
                case Row.XP_FOR_FFA_POSITION_15:
					xpForFFAPositions[14] = a_value;
					break;

                // Rows 55 to 69 fill xpForBRPositions; for example, XP_FOR_BR_POSITION_4 is row 58
                // and lands at index 3.
                case Row.XP_FOR_BR_POSITION_1:
                    xpForBRPositions[0] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_2:
                    xpForBRPositions[1] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_3:
                    xpForBRPositions[2] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_4:
                    xpForBRPositions[3] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_5:
                    xpForBRPositions[4] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_6:
                    xpForBRPositions[5] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_7:
                    xpForBRPositions[6] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_8:
                    xpForBRPositions[7] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_9:
                    xpForBRPositions[8] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_10:
                    xpForBRPositions[9] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_11:
                    xpForBRPositions[10] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_12:
                    xpForBRPositions[11] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_13:
                    xpForBRPositions[12] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_14:
                    xpForBRPositions[13] = a_value;
                    break;
                case Row.XP_FOR_BR_POSITION_15:
                    xpForBRPositions[14] = a_value;
                    break;

                // Rows 18 to 20 carry the single gem payouts for 5v5 finishing, 5v5 winning and
                // FFA finishing.
                case Row.GEMS_FOR_FINISHING_5V5:
                    gemsForFinishing5v5 = a_value;
                    break;
                case Row.GEMS_FOR_WINNING_5V5:
                    gemsForWinning5v5 = a_value;
                    break;
                case Row.GEMS_FOR_FINISHING_FFA:
                    gemsForFinishingFFA = a_value;
                    break;
                // Rows 21 to 35 fill gemsForFFAPositions; for example, row 21 is position 1 and
                // goes to index 0.
                case Row.GEMS_FOR_FFA_POSITION_1:
					gemsForFFAPositions[0] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_2:
					gemsForFFAPositions[1] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_3:
					gemsForFFAPositions[2] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_4:
					gemsForFFAPositions[3] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_5:
					gemsForFFAPositions[4] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_6:
					gemsForFFAPositions[5] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_7:
					gemsForFFAPositions[6] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_8:
					gemsForFFAPositions[7] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_9:
					gemsForFFAPositions[8] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_10:
					gemsForFFAPositions[9] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_11:
					gemsForFFAPositions[10] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_12:
					gemsForFFAPositions[11] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_13:
					gemsForFFAPositions[12] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_14:
					gemsForFFAPositions[13] = a_value;
					break;
                case Row.GEMS_FOR_FFA_POSITION_15:
					gemsForFFAPositions[14] = a_value;
					break;

                // Rows 36 to 38 hold the flat coin payouts. COINS_FOR_FINISHING_BR is handled
                // among them but reads row 70.
                case Row.COINS_FOR_FINISHING_5V5:
                    coinsForFinishing5v5 = a_value;
                    break;
                case Row.COINS_FOR_WINNING_5V5:
                    coinsForWinning5v5 = a_value;
                    break;
                case Row.COINS_FOR_FINISHING_FFA:
                    coinsForFinishingFFA = a_value;
                    break;
                case Row.COINS_FOR_FINISHING_BR:
                    coinsForFinishingBR = a_value;
                    break;
                // Rows 39 to 53 fill coinsForFFAPositions, with position n at index n - 1; row 45
                // is position 7 and lands at index 6.
                case Row.COINS_FOR_FFA_POSITION_1:
					coinsForFFAPositions[0] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_2:
					coinsForFFAPositions[1] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_3:
					coinsForFFAPositions[2] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_4:
					coinsForFFAPositions[3] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_5:
					coinsForFFAPositions[4] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_6:
					coinsForFFAPositions[5] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_7:
					coinsForFFAPositions[6] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_8:
					coinsForFFAPositions[7] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_9:
					coinsForFFAPositions[8] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_10:
					coinsForFFAPositions[9] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_11:
					coinsForFFAPositions[10] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_12:
					coinsForFFAPositions[11] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_13:
					coinsForFFAPositions[12] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_14:
					coinsForFFAPositions[13] = a_value;
					break;
                case Row.COINS_FOR_FFA_POSITION_15:
					coinsForFFAPositions[14] = a_value;
					break;

                // Rows 71 to 85 fill coinsForBRPositions. Row 85, COINS_FOR_BR_POSITION_15, is the
                // last row the loop reads and fills index 14.
                case Row.COINS_FOR_BR_POSITION_1:
                    coinsForBRPositions[0] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_2:
                    coinsForBRPositions[1] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_3:
                    coinsForBRPositions[2] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_4:
                    coinsForBRPositions[3] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_5:
                    coinsForBRPositions[4] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_6:
                    coinsForBRPositions[5] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_7:
                    coinsForBRPositions[6] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_8:
                    coinsForBRPositions[7] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_9:
                    coinsForBRPositions[8] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_10:
                    coinsForBRPositions[9] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_11:
                    coinsForBRPositions[10] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_12:
                    coinsForBRPositions[11] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_13:
                    coinsForBRPositions[12] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_14:
                    coinsForBRPositions[13] = a_value;
                    break;
                case Row.COINS_FOR_BR_POSITION_15:
                    // Each of the 86 rows the loop visits has exactly one case, so every field and
                    // array slot is written on each load.
                    coinsForBRPositions[14] = a_value;
                    break;
            }
        }
    }
}
