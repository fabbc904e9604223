/*
 * Checks that setting UIEnabler.Interactable switches each listed selectable on or off and swaps
 * fill and text colours between the normal and disabled sets, skipping null entries.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIEnablerTests
{
    [Fact]
    public void UIEnablerGreysOutItsControlsAndBack()
    {
        Engine.Reset();
        UIEnabler enabler = new GameObject("Panel").AddComponent<UIEnabler>();
        Button button = new GameObject("Button").AddComponent<Button>();
        Image fill = new GameObject("Fill").AddComponent<Image>();
        Text label = new GameObject("Label").AddComponent<Text>();
        // The null entry checks that a missing selectable is skipped without an exception.
        enabler.selectables.AddRange(new Selectable[] { null, button });
        enabler.fillImages.Add(fill);
        enabler.texts.Add(label);

        enabler.Interactable = false;
        Assert.False(button.interactable);
        Assert.Equal((enabler.fillColorDisabled, enabler.textColorDisabled), (fill.color, label.color));

        enabler.Interactable = true;
        Assert.True(button.interactable);
        Assert.Equal((enabler.fillColor, enabler.textColor), (fill.color, label.color));

        // Setting the value it already has rewrites nothing.
        fill.color = Color.white;
        enabler.Interactable = true;
        Assert.Equal(Color.white, fill.color);
    }
}
