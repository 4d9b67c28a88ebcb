/*
 * Builds the logo scene: the controller, a logo and a company sprite that fade in, a full-screen
 * white curtain that fades out as soon as the scene starts, and a title that moves in from the
 * left.
 */
using UnityEngine;

public static class LogoScene
{
	public static void Build()
	{
		Make.Common("logo_bgm");
		Make.Add<LogoController>("logo");
		// the fades and the title's move end within the logo's second
		Make.Sprite("logo_image", null, "logo", 4, 2).gameObject.AddComponent<FadeIn>().addAlpha = 0.1f;
		Make.Sprite("company", null, "company", 3, 1).gameObject.AddComponent<SimpleFadeIn>().del_alpha = 0.1f;
		var curtain = Make.Sprite("curtain", null, "white", 10, 6).gameObject.AddComponent<SimpleFadeOut>();
		curtain.play_on_awake = true;
		curtain.del_alpha = 0.1f;
		var title = Make.Sprite("title", null, "title", 3, 1).gameObject.AddComponent<MoveTo>();
		// The title starts at x -5 and MoveTo carries it to endX 0 at speedX 0.5.
		title.transform.position = new Vector3(-5, 1, 0);
		title.endX = 0;
		title.speedX = 0.5f;
	}
}
