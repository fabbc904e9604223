/*
 * Serializable data types for configurable parameters. Parameter pairs an ID and a translated name
 * with a value slot for every supported kind plus a unit suffix. DropdownParameter holds
 * translated options and a selected index, SliderParameter holds a range, a value and step
 * scaling, and TranslatedTermList maps language codes to text. Dropdown and slider settings can
 * round-trip through JSON with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;

namespace LorreNix.Parameters
{
    /// <summary>
    /// All value slots exist side by side; the getters and setters read and write them directly and
    /// never consult parameterType.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        public string parameterID;
        public TranslatedTermList parameterName;
        public ParameterType parameterType;

        public int valueInt;
        public float valueFloat;
        public bool valueBool;
        public string valueString;
        public DropdownParameter valueDropdown;
        public SliderParameter valueSlider;

        public enum ParameterType
        {
            INT,FLOAT,BOOL,STRING,DROPDOWN,SLIDER
        }
        public Suffixe parameterSuffixe;
        /// <summary>
        /// Order matters: each member's numeric value is its index into the table returned by
        /// GetSuffixes.
        /// </summary>
        public enum Suffixe
        {
            NONE, DISTANCE_M, DISTANCE_CM, ANGLE_DEG, TEMPS_S, PERCENTAGE, VITESSE_KM_H, VITESSE_M_S, POIDS_KG, UNITE_ARBITRAIRE
        }


        public int GetInt()
        {
            return valueInt;
        }
        public void SetInt(int value)
        {
            valueInt = value;
        }
        public float GetFloat()
        {
            return valueFloat;
        }
        public void SetFloat(float value)
        {
            valueFloat = value;
        }
        public bool GetBool()
        {
            return valueBool;
        }
        public void SetBool(bool value)
        {
            valueBool = value;
        }
        public string GetString()
        {
            return valueString;
        }
        public void SetString(string value)
        {
            valueString = value;
        }
        public DropdownParameter GetDropdown()
        {
            return valueDropdown;
        }
        public void SetDropdown(DropdownParameter value)
        {
            valueDropdown = value;
        }
        public SliderParameter GetSlider()
        {
            return valueSlider;
        }
        public void SetSlider(SliderParameter value)
        {
            valueSlider = value;
        }





        public static string[] GetSuffixes()
        {
            // Entries line up with Suffixe: NONE gives " ", DISTANCE_M gives "m", and so on
            // through UNITE_ARBITRAIRE, which gives "UA". A new Suffixe member needs its string at
            // the same position. A new array is built on every call.
            return new string[10]{ " ","m","cm","°","s","%", "km∕h" , "m∕s", "kg" , "UA" };
        }

        public static string GetSuffixe(Suffixe suffixe)
        {
            // A value at or past the table length, such as one cast from 12, yields an empty
            // string.
            if ((int)suffixe < GetSuffixes().Length)
            {
                return GetSuffixes()[(int)suffixe];
            }
            return "";
        }

        public string GetSuffixe()
        {
            if ((int)parameterSuffixe < GetSuffixes().Length)
            {
                return GetSuffixes()[(int)parameterSuffixe];
            }
            return "";
        }

    }

    [Serializable]
    public class DropdownParameter
    {
        /// <summary>
        /// Each element is one option holding its texts in every language, and its list index is
        /// the option's index.
        /// </summary>
        public List<TranslatedTermList> dropdownElements = new List<TranslatedTermList>();

        /// <summary>
        /// Selected option, as an index into dropdownElements.
        /// </summary>
        public int value;
        /// <summary>
        /// Example: two elements where only the first has a term for "fr" give an array holding the
        /// first one's text and "". An empty list gives an empty array.
        /// </summary>
        public string[] GetDropdownOptions(string language)
        {
            string[] stringList = new string[dropdownElements.Count];
            for(int i = 0; i < stringList.Length; i++)
            {
                stringList[i] = dropdownElements[i].GetTranslation(language);
            }
            return stringList;
            
        }


        public string ToSerialiezedObject()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public static string ToSerialiezedObject(DropdownParameter dropdownParameter)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(dropdownParameter);
        }
        /// <summary>
        /// Any exception, including one from malformed JSON, is caught and becomes null, so callers
        /// need to check for null.
        /// </summary>
        public static DropdownParameter FromSerialiezedObject(string str)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<DropdownParameter>(str);
            }
            catch (Exception)
            {
                return null;
            }
            
        }
    }

    [Serializable]
    public class SliderParameter
    {
        public float MinValue;
        /// <summary>
        /// With these defaults a new SliderParameter spans 0 to 1 and is not rescaled when
        /// DiscreteSteps is set.
        /// </summary>
        public float MaxValue = 1f;
        public float Value;
        public bool DiscreteSteps;
        /// <summary>
        /// With DiscreteSteps on, SliderBlock divides values by this to get slider positions, so it
        /// needs to be non-zero there.
        /// </summary>
        public float Coefficient = 1f;

        public string ToSerialiezedObject()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        public static string ToSerialiezedObject(SliderParameter sliderParameter)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(sliderParameter);
        }
        public static SliderParameter FromSerialiezedObject(string str)
        {

            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<SliderParameter>(str);
            } catch (Exception)
            {
                return null;
            }
        }
    }

    [Serializable]
    public class TranslatedTermList
    {
        public List<TranslatedTerm> translatedTerms = new List<TranslatedTerm>();

        public string GetTranslation(string language)
        {
            // Language codes compare exactly and case-sensitively. With duplicates the first term
            // in the list wins, and no match gives an empty string.
            TranslatedTerm translatedTerm = translatedTerms.Find(x => x.language == language);
            if (translatedTerm != null)
            {
                return translatedTerm.translation;
            } else
            {
                return "";
            }
        }
    }
    [Serializable]
    public class TranslatedTerm
    {
        public string language;
        public string translation;
    }


}
