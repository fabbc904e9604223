/*
 * Switches a group of UI elements between an interactable and a disabled look. Selectables get
 * their interactable flag set, while Images and Texts swap between their normal and disabled
 * colors. Changes come through the Interactable property, and OnValidate reapplies the state
 * whenever values are edited in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEnabler : MonoBehaviour
{

    [SerializeField, Tooltip("Should the elements be interactable?")]
    private bool _interactable = true;

    [SerializeField, Tooltip("The Selectables to enable/disable")]
    public List<Selectable> selectables = new List<Selectable>();

    [SerializeField, Tooltip("Image used to do the fill")]
    public List<Image> fillImages = new List<Image>();
    [SerializeField, Tooltip("The normal fill color")]
    public Color fillColor = new Color32(0x00, 0xe8, 0xe8, 0xFF);
    [SerializeField, Tooltip("The non-interactable fill color")]
    public Color fillColorDisabled = new Color32(156, 156, 156, 255);


    [SerializeField, Tooltip("Texts elements to disable")]
    public List<Text> texts = new List<Text>();
    [SerializeField, Tooltip("The normal text color")]
    public Color textColor = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
    [SerializeField, Tooltip("The non-interactable text color")]
    public Color textColorDisabled = new Color32(225, 225, 225, 255);
    public bool Interactable
    {
        get { return _interactable; }
        set
        {
            // Setting the same value again does nothing, so colors changed by hand in the meantime
            // are not overwritten.
            if (_interactable == value) return;
            _interactable = value;
            InteractableChanged();
        }
    }

    private void InteractableChanged()
    {
        if (Interactable)
        {
            foreach (Selectable s in selectables)
            {
                // Null entries in the lists are skipped.
                if (s == null) continue;
                s.interactable = true;
            }
            foreach (Image s in fillImages)
            {
                if (s == null) continue;
                s.color = fillColor;
            }
            foreach (Text s in texts)
            {
                if (s == null) continue;
                s.color = textColor;
            }
        }
        else
        {
            foreach (Selectable s in selectables)
            {
                if (s == null) continue;
                s.interactable = false;
            }
            foreach (Image s in fillImages)
            {
                if (s == null) continue;
                s.color = fillColorDisabled;
            }
            foreach (Text s in texts)
            {
                if (s == null) continue;
                s.color = textColorDisabled;
            }
        }
    }

    /// <summary>
    /// Runs in the editor whenever a serialized field changes, so editing _interactable or the
    /// colors there shows at once.
    /// </summary>
    void OnValidate()
    {
        InteractableChanged();
    }
}
