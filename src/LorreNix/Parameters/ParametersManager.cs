/*
 * A scene-wide singleton holds the list of Parameter objects and exposes static methods that look
 * them up and change them by parameterID. Every lookup except GetParameters first finds the
 * instance with FindObjectOfType if Awake has not set it yet, so the calls also work from
 * edit-mode scripts or before this object's Awake. Lookups are linear searches of the list. The
 * typed setters change one value slot of the matching Parameter and do nothing for an unknown ID,
 * while the typed getters fall back to a default. DropdownBlock and SliderBlock read their
 * settings here in Start and write them back every frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorreNix.Parameters
{
    /// <summary>
    /// Because of ExecuteInEditMode, Awake also runs in the editor outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class ParametersManager : MonoBehaviour
    {
        public static ParametersManager instance;

        /// <summary>
        /// With duplicate IDs, every lookup uses the first match in list order.
        /// </summary>
        public List<Parameter> parameters = new List<Parameter>();

        private void Awake()
        {

            // The first manager to wake becomes the instance, and any other manager's whole
            // GameObject is destroyed. DontDestroyOnLoad keeps the manager alive across scene
            // loads.
            if (instance == this || instance == null) instance = this;
            else Destroy(this.gameObject);

            DontDestroyOnLoad(this.gameObject);
        }






        public static bool Exists(string parameterID)
        {
            if (instance == null) instance = FindObjectOfType<ParametersManager>();
            return instance.parameters.Find(x => x.parameterID == parameterID) != null;
        }




        /// <summary>
        /// The overload is picked by the argument's compile-time type: SetParameter(id, 3) writes
        /// valueInt, while SetParameter(id, 3f) writes valueFloat.
        /// </summary>
        public static void SetParameter(string parameterID, int intParameter)
        {
            Parameter paramToSet = GetParameter(parameterID);
            if (paramToSet != null)
            {
                paramToSet.valueInt = intParameter;
            }
        }
        public static void SetParameter(string parameterID, float floatParameter)
        {
            Parameter paramToSet = GetParameter(parameterID);
            if (paramToSet != null)
            {
                paramToSet.valueFloat = floatParameter;

            }
        }
        public static void SetParameter(string parameterID, bool boolParameter)
        {
            Parameter paramToSet = GetParameter(parameterID);
            if (paramToSet != null)
            {
                paramToSet.valueBool = boolParameter;
            }
        }
        public static void SetParameter(string parameterID, string stringParameter)
        {
            Parameter paramToSet = GetParameter(parameterID);
            if (paramToSet != null)
            {
                paramToSet.valueString = stringParameter;
            }
        }


        /// <summary>
        /// Stores the reference, so later edits to the passed object are visible through the
        /// manager.
        /// </summary>
        public static void SetParameter(string parameterID, SliderParameter sliderParameter)
        {
            Parameter paramToSet = GetParameter(parameterID);
            if (paramToSet != null)
            {
                paramToSet.valueSlider = sliderParameter;
            }
        }

        public static void SetParameter(string parameterID, DropdownParameter dropdownParameter)
        {
            Parameter paramToSet = GetParameter(parameterID);
            if (paramToSet != null)
            {
                paramToSet.valueDropdown = dropdownParameter;
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy; adding or removing entries changes what every
        /// lookup sees.
        /// </summary>
        public static List<Parameter> GetParameters()
        {
            return instance.parameters;
        }
        public static Parameter GetParameter(string parameterID)
        {
            if (instance == null) instance = FindObjectOfType<ParametersManager>();
            // Null when no parameter has that ID.
            return instance.parameters.Find(x => x.parameterID == parameterID);
        }
        /// <summary>
        /// Returns your paramater object
        /// Enter your parameter name, and your return type : 
        /// 
        /// - GetParameter<Parameter>(parameterID)    UNTYPED Parameter
        /// - GetParameter<int>(parameterID)          INT Parameter
        /// - GetParameter<float>(parameterID)        FLOAT Parameter
        /// - GetParameter<bool>(parameterID)         BOOL Parameter
        /// - GetParameter<string>(parameterID)       STRING Parameter
        /// - GetParameter<DropdownParameter>(parameterID)  DROPDOWN Parameter
        /// - GetParameter<SliderParameter>(parameterID)    SLIDER Parameter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameterID"></param>
        /// <returns></returns>
        public static object GetParameter<T>(string parameterID)
        {
            if (instance == null) instance = FindObjectOfType<ParametersManager>();
            Parameter paramToSearch = instance.parameters.Find(x => x.parameterID == parameterID);
            // The branch is chosen by comparing T with each supported type. Value types come back
            // boxed, so callers cast, e.g. (int)GetParameter<int>("id"). An unknown ID leaves
            // paramToSearch null, and this branch returns that null as is.
            if (typeof(T) == typeof(Parameter))
            {
                return paramToSearch;
            }
            if (typeof(T) == typeof(int))
            {
                return paramToSearch.GetInt();
            }
            if (typeof(T) == typeof(float))
            {
                return paramToSearch.GetFloat();
            }
            if (typeof(T) == typeof(bool))
            {
                return paramToSearch.GetBool();
            }
            if (typeof(T) == typeof(string))
            {
                return paramToSearch.GetString();
            }
            if (typeof(T) == typeof(int))
            {
                return paramToSearch.GetInt();
            }
            if (typeof(T) == typeof(DropdownParameter))
            {
                return paramToSearch.GetDropdown();
            }
            if (typeof(T) == typeof(SliderParameter))
            {
                return paramToSearch.GetSlider();
            }

            // Any T not listed, such as double, gives null.
            return null;
        }
        /// <summary>
        /// The typed getters return 0, 0f, false or null for an unknown ID, so a missing parameter
        /// can't be told apart from a stored default.
        /// </summary>
        public static int GetParameter_Int(string parameterID)
        {
            Parameter paramToSearch = GetParameter(parameterID);
            if (paramToSearch != null)
            {
                return paramToSearch.valueInt;
            }
            return 0;
        }
        public static float GetParameter_Float(string parameterID)
        {
            Parameter paramToSearch = GetParameter(parameterID);
            if (paramToSearch != null)
            {
                return paramToSearch.valueFloat;
            }
            return 0;
        }
        public static bool GetParameter_Bool(string parameterID)
        {
            Parameter paramToSearch = GetParameter(parameterID);
            return paramToSearch != null && paramToSearch.valueBool;
        }

        public static string GetParameter_String(string parameterID)
        {
            Parameter paramToSearch = GetParameter(parameterID);
            if (paramToSearch != null)
            {
                return paramToSearch.valueString;
            }
            return null;
        }
        public static SliderParameter GetParameter_Slider(string parameterID)
        {
            Parameter paramToSearch = GetParameter(parameterID);
            if (paramToSearch != null)
            {
                return paramToSearch.valueSlider;
            }
            return null;
        }

        public static DropdownParameter GetParameter_Dropdown(string parameterID)
        {
            Parameter paramToSearch = GetParameter(parameterID);
            if (paramToSearch != null)
            {
                return paramToSearch.valueDropdown;
            }
            return null;
        }
    }
}
