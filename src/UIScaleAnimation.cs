using UnityEngine;

/// <summary>
/// A dialog's scale animation; closing leaves the dialog hidden.
/// </summary>
public class UIScaleAnimation : MonoBehaviour {

    public void close()
    {
        gameObject.SetActive(false);
    }
}
