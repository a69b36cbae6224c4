using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void SplashGoesToMainMenuAfterFiveSeconds()
	{
		Start("Splash");
		Do("wait 4.5");
		Assert.Equal("Splash", Scene);
		Do("wait 4");
		Assert.Equal("MainMenu", Scene);
	}
}
