/// <summary>
/// The store details the rate and more-games buttons open: the publisher and the app's bundle id.
/// </summary>
public class GameConst {
	private static GameConst instance;

	public static GameConst Instance () {
		if (instance == null) {
			instance = new GameConst ();
		}
		return instance;
	}

	public string GetPublisher () {
		return "Example Studio";
	}

	public string GetBundleId () {
		return "com.examplestudio.42monsters";
	}
}
