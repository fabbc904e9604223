/*
 * Tests the parameter store and the UI blocks bound to it. Each test resets the engine and creates
 * a fresh ParametersManager with the given parameters, then reads and writes them by id through
 * static accessors. Slider and dropdown blocks are bound to a parameter by name and stepped one
 * frame so they load its value. The tests then check that the block and its control stay in step
 * in both directions and which events the block raises. The assembly attribute turns off parallel
 * runs for every test class, because the engine, the manager and the current language are shared
 * static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using LorreNix.Parameters;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ParametersTests
{
    /// <summary>
    /// One frame of 1/32 s, which a binary float holds exactly.
    /// </summary>
    const float Frame = 1 / 32f;

    /// <summary>
    /// Creates a new GameObject named after the component type and adds one T to it.
    /// </summary>
    static T Add<T>() where T : Component, new() => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Resetting first ensures that no manager or objects from an earlier test remain. The
    /// parameters are added after the manager is created but before any frame runs.
    /// </summary>
    static ParametersManager Manager(params Parameter[] parameters)
    {
        Engine.Reset();
        ParametersManager manager = Add<ParametersManager>();
        manager.parameters.AddRange(parameters);
        return manager;
    }

    // Steps of 0.5 from 0 to 100, at 3.
    static SliderBlock SliderBlockOnParameter(List<float> events, out Slider slider, out Text text)
    {
        // With DiscreteSteps and a Coefficient of 0.5, the slider shows each parameter value
        // divided by 0.5: the range 0 to 100 becomes 0 to 200, and 3 becomes 6.
        Manager(new Parameter
        {
            parameterID = "Tilt",
            parameterType = Parameter.ParameterType.SLIDER,
            parameterSuffixe = Parameter.Suffixe.PERCENTAGE,
            valueSlider = new SliderParameter { MinValue = 0, MaxValue = 100, Value = 3, DiscreteSteps = true, Coefficient = 0.5f }
        });
        SliderBlock block = Add<SliderBlock>();
        // Bound by name to Tilt, the block takes its values from that parameter rather than from
        // its own empty sliderParameter.
        block.controlledByParameterManager = true;
        block.parameterName = "Tilt";
        block.sliderParameter = new SliderParameter();
        block.OnValueChanged = new SliderBlock.UnityEventFloat();
        block.OnValueChanged.AddListener(events.Add);
        block.Slider_AttachedSlider = slider = Add<Slider>();
        block.Text_AttachedText = text = Add<Text>();
        // Routes the slider's changes back into the block, so dragging the slider writes to the
        // parameter.
        slider.onValueChanged.AddListener(block.SetSliderValue);
        // One frame lets the block read Tilt and set up the slider and text.
        Engine.Step(Frame);
        return block;
    }

    [Fact]
    public void ManagerSetsAndGetsEachTypeById()
    {
        Manager(new Parameter { parameterID = "Other" }, new Parameter { parameterID = "Level" });
        SliderParameter slider = new SliderParameter();
        DropdownParameter dropdown = new DropdownParameter();
        // A Parameter keeps a separate field for each type, so setting all six values on Level
        // leaves each one readable without the others being overwritten.
        ParametersManager.SetParameter("Level", 4);
        ParametersManager.SetParameter("Level", 0.5f);
        ParametersManager.SetParameter("Level", true);
        ParametersManager.SetParameter("Level", "on");
        ParametersManager.SetParameter("Level", slider);
        ParametersManager.SetParameter("Level", dropdown);

        Assert.True(ParametersManager.Exists("Level"));
        Assert.Equal(4, ParametersManager.GetParameter_Int("Level"));
        Assert.Equal(0.5f, ParametersManager.GetParameter_Float("Level"));
        Assert.True(ParametersManager.GetParameter_Bool("Level"));
        Assert.Equal("on", ParametersManager.GetParameter_String("Level"));
        Assert.Same(slider, ParametersManager.GetParameter_Slider("Level"));
        Assert.Same(dropdown, ParametersManager.GetParameter_Dropdown("Level"));
        // The generic getter picks which field to return from its type argument.
        Assert.Equal(4, ParametersManager.GetParameter<int>("Level"));
        Assert.Equal(0.5f, ParametersManager.GetParameter<float>("Level"));
        Assert.Equal(true, ParametersManager.GetParameter<bool>("Level"));
        Assert.Equal("on", ParametersManager.GetParameter<string>("Level"));
        Assert.Same(slider, ParametersManager.GetParameter<SliderParameter>("Level"));
        Assert.Same(dropdown, ParametersManager.GetParameter<DropdownParameter>("Level"));
        // With Parameter as the type argument, the getter returns the Parameter object itself.
        Assert.Same(ParametersManager.GetParameter("Level"), ParametersManager.GetParameter<Parameter>("Level"));
        // A type the store does not hold, such as double, gives null.
        Assert.Null(ParametersManager.GetParameter<double>("Level"));
        // Other was never set, so its int field reads as the default 0.
        Assert.Equal(0, ParametersManager.GetParameter_Int("Other"));
    }

    [Fact]
    public void UnknownIdsAreIgnoredBySettersAndGiveDefaults()
    {
        Manager(new Parameter { parameterID = "Level", valueInt = 2 });
        // Setters on an unknown id do nothing and create no parameter.
        ParametersManager.SetParameter("Nope", 5);
        ParametersManager.SetParameter("Nope", new SliderParameter());

        Assert.False(ParametersManager.Exists("Nope"));
        // Typed getters on an unknown id return each type's default: 0, 0, false or null.
        Assert.Equal(0, ParametersManager.GetParameter_Int("Nope"));
        Assert.Equal(0f, ParametersManager.GetParameter_Float("Nope"));
        Assert.False(ParametersManager.GetParameter_Bool("Nope"));
        Assert.Null(ParametersManager.GetParameter_String("Nope"));
        Assert.Null(ParametersManager.GetParameter_Slider("Nope"));
        Assert.Null(ParametersManager.GetParameter_Dropdown("Nope"));
        Assert.Null(ParametersManager.GetParameter<Parameter>("Nope"));
        // The generic getter with a value type throws on an unknown id instead of returning a
        // default.
        Assert.Throws<NullReferenceException>(() => ParametersManager.GetParameter<int>("Nope"));
        Assert.Equal(2, ParametersManager.GetParameter_Int("Level"));
    }

    [Fact]
    public void ManagerIsFoundBeforeItWakesAndASecondOneIsDestroyed()
    {
        // The manager answers through its static accessors right after it is created, before any
        // frame has run.
        ParametersManager first = Manager(new Parameter { parameterID = "Level" });
        Assert.True(ParametersManager.Exists("Level"));
        // A second manager that gets a frame is destroyed; the first one stays as instance and
        // keeps its single parameter.
        ParametersManager second = Add<ParametersManager>();
        Engine.Step(Frame);

        Assert.Same(first, ParametersManager.instance);
        // Unity's bool conversion is false for a destroyed GameObject.
        Assert.False(second.gameObject);
        Assert.Single(ParametersManager.GetParameters());
    }

    [Fact]
    public void SliderBlockShowsItsParameterInStepsAndWritesBackDrags()
    {
        List<float> events = new List<float>();
        SliderBlock block = SliderBlockOnParameter(events, out Slider slider, out Text text);
        // The slider shows whole numbers because DiscreteSteps is set, while the text shows the
        // parameter's value, 3, with its percent suffix.
        Assert.Equal((0f, 200f, 6f, true), (slider.minValue, slider.maxValue, slider.value, slider.wholeNumbers));
        Assert.Equal("3 %", text.text);

        // Dragging the slider to 8 writes 8 × 0.5 = 4 back to the parameter.
        slider.value = 8;
        Assert.Equal(4, ParametersManager.GetParameter_Slider("Tilt").Value);
        Assert.Equal("4 %", text.text);
        Engine.Step(Frame);
        // Events carry parameter values, 3 from setup and then 4, not the slider's 6 and 8.
        Assert.Equal(new[] { 3f, 4f }, events);

        // A quarter of the 0 to 100 range gives 25, shown as 50 on the slider. Halving the maximum
        // gives a parameter maximum of 50, shown as a slider maximum of 100.
        block.SetPercentage(0.25f);
        block.SetMaxPercentageValue(0.5f);
        Engine.Step(Frame);
        Assert.Equal((100f, 50f, "25 %"), (slider.maxValue, slider.value, text.text));
        Assert.Equal((0.25f, 0f, 0.5f), (block.GetPercentage(), block.GetMinPercentageValue(), block.GetMaxPercentageValue()));
    }

    [Fact]
    public void SliderBlockSetValueRaisesOneEvent()
    {
        List<float> events = new List<float>();
        SliderBlock block = SliderBlockOnParameter(events, out Slider slider, out Text text);
        // Setup events are cleared so only the ones from SetValue are counted.
        events.Clear();

        // Over two frames, SetValue(2) raises exactly one event, and the slider shows 2 / 0.5 = 4.
        block.SetValue(2);
        Engine.Step(Frame);
        Engine.Step(Frame);
        Assert.Equal(new[] { 2f }, events);
        Assert.Equal((4f, "2 %"), (slider.value, text.text));
        Assert.Equal(2, ParametersManager.GetParameter_Slider("Tilt").Value);
    }

    [Fact]
    public void DropdownBlockShowsOptionsInTheCurrentLanguageAndKeepsBothSidesInStep()
    {
        // Each option is a term list holding an English and a French text, built by
        // MazeScene.Terms.
        Manager(new Parameter
        {
            parameterID = "Hand",
            parameterType = Parameter.ParameterType.DROPDOWN,
            valueDropdown = new DropdownParameter { value = 1, dropdownElements = { MazeScene.Terms("Left", "Gauche"), MazeScene.Terms("Right", "Droite") } }
        });
        // The language in effect at the block's first frame decides the option labels; switching
        // to English afterwards leaves them in French.
        LocalizationManager.CurrentLanguage = "French";
        List<int> events = new List<int>();
        DropdownBlock block = Add<DropdownBlock>();
        block.controlledByParameterManager = true;
        block.parameterName = "Hand";
        block.dropdownParameter = new DropdownParameter();
        block.OnValueChanged = new DropdownBlock.UnityEventInt();
        block.OnValueChanged.AddListener(events.Add);
        Dropdown dropdown = block.Dropdown_AttachedDropdown = Add<Dropdown>();
        Engine.Step(Frame);
        LocalizationManager.CurrentLanguage = "English";
        Assert.Equal(new[] { "Gauche", "Droite" }, dropdown.options.Select(option => option.text));
        Assert.Equal((1, 1), (dropdown.value, ParametersManager.GetParameter_Dropdown("Hand").value));

        // Changes go both ways within one frame: the dropdown writes to the parameter, and a
        // change to the parameter reaches the dropdown. Setup, this change and the reverse one
        // raise the events 1, 0, 1.
        dropdown.value = 0;
        Engine.Step(Frame);
        Assert.Equal(0, ParametersManager.GetParameter_Dropdown("Hand").value);

        ParametersManager.GetParameter_Dropdown("Hand").value = 1;
        Engine.Step(Frame);
        Assert.Equal(1, dropdown.value);
        Assert.Equal(new[] { 1, 0, 1 }, events);
    }

    [Fact]
    public void SliderAndDropdownDataGoToJsonAndBack()
    {
        // A round trip through the JSON string keeps all five slider fields.
        SliderParameter slider = SliderParameter.FromSerialiezedObject(
            new SliderParameter { MinValue = 1, MaxValue = 9, Value = 4, DiscreteSteps = true, Coefficient = 0.5f }.ToSerialiezedObject());
        Assert.Equal((1f, 9f, 4f, true, 0.5f), (slider.MinValue, slider.MaxValue, slider.Value, slider.DiscreteSteps, slider.Coefficient));

        DropdownParameter dropdown = DropdownParameter.FromSerialiezedObject(
            DropdownParameter.ToSerialiezedObject(new DropdownParameter { value = 1, dropdownElements = { MazeScene.Terms("Left", "Gauche"), MazeScene.Terms("Right", "Droite") } }));
        Assert.Equal(1, dropdown.value);
        Assert.Equal(new[] { "Gauche", "Droite" }, dropdown.GetDropdownOptions("French"));

        // Input that does not parse gives null instead of throwing: a cut-off object for the
        // slider, an array for the dropdown.
        Assert.Null(SliderParameter.FromSerialiezedObject("{ \"Value\": "));
        Assert.Null(DropdownParameter.FromSerialiezedObject("[1, 2]"));
    }

    [Fact]
    public void MissingTranslationsAndSuffixesGiveEmptyLabels()
    {
        // An empty term list yields an empty label.
        Assert.Equal(new[] { "Left", "" }, new DropdownParameter { dropdownElements = { MazeScene.Terms("Left", "Gauche"), new TranslatedTermList() } }.GetDropdownOptions("English"));
        // A language with no translation returns an empty string.
        Assert.Equal("", MazeScene.Terms("Left", "Gauche").GetTranslation("German"));
        // NONE maps to a single space; an undefined value such as 10 maps to an empty string.
        Assert.Equal(" ", Parameter.GetSuffixe(Parameter.Suffixe.NONE));
        Assert.Equal("%", Parameter.GetSuffixe(Parameter.Suffixe.PERCENTAGE));
        // The instance overload uses the parameter's own parameterSuffixe.
        Assert.Equal("UA", new Parameter { parameterSuffixe = Parameter.Suffixe.UNITE_ARBITRAIRE }.GetSuffixe());
        Assert.Equal("", Parameter.GetSuffixe((Parameter.Suffixe)10));
    }
}
