/*
 * Speeds up adjusting a focused slider whose maxValue exceeds minQuantityToSpeedUp while the
 * horizontal pad is held. Holding one direction starts a timer. After timeToSpeedUp seconds the
 * value moves at a rate that rises tenfold at that moment and again every timeToNextSpeedUp
 * seconds, capped by the digit count of maxValue. Releasing or reversing resets the timer.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiSliderSpeed : JokerBehaviour {
    [SerializeField]
    private int minQuantityToSpeedUp = 20;
    [SerializeField]
    private float timeToSpeedUp = 3f;
    [SerializeField]
    private float timeToNextSpeedUp = 10f;
    private float speedUpUnitsPerSecond = 1f;

    private Slider currentSlider;
    private bool isFocused;
    private bool sliderIncreasing;
    private bool sliderDecreasing;
    private float interactionTime;
    private int speedUpStep;
    private int maxSpeedUpStep;

    private void Awake() {
        currentSlider = GetComponent<Slider>();
    }

    void Update() {
        // Speed-up only applies to sliders whose range is above minQuantityToSpeedUp.
        if(isFocused && currentSlider.maxValue > minQuantityToSpeedUp) {
            if(KeyInputHorizontalPad > 0.8f) {
                if(!sliderIncreasing) {
                    sliderIncreasing = true;
                    sliderDecreasing = false;
                    InitializeSpeedUp();
                }
                UpdateSlider(true);
            }
            else if(KeyInputHorizontalPad < -0.8f){
                if(!sliderDecreasing) {
                    sliderIncreasing = false;
                    sliderDecreasing = true;
                    InitializeSpeedUp();
                }
                UpdateSlider(false);
            }
            else {
                // Clearing both flags here makes the next push call InitializeSpeedUp again.
                sliderIncreasing = false;
                sliderDecreasing = false;
                interactionTime = 0;
            }
        }
    }

    public void InitializeSpeedUp() {
        interactionTime = 0;
        speedUpStep = 2;
        // The cap is the digit count of maxValue; for example, 5000 gives step 4, a top rate of
        // 1000 units per second.
        maxSpeedUpStep = GetNumberDigits((int)currentSlider.maxValue);
        speedUpUnitsPerSecond = GetSpeedUpUnitsPerSecond(speedUpStep);
    }


    public void UpdateSlider(bool positive) {
        interactionTime += Time.unscaledDeltaTime;
        if(interactionTime >= timeToSpeedUp) {
            // The first step-up happens at timeToSpeedUp and each later one timeToNextSpeedUp
            // seconds after that. With the defaults and maxValue 5000, the rate is 100 at 3 s and
            // 1000 at 13 s.
            if(speedUpStep < maxSpeedUpStep && interactionTime >= timeToSpeedUp + (speedUpStep - 2) * timeToNextSpeedUp) {
                speedUpStep++;
                speedUpUnitsPerSecond = GetSpeedUpUnitsPerSecond(speedUpStep);
            }
            // Unscaled time keeps the movement working while the game's time scale is changed.
            currentSlider.value += speedUpUnitsPerSecond * Time.unscaledDeltaTime * (positive ? 1 : -1);
        }
    }

    /// <summary>
    /// Counts the decimal digits of the absolute value, so 5000 gives 4 and 0 gives 1.
    /// </summary>
    public int GetNumberDigits(int n) {
        n = Mathf.Abs(n);
        if(n < 10) return 1;
        if(n < 100) return 2;
        if(n < 1000) return 3;
        if(n < 10000) return 4;
        if(n < 100000) return 5;
        if(n < 1000000) return 6;
        if(n < 10000000) return 7;
        if(n < 100000000) return 8;
        if(n < 1000000000) return 9;
        return 10;
    }

    /// <summary>
    /// Returns 10^(n-1) for n from 1 to 9; any other n gives 10^9.
    /// </summary>
    public int GetSpeedUpUnitsPerSecond(int n) {
        if(n == 1) return 1;
        if(n == 2) return 10;
        if(n == 3) return 100;
        if(n == 4) return 1000;
        if(n == 5) return 10000;
        if(n == 6) return 100000;
        if(n == 7) return 1000000;
        if(n == 8) return 10000000;
        if(n == 9) return 100000000;
        return 1000000000;
    }

    public void OnFocus() {
        isFocused = true;
    }

    public void OnUnFocus() {
        isFocused = false;
    }
}
