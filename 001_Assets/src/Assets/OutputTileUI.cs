/*
 * Tracks which building-info tiles a panel should display and shows them all at once. A caller
 * first calls Reset, which builds the per-category arrays the first time and clears every flag. It
 * then calls ShowCategory for each category it wants, and finally Show, which hides the whole
 * panel if nothing was requested or else enables exactly the flagged tiles.
 */
using UnityEngine;

namespace Assets
{
    public class OutputTileUI: MonoBehaviour
    {
        public enum InfoTileUiCategory
        {
            House,
            Tavern,
            Church,
            Well,
            Road,
            Food,
            Charcoal,
            CharcoalMaker,
            Blacksmith,
            TownCenter,
            Quarry,
            Water,
            Library,
            Statue,
            Bathhouse,
            GreatLibrary,
            Cathedral,
            Garden,
            NumTiles // Do not touch. This is for our managing, not for display
        }

        /// <summary>
        /// Init pairs Tiles[i] with the enum value i, so a tile placed out of order shows another
        /// category's state and tooltip.
        /// </summary>
        [Header("Order matters! Keep same as enum")]
        public GameObject[] Tiles;
        OnOffElement[] elements;
        TooltipHook[] tooltips;
        bool inUse;
        bool[] currentTileState;
        bool inited;

        void Init()
        {
            // The arrays are sized by the category count, not by Tiles.Length, so any category
            // value can index them directly.
            currentTileState = new bool[(int)InfoTileUiCategory.NumTiles];
            elements = new OnOffElement[(int)InfoTileUiCategory.NumTiles];
            tooltips = new TooltipHook[(int)InfoTileUiCategory.NumTiles];
            for (int i = 0; i < Tiles.Length; ++i)
            {
                Tiles[i].SetActive(false);
                elements[i] = Tiles[i].GetComponent<OnOffElement>();
                tooltips[i] = Tiles[i].GetComponent<TooltipHook>();
            }

            inited = true;
        }

        public void Reset()
        {
            // ShowCategory and Show both need the arrays built in Init, so Reset must run before
            // them at least once.
            if (!inited)
                Init();

            for (int i = 0; i < currentTileState.Length; ++i)
                currentTileState[i] = false;
            inUse = false;
        }

        public void ShowCategory(InfoTileUiCategory category, bool positive, string text)
        {
            inUse = true;
            currentTileState[(int)category] = true;
            elements[(int)category].State = positive;
            tooltips[(int)category].toolTipText = text;
        }

        public void Show()
        {
            gameObject.SetActive(inUse);
            if (!inUse)
                return;

            for (int i = 0; i < currentTileState.Length; ++i)
            {
                elements[i].gameObject.SetActive(currentTileState[i]);
            }

        }
    }
}
