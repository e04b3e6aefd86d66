using UnityEngine;
using Xunit;

public class FrontEndTests : Play
{
	[Fact]
	public void SplashPassesToTitleAndTitleTapLoadsFrontEnd()
	{
		Assert.Equal("Logo", Panel);
		Player.Frames(115);
		Assert.Equal("Logo", Panel);
		Player.Frames(10);
		Assert.Equal("TitleMenu", Panel);
		Run("tap TitleLogo");
		Assert.Equal("FrontEnd Scene", Host.scene);
		Run("tap CyraRelLogo");
		Assert.Equal("TitleMenu", Panel);
		Assert.Equal("Trial Version", Text("LicenceStatus"));
		Load("FrontEnd Scene");
		Assert.Equal("TitleMenu", Panel);
	}
}
