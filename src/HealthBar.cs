/*
 * Sets a health slider's value and colours its fill from a gradient.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    Slider _healthSlider;
    [SerializeField] Gradient _gradient;
    [SerializeField] Image _fill;

    void Start()
    {
        _healthSlider = gameObject.GetComponent<Slider>();

        _fill.color = _gradient.Evaluate(1f);
    }

    void Update()
    {
        
    }

    public void SetHealth(int health)
    {
        _healthSlider.value = health;

        // The gradient is sampled at the slider's fraction of its range, e.g. 50 on a 0–100 slider
        // gives 0.5.
        _fill.color = _gradient.Evaluate(_healthSlider.normalizedValue);
    }
}
