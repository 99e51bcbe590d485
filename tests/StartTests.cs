/*
 * Checks that starting on CoverPage creates the main controller with a record, the shared GameData
 * instance and a CCBehavior, and logs the scene load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void CoverPageStartsTheMainControllerWithItsInjections()
	{
		TestHost.Start("CoverPage", 5);

		var main = GameMainController.Instance;
		Assert.NotNull(main);
		Assert.NotNull(main.gameRecord);
		Assert.Same(TabTale.Zenmenia.GameData.Instance, main.gameData);
		Assert.NotNull(Object.FindObjectOfType<CCBehavior>());
		Assert.Contains(TestHost.Log, l => l.Contains("Scene loaded: CoverPage"));
	}
}
