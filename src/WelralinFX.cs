/*
 * Base for effects that show or hide a root object. Activate and Deactivate toggle fxRoot, which
 * is also hidden on enable and on disable.
 */
using UnityEngine;

public class WelralinFX : MonoBehaviour
{
    #region Public Variables
    public GameObject fxRoot;
    #endregion // Public Variables

    #region Public Methods

    public virtual void Activate()
    {
        Debug.Log("Activate");

        SetFXActive(true);
    }

    public virtual void Deactivate()
    {
        SetFXActive(false);
    }
    #endregion // Public Methods


    #region Protected Methods

    protected virtual void OnEnable()
    {
        Debug.Log("OnEnable");
        SetFXActive(false);
    }

    protected virtual void OnDisable()
    {
        SetFXActive(false);
    }

    /// <summary>
    /// The null check lets effects without a root call these methods without error.
    /// </summary>
    protected virtual void SetFXActive(bool isActive)
    {
        if (fxRoot != null)
        {
            fxRoot.SetActive(isActive);
        }
    }

    #endregion // Protected Methods
}
