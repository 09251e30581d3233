/*
 * Runs the icon studio scenes with a new temporary folder as the working directory, so the PNG
 * files they write land there, and the finally block restores the previous directory even when an
 * assertion fails. Space writes the shown model's icon and right arrow replaces the car with the
 * next model; the tire studio writes the tire icon under the folder created beforehand.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StudioTests
{
	[Fact]
	public void spaceWritesTheIconAndRightArrowShowsTheNextModel()
	{
		Fixture.start();
		StudioScene.registerCarTires();
		MenuController.menuState = MenuState.GARAGE;
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "Assets", "Resources", "Tires", "sport"));
		string previous = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			Host.RegisterScene("studio", StudioScene.build);
			Host.RegisterScene("tirestudio", StudioScene.buildTires);
			Application.LoadLevel("studio");
			Host.Step();
			Transform carPos = GameObject.Find("carPos").transform;
			Assert.Equal("hatchback", carPos.GetChild(0).GetComponent<CarController>().model);
			StudioScene.press(KeyCode.Space);
			byte[] png = File.ReadAllBytes("hatchback.png");
			// The first four bytes must be the PNG file signature.
			Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png[..4]);
			StudioScene.press(KeyCode.RightArrow);
			Assert.Equal(1, carPos.childCount);
			Assert.Equal("sedan", carPos.GetChild(0).GetComponent<CarController>().model);
			StudioScene.press(KeyCode.Space);
			Assert.True(File.Exists("sedan.png"));

			Application.LoadLevel("tirestudio");
			Host.Step();
			StudioScene.press(KeyCode.RightArrow);
			carPos = GameObject.Find("carPos").transform;
			Assert.Equal("tire_sport(Clone)", carPos.GetChild(0).name);
			StudioScene.press(KeyCode.Space);
			// The tire icon goes into the Resources tire folder created before the scenes load.
			Assert.True(File.Exists("Assets/Resources/Tires/sport/icon.png"));
		}
		finally
		{
			Directory.SetCurrentDirectory(previous);
		}
		Fixture.noErrors();
	}
}
