/*
 * Rolls a "count x bonus = total" line while lighting one icon per counted item. SetData resets
 * the lit icons, so it must be called before each roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelComplete_ScoreItem_IconBonus : LevelComplete_ScoreItem
{
    public List<GameObject> icons = new List<GameObject>();

    private uint count;

    private uint maxCount;

    private uint bonus;

    private uint bonusTotal;

    private int iconsLit;

    public void SetData(uint inCount, uint inMaxCount, uint inBonus, uint inBonusTotal, bool inIsPerfect)
    {
        count = inCount;
        maxCount = inMaxCount;
        bonus = inBonus;
        bonusTotal = inBonusTotal;
        showFlavorText = inIsPerfect;
        iconsLit = 0;
    }

    protected override void ShowProgress(float progress)
    {
        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].SetActive(i < maxCount);
        }
        // Icons light in order and only once each. For example, count 3 at progress 0.6 rounds to
        // 2, so icons 0 and 1 get TransitionIn. A count beyond the list's size lights no more
        // icons.
        int toLight = Mathf.Min(icons.Count, Mathf.RoundToInt(count * progress));
        while (iconsLit < toLight)
        {
            icons[iconsLit++].SendMessage("TransitionIn", SendMessageOptions.DontRequireReceiver);
        }
        valueLabel.text = Mathf.RoundToInt(count * progress) + " x " + bonus + " = " + Mathf.RoundToInt(bonusTotal * progress);
    }
}
