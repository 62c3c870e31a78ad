/*
 * Each frame shows the image's fill amount as a whole percentage: 0.456 displays 46.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillValueNumber : MonoBehaviour {
    public Image TargetImage;

    private void Update () {
        float fillValue = TargetImage.fillAmount * 100;
        gameObject.GetComponent<Text>().text = fillValue.ToString("F0");
    }
}
