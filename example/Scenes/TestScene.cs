/// <summary>
/// Builds a test scene that holds only the common objects and a TestController.
/// </summary>
public static class TestScene
{
	public static void Build()
	{
		Make.Common("test_bgm");
		Make.Add<TestController>("test");
	}
}
