// Stand-in for the ad service: whether an ad is loaded; none ever is here.
public class RandomAd {

	public static bool AdLoaded;
}
