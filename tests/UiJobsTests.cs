/*
 * Tests single UI components on bare GameObjects, without loading a scene or starting a game. Each
 * test creates only the objects a component needs and hands in its references by field name
 * through Wire.Set or its public properties. It then drives the component with direct calls, value
 * changes, activation or a frame step, and checks the Unity UI state that results.
 */
using Example;
using RaldeFen.UI;
using RaldeFen.Variables;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UiJobsTests : EngineTest
    {
        [Fact]
        public void UiToggler_FlipsTheToggleAndNotifies()
        {
            var toggle = new GameObject("Toggle").AddComponent<Toggle>();
            var toggler = new GameObject("Toggler").AddComponent<UiToggler>();
            Wire.Set(toggler, "_toggle", toggle);
            int changes = 0;
            toggle.onValueChanged.AddListener(on => changes++);

            // The state after the first flip is kept, so the second flip can be shown to reverse
            // it.
            toggler.Toggle();
            bool first = toggle.isOn;
            toggler.Toggle();

            Assert.NotEqual(first, toggle.isOn);
            // Each flip fires onValueChanged once, giving 2.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void CanvasGroupToggle_HidesAndShows()
        {
            var toggle = new GameObject("Panel").AddComponent<CanvasGroupToggle>();
            toggle.CanvasGroup = toggle.gameObject.AddComponent<CanvasGroup>();

            // A new CanvasGroup starts at alpha 1, so the first Toggle hides it to 0 and the
            // second shows it at 1.
            toggle.Toggle();
            Assert.Equal(0f, toggle.CanvasGroup.alpha);
            toggle.Toggle();
            Assert.Equal(1f, toggle.CanvasGroup.alpha);
        }

        [Fact]
        public void SpriteOnImageSetter_ShowsTheVariableOnEachEnable()
        {
            Sprite boy = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            Sprite girl = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            var selected = ScriptableObject.CreateInstance<SpriteVariable>();
            selected.SetValue(boy);
            SpriteOnImageSetter setter = null;
            Host.Build(() =>
            {
                setter = new GameObject("Portrait").AddComponent<SpriteOnImageSetter>();
                setter.Image = setter.gameObject.AddComponent<Image>();
                setter.SpriteVariable = selected;
            });
            // Right after the build, the image already shows the variable's current sprite.
            Assert.Same(boy, setter.Image.sprite);

            selected.SetValue(girl);
            // Changing the variable alone does not update the image; disabling and enabling the
            // object does, so the value is read on each enable.
            Assert.Same(boy, setter.Image.sprite);
            setter.gameObject.SetActive(false);
            setter.gameObject.SetActive(true);
            Assert.Same(girl, setter.Image.sprite);
        }

        [Fact]
        public void PhoneNumberValidator_FormatsTypedDigits()
        {
            var field = new GameObject("Phone").AddComponent<TMP_InputField>();
            field.inputValidator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
            string ended = null;
            field.onEndEdit.AddListener(text => ended = text);

            field.ActivateInputField();
            // The letter is dropped and the ten digits are grouped as (555) 123-4567. Both the
            // field text and the onEndEdit value carry that form.
            field.Append("555a1234567");
            field.DeactivateInputField();

            Assert.Equal("(555) 123-4567", field.text);
            Assert.Equal("(555) 123-4567", ended);
        }

        [Fact]
        public void UIScrollController_ScrollsToTheSelectedItemBelowTheView()
        {
            new GameObject("EventSystem", typeof(EventSystem));
            var scroll = new GameObject("Scroll").AddComponent<ScrollRect>();
            var viewport = new GameObject("Viewport", typeof(RectTransform)).GetComponent<RectTransform>();
            viewport.sizeDelta = new Vector2(200, 300);
            var content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            content.sizeDelta = new Vector2(200, 1000);
            var item = new GameObject("Item").AddComponent<Button>();
            var itemRect = item.GetComponent<RectTransform>() ?? item.gameObject.AddComponent<RectTransform>();
            itemRect.sizeDelta = new Vector2(200, 100);
            // The viewport is 300 high and the content 1000. The item is 100 high with its top 800
            // down, so its bottom lies at 900, below the visible 300.
            itemRect.anchoredPosition = new Vector2(0, -800);
            var controller = new GameObject("Controller").AddComponent<UIScrollController>();
            Wire.Set(controller, "scrollView", scroll);
            Wire.Set(controller, "contentData", content);
            Wire.Set(controller, "viewport", viewport);
            scroll.verticalNormalizedPosition = 1f;

            EventSystem.current.SetSelectedGameObject(item.gameObject);
            // One frame runs after the selection so the controller can react to it.
            Host.Step();

            // (300 - 100 - 800) / (300 - 1000) of the way down.
            Assert.Equal(1f - 600f / 700f, scroll.verticalNormalizedPosition, 3);
        }

        [Fact]
        public void UIBackgroundSelection_BlocksTheSelectedButtonWhileShown()
        {
            new GameObject("EventSystem", typeof(EventSystem));
            var button = new GameObject("Button").AddComponent<Button>();
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            var background = new GameObject("Background");
            // The background starts inactive, so its component is first enabled only after the
            // button is already selected.
            background.SetActive(false);
            background.AddComponent<UIBackgroundSelection>();
            EventSystem.current.SetSelectedGameObject(button.gameObject);

            background.SetActive(true);
            button.onClick.Invoke();
            Assert.Equal(Navigation.Mode.None, button.navigation.mode);
            background.SetActive(false);
            button.onClick.Invoke();

            // Of the two direct onClick invocations, only one is expected to reach the listener.
            // Navigation must be None while the background shows and something else after it
            // hides.
            Assert.Equal(1, clicks);
            Assert.NotEqual(Navigation.Mode.None, button.navigation.mode);
        }
    }
}
