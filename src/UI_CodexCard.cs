using UnityEngine;

public class UI_CodexCard : MonoBehaviour
{
    public delegate void OnDismissedHandler();

    public static event OnDismissedHandler OnDismissed;

    public UILabel nameLabel;

    public UILabel descriptionLabel;

    public GameObject cardAnchor;

    public float transitionTime = 0.3f;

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
        card = cardPrefab != null ? NGUITools.AddChild(cardAnchor, cardPrefab) : null;
    }

    public void TransitionIn()
    {
        transform.localScale = Vector3.zero;
        TweenScale.Begin(gameObject, transitionTime, Vector3.one);
    }

    public void OnDismissClicked()
    {
        if (OnDismissed != null)
        {
            OnDismissed();
        }
    }
}
