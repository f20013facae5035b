using System.Text.RegularExpressions;
using Xunit;

public class LevelTests {
	const string Started = "wait 1; call menu loadLevel1_1; wait 0.5; call ingameMenu startGame; wait 1.5";

	static float X(string output, string name) {
		MatchCollection all = Regex.Matches(output, "\n" + name + @" \((-?[\d.]+), ");
		return float.Parse(all[all.Count - 1].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void LevelLoadedFromTheMenuStartsAndThePlayerRuns() {
		string output = Host.Run(Started + "; show player; hold Horizontal 1; wait 1; show player");
		float before = X(output.Substring(0, output.LastIndexOf("> hold")), "player");
		Assert.True(X(output, "player") > before + 3, output);
	}
}
