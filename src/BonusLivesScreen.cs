/*
 * Deactivates itself on any frame where the object behind screScreentransform is inactive in the
 * hierarchy, so it never stays up without that screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusLivesScreen : MonoBehaviour {

    public Transform screScreentransform;

    void Update() {
        if (!screScreentransform.gameObject.activeInHierarchy) {
            gameObject.SetActive(false);
        }
    }


}
