// Stand-in for Google Mobile Ads' AdSize: the named sizes the game uses.
namespace GoogleMobileAds.Api;

public class AdSize
{
    public static readonly AdSize Banner = new AdSize("Banner"), SmartBanner = new AdSize("SmartBanner");
    private readonly string name;
    private AdSize(string name) { this.name = name; }
    public override string ToString() => name;
}
