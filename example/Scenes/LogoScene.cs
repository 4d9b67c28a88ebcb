using UnityEngine;

public static class LogoScene
{
	public static void Build()
	{
		Make.Common();
		Make.Add<LogoController>("logo");
		Make.Sprite("logo_image", null, "logo", 4, 2);
	}
}
