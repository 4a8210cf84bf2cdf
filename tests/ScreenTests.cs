using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void ScreenWidthChangeRaisesFlagForThatFrameOnly()
	{
		Player p = Play.Start("Title");
		p.Do("frames 2", "size 1024 640", "frames 1");
		Assert.True(GM.ScreenChangeFlag);
		p.Do("frames 1");
		Assert.False(GM.ScreenChangeFlag);
	}
}
