using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	public static partial class Scenes
	{
		// Scene 1: the menu.
		static void BuildMenu()
		{
			GameObject menuObject = Obj("Menu");
			UIManager ui = Add<UIManager>(Obj("MenuUI", menuObject));
			var screens = new List<ToggleObject>();
			foreach (ToggleUIObjects type in new[] { ToggleUIObjects.Start, ToggleUIObjects.WorldSelect, ToggleUIObjects.LevelSelect,
				ToggleUIObjects.Loading, ToggleUIObjects.Settings, ToggleUIObjects.Kennel, ToggleUIObjects.PowerUpsList,
				ToggleUIObjects.TrophyScreen, ToggleUIObjects.CharacterProfile })
				screens.Add(Screen(type, ui.gameObject));
			ui.Screens = screens.ToArray();

			GameObject sliderObject = Obj("Slider", menuObject);
			GlobalSliderUI slider = Add<GlobalSliderUI>(sliderObject, s =>
			{
				s.sliderToggle = Add<ToggleButton>(Obj("SliderToggle", sliderObject));
				s.backgroundTween = Add<TweenWidth>(Obj("SliderBackground", sliderObject));
			});

			Add<MenuManager>(menuObject, menu =>
			{
				menu.stateType = StateEnum.MenuState;
				menu.ui = ui;
				menu.slider = slider;
			});
			Label("Title", screens[0].stateOn, "Start");
			Button("PlayButton", screens[0].stateOn);
			Show();
		}
	}
}
