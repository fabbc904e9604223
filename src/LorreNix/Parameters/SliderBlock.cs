/*
 * Binds a UI Slider and a Text label to a SliderParameter, optionally the one shared by
 * ParametersManager under parameterName. The parameter is the source of truth: each Update
 * announces a changed value through OnValueChanged and refreshes the label. It then rewrites the
 * slider's range, step mode and position from the parameter before writing it back to the manager.
 * SetSliderValue converts a slider position into parameter units, while SetValue and
 * SendStartValue set the value from code.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorreNix.Parameters
{
    [ExecuteInEditMode]
    public class SliderBlock : MonoBehaviour
    {
        [HideInInspector]
        public bool controlledByParameterManager = false;
        [HideInInspector]
        public string parameterName = "";

        public SliderParameter sliderParameter;

        public Parameter.Suffixe suffixe;

        public string CustomSuffixe;

        public Slider Slider_AttachedSlider;
        public Text Text_AttachedText;
        private float last_sliderValue = -1000;
        private float last_paramValue = -1000;
        public string format;

        public UnityEventFloat OnValueChanged;

        /// <summary>
        /// True only while SetValue assigns the slider, so that SetSliderValue, if reached then,
        /// raises no event.
        /// </summary>
        private bool blockEventEmission = false;
        void Start()
        {


            if (controlledByParameterManager && ParametersManager.Exists(parameterName))
            {
                // This is the manager's object itself, so changes made here are seen there at
                // once.
                sliderParameter = ParametersManager.GetParameter(parameterName).GetSlider();
                suffixe = ParametersManager.GetParameter(parameterName).parameterSuffixe;
            }
            // MinValue - 1 differs from any value at or above MinValue, so the Update call below
            // announces the starting value once: MinValue 0 with Value 0.5 gives -1, which
            // differs.
            last_sliderValue = sliderParameter.MinValue - 1;
            last_paramValue = sliderParameter.MinValue - 1;
            Update();

            Text_AttachedText.text = GetText();
        }
        /// <summary>
        /// Sets the value without raising OnValueChanged, because last_sliderValue is moved to the
        /// new value before the next Update compares them.
        /// </summary>
        public void SendStartValue(float value)
        {
            sliderParameter.Value = value;
            Slider_AttachedSlider.value = sliderParameter.DiscreteSteps ? value / sliderParameter.Coefficient : value;
             
            last_paramValue = sliderParameter.Value;
            last_sliderValue = sliderParameter.Value;
            Text_AttachedText.text = GetText();

        }

        void Update()
        {
            if (last_sliderValue != sliderParameter.Value)
            {
                last_sliderValue = sliderParameter.Value;

                OnValueChanged.Invoke(sliderParameter.Value);

                Text_AttachedText.text = GetText();
            }
            Slider_AttachedSlider.wholeNumbers = sliderParameter.DiscreteSteps;
            // Slider positions are parameter values divided by Coefficient. With DiscreteSteps,
            // Coefficient 0.5, MinValue 0 and MaxValue 2, the slider runs from 0 to 4 in whole
            // numbers, and Value 1.5 sits at 3.
            Slider_AttachedSlider.minValue = sliderParameter.DiscreteSteps ? sliderParameter.MinValue / sliderParameter.Coefficient : sliderParameter.MinValue;
            Slider_AttachedSlider.maxValue = sliderParameter.DiscreteSteps ? sliderParameter.MaxValue / sliderParameter.Coefficient : sliderParameter.MaxValue;
            Slider_AttachedSlider.value = sliderParameter.DiscreteSteps ? sliderParameter.Value / sliderParameter.Coefficient : sliderParameter.Value;

            if (controlledByParameterManager && ParametersManager.Exists(parameterName))
            {
                ParametersManager.SetParameter(parameterName, sliderParameter);
            }

        }
        /// <summary>
        /// This inverts the scaling in Update: slider position 3 with Coefficient 0.5 gives 1.5.
        /// Without DiscreteSteps the position is taken as is.
        /// </summary>
        public void SetSliderValue(float value)
        {

            float newValue = value * (sliderParameter.DiscreteSteps ? sliderParameter.Coefficient : 1);

            // An unchanged value raises no event and leaves the label as it is.
            if (sliderParameter.Value != newValue)
            {
                // last_sliderValue follows the new value, so Update doesn't announce it a second
                // time.
                last_sliderValue = newValue;
                sliderParameter.Value = newValue;
                if (!blockEventEmission)
                {
                    OnValueChanged.Invoke(sliderParameter.Value);
                }

                Text_AttachedText.text = GetText();
            }

        }

        public string GetText()
        {
            // Example: format "F1", value 1.5, suffixe DISTANCE_M and an empty CustomSuffixe give
            // "1.5 m". NONE maps to a space, so that text ends in two spaces.
            return GetValue().ToString(format) + " " + Parameter.GetSuffixe(suffixe) + CustomSuffixe;
        }
        public float GetValue()
        {
            return sliderParameter.Value;
        }
        public float GetMinValue()
        {
            return sliderParameter.MinValue;
        }
        public float GetMaxValue()
        {
            return sliderParameter.MaxValue;
        }
        /// <summary>
        /// The percentage methods treat stored values as 100 times a fraction: Value 75 reads as
        /// 0.75, and SetPercentage(0.75) stores 75.
        /// </summary>
        public float GetMinPercentageValue()
        {
            return sliderParameter.MinValue / 100f;
        }
        public float GetMaxPercentageValue()
        {
            return sliderParameter.MaxValue / 100f;
        }



        public float GetPercentage()
        {
            return sliderParameter.Value / 100f;
        }

        public void SetValue(float value)
        {
            // The range is set before the position because the slider clamps a new value to its
            // current bounds.
            Slider_AttachedSlider.minValue = sliderParameter.DiscreteSteps ? sliderParameter.MinValue / sliderParameter.Coefficient : sliderParameter.MinValue;
            Slider_AttachedSlider.maxValue = sliderParameter.DiscreteSteps ? sliderParameter.MaxValue / sliderParameter.Coefficient : sliderParameter.MaxValue;

            blockEventEmission = true;
            sliderParameter.Value = value;
            Slider_AttachedSlider.value = sliderParameter.DiscreteSteps ? value / sliderParameter.Coefficient : value;

            last_paramValue = sliderParameter.Value;
            last_sliderValue = sliderParameter.Value;
            blockEventEmission = false;
            // Unlike SetSliderValue, this raises the event once even when the value did not
            // change.
            OnValueChanged.Invoke(sliderParameter.Value);
            
            Text_AttachedText.text = GetText();
        }
        public void SetMinValue(float value)
        {
            sliderParameter.MinValue = value;
        }
        public void SetMaxValue(float value)
        {
            sliderParameter.MaxValue = value;

        }

        public void SetMinPercentageValue(float value)
        {
            sliderParameter.MinValue = 100 * value;
        }
        public void SetMaxPercentageValue(float value)
        {
            sliderParameter.MaxValue = 100 * value;

        }

        public void SetPercentage(float value)
        {
            sliderParameter.Value = 100 * value;
        }

        [Serializable]
        public class UnityEventFloat : UnityEvent<float>
        {

        }
    }
}
