/*
 * Keeps a UI Dropdown and a DropdownParameter's selected index in two-way sync, optionally bound
 * by name to a parameter in ParametersManager. When bound, Start takes the manager's
 * DropdownParameter object itself, so both share it, and fills the dropdown with that parameter's
 * options in the current I2 localization language. Each Update compares both sides with the values
 * last seen, copies whichever changed to the other side and raises OnValueChanged, then writes the
 * parameter back to the manager.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorreNix.Parameters
{
    [ExecuteInEditMode]
    public class DropdownBlock : MonoBehaviour
    {

        /// <summary>
        /// Binding applies only when this is true and parameterName matches an existing
        /// parameterID; otherwise dropdownParameter is used as assigned.
        /// </summary>
        [HideInInspector]
        public bool controlledByParameterManager = false;
        [HideInInspector]
        public string parameterName = "";

        public DropdownParameter dropdownParameter;

        public Dropdown Dropdown_AttachedDropdown;

        /// <summary>
        /// -1 means "not synced yet"; the first Update copies the dropdown into the parameter, or
        /// the manager's parameter into the dropdown, and fires the event.
        /// </summary>
        private int last_dropdownValue = -1;
        private int last_paramValue = -1;

        public UnityEventInt OnValueChanged;
        void Start()
        {


            if (controlledByParameterManager && ParametersManager.Exists(parameterName))
            {
                dropdownParameter = ParametersManager.GetParameter(parameterName).GetDropdown();
                Dropdown_AttachedDropdown.ClearOptions();
                // Options follow dropdownElements order, so dropdown index i selects element i;
                // elements with no translation for the language show an empty label.
                Dropdown_AttachedDropdown.AddOptions(dropdownParameter.GetDropdownOptions(I2.Loc.LocalizationManager.CurrentLanguage).ToList());
                // The stored selection wins over the dropdown's default on the first Update.
                last_dropdownValue = Dropdown_AttachedDropdown.value;
            }

        }
        void Update()
        {
            // If both sides change in the same frame, this branch runs first and sets
            // last_paramValue to the dropdown's index, so the dropdown's choice is kept.
            if (last_dropdownValue == -1 || last_dropdownValue != Dropdown_AttachedDropdown.value)
            {
                last_dropdownValue = Dropdown_AttachedDropdown.value;
                last_paramValue = Dropdown_AttachedDropdown.value;
                dropdownParameter.value = Dropdown_AttachedDropdown.value;
                OnValueChanged.Invoke(Dropdown_AttachedDropdown.value);
            }
            if (last_paramValue == -1 || last_paramValue != dropdownParameter.value)
            {
                last_dropdownValue = dropdownParameter.value;
                last_paramValue = dropdownParameter.value;
                Dropdown_AttachedDropdown.value = dropdownParameter.value;
                OnValueChanged.Invoke(dropdownParameter.value);
            }

            if (controlledByParameterManager && ParametersManager.Exists(parameterName))
            {
                ParametersManager.SetParameter(parameterName, dropdownParameter);
            }

        }

        public int GetSelectedIndex()
        {
            return Dropdown_AttachedDropdown.value;
        }
        public void SetSelectedIndex(int index)
        {
            Dropdown_AttachedDropdown.value = index;
        }
        [Serializable]
        public class UnityEventInt : UnityEvent<int>
        {

        }

        internal int GetValue()
        {
            return Dropdown_AttachedDropdown.value;
        }

        internal string GetTextValue()
        {
            // Label of the selected option as the dropdown currently shows it.
            return Dropdown_AttachedDropdown.options[Dropdown_AttachedDropdown.value].text;
        }

        internal void SetValue(int v)
        {
            Dropdown_AttachedDropdown.value = v;
        }
    }
}
