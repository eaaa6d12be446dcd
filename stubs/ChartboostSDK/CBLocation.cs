// Stand-in for Chartboost's CBLocation: a named place in the game where an ad shows.
namespace ChartboostSDK;

public class CBLocation
{
    public static readonly CBLocation Default = new CBLocation("Default"),
        MainMenu = new CBLocation("Main Menu"), GameOver = new CBLocation("Game Over");
    private readonly string name;
    private CBLocation(string name) { this.name = name; }
    public override string ToString() => name;
}
