using UnityEngine;

public static class LogoScene
{
	public static void Build()
	{
		Make.Common();
		Make.Add<LogoController>("logo");
		Make.Sprite("logo_image", null, "logo", 4, 2).gameObject.AddComponent<FadeIn>();
		Make.Sprite("company", null, "company", 3, 1).gameObject.AddComponent<SimpleFadeIn>();
		Make.Sprite("curtain", null, "white", 10, 6).gameObject.AddComponent<SimpleFadeOut>().play_on_awake = true;
		var title = Make.Sprite("title", null, "title", 3, 1).gameObject.AddComponent<MoveTo>();
		title.transform.position = new Vector3(-5, 1, 0);
		title.endX = 0;
		title.speedX = 0.25f;
	}
}
