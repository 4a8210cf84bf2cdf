/*
 * Checks that a change of screen width raises GM.ScreenChangeFlag for one frame only.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void ScreenWidthChangeRaisesFlagForThatFrameOnly()
	{
		Player p = Play.Start("Title");
		p.Run("frames 2", "size 1024 640", "frames 1");
		Assert.True(GM.ScreenChangeFlag);
		p.Run("frames 1");
		Assert.False(GM.ScreenChangeFlag);
	}
}
