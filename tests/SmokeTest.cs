/*
 * Runs the example scene for 100 frames and expects no logged errors.
 */
using UnityEngine;
using Xunit;

public class SmokeTest : SceneTest
{
	[Fact]
	public void SceneRunsWithoutErrors()
	{
		EngineHost.Run(100);
		Assert.Empty(Debug.Errors);
	}
}
