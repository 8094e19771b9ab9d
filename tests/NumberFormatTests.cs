using Xunit;

public class NumberFormatTests
{
	[Fact]
	public void SuffixStartsAtAMillionWithShortAndLongNames()
	{
		GameClass game = new UnityEngine.GameObject("game").AddComponent<GameClass>();
		Assert.Equal("999,999", game.ConvertNumberToNiceNumber(999999, false));
		Assert.Equal("2.5 Million", game.ConvertNumberToNiceNumber(2500000));
	}
}
