/*
 * Sets up a rune's look: one border per rarity and, when the colour name is known, the colour
 * materials and the rune's cell on an atlas sheet.
 */
using UnityEngine;

public class RuneArt : MonoBehaviour
{
    #region Fields (5) 

    [SerializeField]
    private Renderer colourRenderer;

    [SerializeField]
    private GameObject commonBorder;

    [SerializeField]
    private GameObject legendaryBorder;

    [SerializeField]
    private GameObject mythicBorder;

    [SerializeField]
    private GameObject rareBorder;

    [SerializeField]
    private Renderer runeRenderer;

    [SerializeField]
    private int runeSheetDimensions = 8; //the number of runes on each side of the colour sheet e.g. 8 x 8

    #endregion Fields 

    #region Methods (1) 

    // Public Methods (1) 

    public void UpdateArt(ItemRarities a_rarity, string a_colour, int a_index)
    {
        // All borders are hidden first; a rarity with no case shows none, and the common border is
        // optional.
        if (commonBorder)
        {
            commonBorder.SetActive(false);
        }
		
		rareBorder.SetActive(false);
        legendaryBorder.SetActive(false);
        mythicBorder.SetActive(false);

        switch (a_rarity)
        {
            case ItemRarities.Common:
                if (commonBorder)
                {
                    commonBorder.SetActive(true);
                }
                break;
            case ItemRarities.Rare:
                rareBorder.SetActive(true);
                break;
            case ItemRarities.Legendary:
                legendaryBorder.SetActive(true);
                break;
            case ItemRarities.Mythic:
                mythicBorder.SetActive(true);
                break;
        }

        // An unknown colour leaves the current materials and offset unchanged.
        if (Global.settings.sortedRuneColours.ContainsKey(a_colour))
        {
            var colour = Global.settings.sortedRuneColours[a_colour];

            colourRenderer.material = colour.mainColour;
            runeRenderer.material = colour.symbolColour;

            // The index wraps over the sheet: with 8 per side, 70 becomes 6, so y is 0, x is 6 and
            // the offset is (0, -0.75).
            int index = a_index % (runeSheetDimensions * runeSheetDimensions);
            int y = index / runeSheetDimensions;
            int x = index % runeSheetDimensions;

            // y goes to the U offset and the negated x to V; index 19 gives y 2, x 3 and offset
            // (0.25, -0.375).
            runeRenderer.material.SetTextureOffset("_Tex", new Vector2(y / (float)runeSheetDimensions, -x / (float)runeSheetDimensions));
        }
    }

    #endregion Methods 
}
