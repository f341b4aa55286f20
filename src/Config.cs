/// <summary>
/// Game settings; Main.Awake makes main through init.
/// </summary>
public class Config {
	public static Config main;

	public int ScorePerLevel=1000;
	// How many times slower slow motion runs.
	public float SLOWNESS=2f;

	public static void init(){
		main=new Config();
	}
}
