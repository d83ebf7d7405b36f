/*
 * Drives the floating labels that show resource gains and losses for one owner. ShowResourceAmount
 * either adds a new amount into a recent label of the same type and sign, or inserts a new label
 * at index 0. ShowText inserts a plain text label the same way. Each frame Update moves every
 * label through UpdateTextDisplay. There each label bounces up, glides higher as newer labels push
 * it down the list, then fades after its hold time and is released and removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Code;

namespace Assets
{
    public class ResourceTextStack : MonoBehaviour
    {
        /// <summary>
        /// All durations are in seconds of unscaled time and the heights are world units; with the
        /// defaults a label bounces for 1.5 s, holds for 1 s, fades from 2.5 s and is removed at
        /// 3.5 s.
        /// </summary>
        public float BounceDuration = 1.5f;
        public float HoldDurationDefault = 1;
        public float FadeDuration = 1;
        public float TotalClimb = 2;
        public float StartHeight = 1;
        public float ShiftUpSpeedMultiplier = 2;

        /// <summary>
        /// Per-label state; animTime counts up from 0 and animOffset trails the label's current
        /// list index so the label can rise smoothly when pushed down.
        /// </summary>
        private class ResourceTextContainer
        {
            public FreeResourceType type;
            public int amount;
            public ResourceText text;
            public Vector3 start;
            public float animTime;
            public float animOffset;
            public float holdTime;
        }

        /// <summary>
        /// Newest label sits at index 0, so a label's index grows as later ones are inserted in
        /// front of it.
        /// </summary>
        List<ResourceTextContainer> displayedTexts = new List<ResourceTextContainer>(4);

        public int GetShowingTexts()
        {
            return displayedTexts.Count;
        }

        private void UpdateTextDisplay(int i)
        {
            ResourceTextContainer rtc = displayedTexts[i];
            // The bounce peak grows with half the offset. For example, a label that has settled at
            // index 2 climbs to TotalClimb + 1 = 3, plus StartHeight 1, so 4 units above start.y
            // once the bounce ends.
            float height = Util.EaseOutBounce(Mathf.Clamp(rtc.animTime, 0, BounceDuration), 0, TotalClimb + rtc.animOffset / 2, BounceDuration)
                + StartHeight;
            // The horizontal position comes from start.xz() and the vertical one from start.y plus
            // the bounce height.
            rtc.text.transform.position = rtc.start.xz() + new Vector3(0, rtc.start.y + height, 0);
            // Unscaled delta time keeps labels animating when Time.timeScale is changed or zero.
            rtc.animTime += Time.unscaledDeltaTime;
            // Slides animOffset toward the label's index at ShiftUpSpeedMultiplier units per
            // second, so older labels rise gradually instead of jumping when a new one is
            // inserted.
            rtc.animOffset = Mathf.MoveTowards(rtc.animOffset, i, Time.unscaledDeltaTime * ShiftUpSpeedMultiplier);

            // Fading only starts after the bounce and the hold have both elapsed.
            if (rtc.animTime >= BounceDuration + rtc.holdTime)
            {
                rtc.text.SetAlpha(1 - Mathf.Clamp01(rtc.animTime - BounceDuration - rtc.holdTime) / FadeDuration);
            }
            if (rtc.animTime >= BounceDuration + rtc.holdTime + FadeDuration)
            {
                // Hands the ResourceText back through Release before dropping it from the list.
                rtc.text.Release();
                displayedTexts.RemoveAt(i--);
            }
        }

        private void Update()
        {
            for (int i = 0; i < displayedTexts.Count; i++)
            {
                UpdateTextDisplay(i);
            }
        }

        public void ShowResourceAmount(FreeResourceType type, int amount, Vector3 start, float holdDuration = -1)
        {
            // Nothing is shown while the game UI object is inactive.
            if (!GameUI.inst.gameObject.activeSelf)
                return;
            // -1 is the sentinel for "use HoldDurationDefault".
            if (holdDuration == -1)
                holdDuration = HoldDurationDefault;
            for (int i = 0; i < displayedTexts.Count; i++)
            {
                // Merges only into a label of the same type and sign that is still before the
                // middle of its hold; with the defaults, a +3 label aged 1.9 s takes a further +2
                // and reads "+5", but at 2.0 s a new label is made.
                if (displayedTexts[i].type == type && Mathf.Sign(displayedTexts[i].amount) == Mathf.Sign(amount) && displayedTexts[i].animTime < BounceDuration + displayedTexts[i].holdTime / 2)
                {
                    displayedTexts[i].amount += amount;
                    displayedTexts[i].text.SetText(GetText(type, displayedTexts[i].amount));
                    return;
                }
            }

            displayedTexts.Insert(0, new ResourceTextContainer()
            {
                text = GameUI.inst.ResourceText.Create(GetText(type, amount)),
                amount = amount,
                type = type,
                animTime = 0,
                animOffset = 0,
                start = start,
                holdTime = holdDuration
            });
            // Runs one step at once so the new label is placed at its start height before it is
            // first drawn.
            UpdateTextDisplay(0);

        }

        /// <summary>
        /// Adds a free-text label with type None and amount 0, and unlike ShowResourceAmount it
        /// never merges into an existing label.
        /// </summary>
        public void ShowText(string text, Vector3 start, float holdDuration = -1)
        {
            if (!GameUI.inst.gameObject.activeSelf)
                return;
            if (holdDuration == -1)
                holdDuration = HoldDurationDefault;

            ResourceText resText = GameUI.inst.ResourceText.Create(text);
            resText.SetText(text);

            displayedTexts.Insert(0, new ResourceTextContainer()
            {
                text = resText,
                amount = 0,
                type = FreeResourceType.None,
                animTime = 0,
                animOffset = 0,
                start = start,
                holdTime = holdDuration
            });
        }

        private string GetText(FreeResourceType type, int amount)
        {
            // Only positive amounts get a "+" because negative numbers already print their own
            // minus sign: -4 becomes "-4 " followed by the friendly name.
            return (amount > 0 ? "+" : string.Empty) + amount + " " + ResourceAmount.FriendlyName(type);
        }
    }
}
