using Xunit;

public class StartJobTests
{
	[Fact]
	public void Job01_Start()
	{
		GameScene.Start();
		string screen = GameScene.Screen();
		Assert.Contains("text streetNumber: No 1, 1st Street", screen);
		Assert.Contains("entity TownHall(Clone) x 0", screen);
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("music"));
	}
}
