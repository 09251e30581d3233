/*
 * Checks a Checkbox built in a loaded scene: each click flips it, moves the toggle to x 18 or -18
 * and tells the listener once, while assigning the value it already has tells nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CheckboxTests
{
	[Fact]
	public void aClickTogglesAndTellsTheListenerOnceAndTheSameValueTellsNothing()
	{
		Fixture.start(false);
		Checkbox checkbox = null;
		Host.LoadScene(delegate
		{
			checkbox = Build.ui("checkbox").gameObject.AddComponent<Checkbox>();
			checkbox.toggleTransform = Build.ui("toggle", checkbox.transform);
			checkbox.eventListener = new Checkbox.CheckBoxEvent();
		});
		List<bool> heard = new List<bool>();
		checkbox.eventListener.AddListener(heard.Add);

		Assert.True(Host.Click(checkbox.gameObject));
		Assert.Equal(new[] { true }, heard);
		Assert.Equal(18f, checkbox.toggleTransform.localPosition.x);

		// The first click already made it true, so this assignment must leave heard at one entry.
		checkbox.isChecked = true;
		Assert.Single(heard);

		Host.Click(checkbox.gameObject);
		Assert.Equal(new[] { true, false }, heard);
		Assert.Equal(-18f, checkbox.toggleTransform.localPosition.x);
	}
}
