/*
 * Sets the Image's fillAmount, caching the component on the first call, and clamps progress above
 * 1 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleBarFill : MonoBehaviour {

    Image thisImage;

    public void Fill(float progress) {
        if (thisImage == null)
            thisImage = GetComponent<Image>();

        thisImage.fillAmount = Mathf.Min(progress, 1.0f);
    }
}
