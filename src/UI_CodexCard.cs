/*
 * A codex card for one enemy. Populate writes its name and description and swaps in the card
 * prefab loaded from frontCardPath, destroying the card it held before. The dismiss button raises
 * OnDismissed.
 */
using UnityEngine;

public class UI_CodexCard : MonoBehaviour
{
    public delegate void OnDismissedHandler();

    public static event OnDismissedHandler OnDismissed;

    public UILabel nameLabel;

    public UILabel descriptionLabel;

    public GameObject cardAnchor;

    public string transitionInClip = "codex_in";

    private GameObject card;

    public void Populate(EnemyBehavior.EnemyType inEnemyType, EnemyDetails inEnemyDetails)
    {
        nameLabel.text = inEnemyDetails.name;
        descriptionLabel.text = inEnemyDetails.description;
        if (card != null)
        {
            Destroy(card);
        }
        GameObject cardPrefab = Resources.Load<GameObject>(inEnemyDetails.frontCardPath);
        // If the path loads nothing, card becomes null, so the next Populate has nothing to
        // destroy.
        card = cardPrefab != null ? NGUITools.AddChild(cardAnchor, cardPrefab) : null;
    }

    public void TransitionIn()
    {
        // The game is paused while the card shows, so its clip runs in real time.
        StartCoroutine(animation.Play(transitionInClip, false, null));
    }

    public void OnDismissClicked()
    {
        if (OnDismissed != null)
        {
            OnDismissed();
        }
    }
}
