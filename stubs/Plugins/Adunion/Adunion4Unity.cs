// Stand-in for the ad SDK: full-screen ads and banners are asked for, and nothing is shown.
public class Adunion4Unity
{
	static Adunion4Unity instance;

	public static Adunion4Unity Instance
	{
		get
		{
			if (instance == null)
				instance = new Adunion4Unity();
			return instance;
		}
	}

	public void ShowFullScreenAd(string placement)
	{
	}

	public void ShowBanner(string placement)
	{
	}

	public void CloseBanner()
	{
	}
}
