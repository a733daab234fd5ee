/*
 * HSV colour picker built from three sliders. Any slider change recolours the preview images and,
 * unless the change came from SetColor, passes the new RGB colour to onSliderChanged. SetColor
 * loads a colour into the sliders without sending it back out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSliders : MonoBehaviour {
	public delegate void ColorChangeDelegate (Color color);
	public ColorChangeDelegate onSliderChanged;
    public Slider hue;
    public Slider brightness;
    public Slider saturation;
    public Image brightnessGradient;
    public Image saturationGradient;
    public Image saturationBrightness;
    public Image tempResult;
    Color currentColor;
    bool lockEvent;

    void Start()
    {
        hue.onValueChanged.AddListener((value) => { UpdateColor(); });
        brightness.onValueChanged.AddListener((value) => { UpdateColor(); });
        saturation.onValueChanged.AddListener((value) => { UpdateColor(); });
    }

    /// <summary>
    /// Устаналивает внутреннее состояния согласно переданному цвету
    /// </summary>
    /// <param name="color">Цвет</param>
    public void SetColor(Color color)
    {
        float h, s, b;
        Colors.RGBToHSV(color, out h, out s, out b);
        // lockEvent stays true while the three slider values are assigned. The UpdateColor calls
        // they trigger still refresh the previews but skip the callback.
        lockEvent = true;
        hue.value = h;
        brightness.value = b;
        saturation.value = s;
        lockEvent = false;
    }

    /// <summary>
    /// Обновляем результирующий вид согласно состоянию элементов UI
    /// </summary>
    void UpdateColor()
    {
        // The callback is skipped when nothing is subscribed, but the preview images below still
        // update.
        if (!lockEvent && onSliderChanged != null)
        {
            Color color = Colors.HSVToRGB(hue.value, saturation.value, brightness.value);
            onSliderChanged(color);
        }

        // The brightness track is drawn at full brightness and the saturation track at full
        // saturation. At brightness 0.5, saturationBrightness becomes the grey (0.5, 0.5, 0.5).
        brightnessGradient.color = Colors.HSVToRGB(hue.value, saturation.value, 1f);
        saturationBrightness.color = new Color(brightness.value, brightness.value, brightness.value);
        saturationGradient.color = Colors.HSVToRGB(hue.value, 1f, brightness.value);
        tempResult.color = Colors.HSVToRGB(hue.value, saturation.value, brightness.value);
    }
}
