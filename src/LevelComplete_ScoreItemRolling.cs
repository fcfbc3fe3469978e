/*
 * Counts its label up to the whole value over the roll; for example, 250 at progress 0.4 shows
 * 100.
 */
using UnityEngine;

public class LevelComplete_ScoreItemRolling : LevelComplete_ScoreItem
{
    private int value;

    public void SetData(int inValue, bool inIsPerfect)
    {
        value = inValue;
        showFlavorText = inIsPerfect;
    }

    protected override void ShowProgress(float progress)
    {
        valueLabel.text = Mathf.RoundToInt(value * progress).ToString();
    }
}
