using Xunit;

public class SmokeTest
{
	[Fact]
	public void login_shows_the_lobby()
	{
		Harness.login();
		string screen = Harness.show();
		Assert.Contains("sausage_0: \"31\"", screen);
	}
}
