/*
 * Pulses an Image's green channel up and down by 0.05 per frame, turning back once it passes 0.7
 * or drops below 0.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeColor : MonoBehaviour {

    private Image img;
    private float value;
    private int sens;
    private float minValue = 0.2f;
    private float maxValue = 0.7f;

    // Use this for initialization
    void Start () {
        img = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
        if (value > maxValue)
        {
            sens = -1;
        }
        // value starts at 0, so the first frame sets sens to 1.
        if (value < minValue)
        {
            sens = 1;
        }
        value += sens * 0.05f;
        img.color = new Color(0f, value, 0f);
    }
}
