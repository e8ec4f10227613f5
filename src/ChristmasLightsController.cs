/*
 * Lights a chain of materials in turn by animating the alpha of their _TintColor. Start sets every
 * alpha to minValue, then an endless loop fades each light up to maxValue and, once it is full,
 * fades it back down while the next light fades up, wrapping to the first after the last.
 */
using System.Collections;
using UnityEngine;

public class ChristmasLightsController : MonoBehaviour
{
    private const string COLOR_PROPERTY_NAME = "_TintColor";

    [SerializeField] private Material[] lights   = null;
    [SerializeField] private float      minValue = 0f;
    [SerializeField] private float      maxValue = 1f;
    [SerializeField] private float      time     = 1f;

    private void Start()
    {
        foreach (Material material in lights)
        {
            Color color = material.GetColor(COLOR_PROPERTY_NAME);
            color.a = minValue;
            material.SetColor(COLOR_PROPERTY_NAME, color);
        }

        StartCoroutine(Process());
    }

    private IEnumerator Process()
    {
        int index = 0;
        while (true)
        {
            // Waits until this light is full; the fade-out below is not awaited, so it overlaps
            // the next fade-in.
            yield return StartCoroutine(ProcessLightForward(lights[index]));
            ++index;
            StartCoroutine(ProcessLightBackward(lights[index - 1]));
            index = index % lights.Length;
        }
    }

    private IEnumerator ProcessLightForward(Material material)
    {
        Color color = material.GetColor(COLOR_PROPERTY_NAME);
        while (color.a < maxValue)
        {
            // The step per frame is (maxValue - minValue) * deltaTime / time, so a full fade lasts
            // about time seconds.
            color.a += (maxValue - minValue) * (1f / time * Time.deltaTime);
            material.SetColor(COLOR_PROPERTY_NAME, color);
            yield return null;
        }

        color.a = maxValue;
        material.SetColor(COLOR_PROPERTY_NAME, color);
    }

    private IEnumerator ProcessLightBackward(Material material)
    {
        Color color = material.GetColor(COLOR_PROPERTY_NAME);
        while (color.a > minValue)
        {
            color.a -= (maxValue - minValue) * (1f / time * Time.deltaTime);
            material.SetColor(COLOR_PROPERTY_NAME, color);
            yield return null;
        }

        color.a = minValue;
        material.SetColor(COLOR_PROPERTY_NAME, color);
    }
}
