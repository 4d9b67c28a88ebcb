public static class TestScene
{
	public static void Build()
	{
		Make.Common();
		Make.Add<TestController>("test");
	}
}
